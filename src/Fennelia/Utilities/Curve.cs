using static Fennelia.Utilities.Curves;

namespace Fennelia.Utilities
{
   /// <summary>
   /// This class defines a generic <see cref="ICurve"/> easing curve.
   /// </summary>
   internal class Curve : ICurve
   {
      /// <summary>
      /// The easing type is fixed when the curve is built.
      /// </summary>
      private Type _type;

      public Curve( Type type )
      {
         _type = type;
      }

      /// <summary>
      /// Evaluate the curve.
      /// </summary>
      /// <param name="time">The current time in the range [0, 1].</param>
      public float Evaluate(float time)
      {
         return Easings.Interpolate(time, _type);
      }
   }
}
