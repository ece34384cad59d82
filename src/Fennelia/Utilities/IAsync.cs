namespace Fennelia.Utilities
{
    /// <summary>
    /// Marks Async and Async&lt;TResult&gt;.
    /// </summary>
    public interface IAsync { }
}
