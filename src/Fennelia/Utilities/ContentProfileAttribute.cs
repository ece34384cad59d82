/*
 * Unity PropertyAttribute that carries one ContentProfileType in its readonly type field, at most
 * once per target.
 */
using System;
using UnityEngine;

namespace Fennelia.Utilities
{
   [AttributeUsage( AttributeTargets.All, Inherited = true, AllowMultiple = false )]
   public class ContentProfileAttribute : PropertyAttribute
   {
      public readonly ContentProfileType type;

      public ContentProfileAttribute( ContentProfileType type )
      {
         this.type = type;
      }
   }
}
