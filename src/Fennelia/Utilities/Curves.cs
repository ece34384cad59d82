/*
 * Collects easing curves under one enum. Evaluate passes a time and a Type straight to
 * Easings.Interpolate. Each static ICurve field wraps a Curve bound to one Type, so callers can
 * hold a curve object instead of an enum value. Curve.Evaluate makes the same Interpolate call, so
 * Curves.Evaluate(t, Type.X) and Curves.X.Evaluate(t) give the same value. The fields are built
 * once during static initialization and shared by every caller. A Curve stores only its Type, so
 * sharing them carries no per-caller state.
 */
using static Fennelia.Utilities.Curves;

namespace Fennelia.Utilities
{
   /// <summary>
   /// This class defines a static holder of easing functions.
   /// </summary>
   public static class Curves
   {
      #region Types

      /// <summary>
      /// The Type of easing curve provided by the staic class.
      /// </summary>
      public enum Type
      {
         /// <summary>
         /// Members take ordinal values from 0, so Linear is 0 and BounceEaseInOut is 30. Inserting
         /// or reordering members shifts the numbers of later ones, which affects any place that
         /// stores a Type as its integer. Apart from Linear, the members come in In, Out and InOut
         /// triples.
         /// </summary>
         Linear,
         QuadraticEaseIn,
         QuadraticEaseOut,
         QuadraticEaseInOut,
         CubicEaseIn,
         CubicEaseOut,
         CubicEaseInOut,
         QuarticEaseIn,
         QuarticEaseOut,
         QuarticEaseInOut,
         QuinticEaseIn,
         QuinticEaseOut,
         QuinticEaseInOut,
         SineEaseIn,
         SineEaseOut,
         SineEaseInOut,
         CircularEaseIn,
         CircularEaseOut,
         CircularEaseInOut,
         ExponentialEaseIn,
         ExponentialEaseOut,
         ExponentialEaseInOut,
         ElasticEaseIn,
         ElasticEaseOut,
         ElasticEaseInOut,
         BackEaseIn,
         BackEaseOut,
         BackEaseInOut,
         BounceEaseIn,
         BounceEaseOut,
         BounceEaseInOut,
      }

      #endregion

      #region Methods

      /// <summary>
      /// Evaluate the easing curve given a time and a type. 
      /// </summary>
      /// <param name="time">The current time in the range [0, 1].</param>
      /// <param name="type">The Type of curve to evaluate at the time provided.</param>
      public static float Evaluate(float time, Type type)
      {
         // Time is passed through unclamped; the [0, 1] range in the summary is not enforced here,
         // so values outside it behave however Easings.Interpolate handles them.
         return Easings.Interpolate(time, type);
      }

      #endregion

      #region Properties

      /// <summary>
      /// One shared instance per enum member. A new Type needs both an enum entry and a matching
      /// field here, and the two lists are kept in step by hand.
      /// </summary>
      public static readonly ICurve Linear = new Curve( Type.Linear );
      public static readonly ICurve QuadraticEaseIn = new Curve( Type.QuadraticEaseIn );
      public static readonly ICurve QuadraticEaseOut = new Curve( Type.QuadraticEaseOut );
      public static readonly ICurve QuadraticEaseInOut = new Curve( Type.QuadraticEaseInOut );
      public static readonly ICurve CubicEaseIn = new Curve(Type.CubicEaseIn);
      public static readonly ICurve CubicEaseOut = new Curve(Type.CubicEaseOut);
      public static readonly ICurve CubicEaseInOut = new Curve(Type.CubicEaseInOut);
      public static readonly ICurve QuarticEaseIn = new Curve(Type.QuarticEaseIn);
      public static readonly ICurve QuarticEaseOut = new Curve(Type.QuarticEaseOut);
      public static readonly ICurve QuarticEaseInOut = new Curve(Type.QuarticEaseInOut);
      public static readonly ICurve QuinticEaseIn = new Curve(Type.QuinticEaseIn);
      public static readonly ICurve QuinticEaseOut = new Curve(Type.QuinticEaseOut);
      public static readonly ICurve QuinticEaseInOut = new Curve(Type.QuinticEaseInOut);
      public static readonly ICurve SineEaseIn = new Curve(Type.SineEaseIn);
      public static readonly ICurve SineEaseOut = new Curve(Type.SineEaseOut);
      public static readonly ICurve SineEaseInOut = new Curve(Type.SineEaseInOut);
      public static readonly ICurve CircularEaseIn = new Curve(Type.CircularEaseIn);
      public static readonly ICurve CircularEaseOut = new Curve(Type.CircularEaseOut);
      public static readonly ICurve CircularEaseInOut = new Curve(Type.CircularEaseInOut);
      public static readonly ICurve ExponentialEaseIn = new Curve(Type.ExponentialEaseIn);
      public static readonly ICurve ExponentialEaseOut = new Curve(Type.ExponentialEaseOut);
      public static readonly ICurve ExponentialEaseInOut = new Curve(Type.ExponentialEaseInOut);
      public static readonly ICurve ElasticEaseIn = new Curve(Type.ElasticEaseIn);
      public static readonly ICurve ElasticEaseOut = new Curve(Type.ElasticEaseOut);
      public static readonly ICurve ElasticEaseInOut = new Curve(Type.ElasticEaseInOut);
      public static readonly ICurve BackEaseIn = new Curve(Type.BackEaseIn);
      public static readonly ICurve BackEaseOut = new Curve(Type.BackEaseOut);
      public static readonly ICurve BackEaseInOut = new Curve(Type.BackEaseInOut);
      public static readonly ICurve BounceEaseIn = new Curve(Type.BounceEaseIn);
      public static readonly ICurve BounceEaseOut = new Curve(Type.BounceEaseOut);
      public static readonly ICurve BounceEaseInOut = new Curve(Type.BounceEaseInOut);

      #endregion
   }
}
