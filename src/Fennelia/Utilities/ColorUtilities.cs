/*
 * A fixed palette of eight player colors and their display names, matched by index, so
 * PlayerColors[i] is named PlayerColorsNames[i].
 */
namespace Fennelia.Utilities
{
   using UnityEngine;

   public static class ColorUtilities
   {
      /// <summary>
      /// Equals the length of both arrays below; all three must be changed together when colors are
      /// added or removed.
      /// </summary>
      public const int NumColors = 8;

      public static readonly Color[] PlayerColors =
      {
         new Color( 0.5f, 0.8f, 1.0f ),
         new Color( 1.0f, 0.5f, 0.5f ),
         new Color( 1.0f, 0.9f, 0.5f ),
         new Color( 1.0f, 0.5f, 1.0f ),
         new Color( 1.0f, 0.6f, 0.4f ),
         new Color( 0.7f, 1.0f, 0.5f ),
         new Color( 0.7f, 0.5f, 1.0f ),
         new Color( 0.5f, 1.0f, 0.9f )
      };

      public static readonly string[] PlayerColorsNames =
      {
         "Blue",
         "Red",
         "Yellow",
         "Pink",
         "Orange",
         "Green",
         "Purple",
         "Teal"
      };
   }
}
