/*
 * Extension methods that return a copy of a color with only the given channels replaced; a null
 * argument keeps the original channel.
 */
using UnityEngine;

namespace Fennelia.Utilities
{
   public static class ColorExtensions
   {
      public static Color With( this Color color, float? r = null, float? g = null, float? b = null, float? a = null )
      {
         return new Color( r ?? color.r, g ?? color.g, b ?? color.b, a ?? color.a );
      }

      /// <summary>
      /// Same as above for Color32, with channels as bytes from 0 to 255.
      /// </summary>
      public static Color32 With( this Color32 color, byte? r = null, byte? g = null, byte? b = null, byte? a = null )
      {
         return new Color32( r ?? color.r, g ?? color.g, b ?? color.b, a ?? color.a );
      }
   }
}
