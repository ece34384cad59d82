// Stand-in for Zenject, the dependency injection framework: only the attribute that src/ uses to mark
// the constructor that the container calls.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute { }
}
