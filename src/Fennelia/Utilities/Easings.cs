using static Fennelia.Utilities.Curves;
using MathF = System.MathF;

namespace Fennelia.Utilities
{
   /// <summary>
   /// The easing functions behind <see cref="Curves"/>. Each curve gives 0 at time 0 and 1 at time 1,
   /// and each InOut curve gives 0.5 at time 0.5.
   /// </summary>
   public static class Easings
   {
      private const float BackOvershoot = 1.70158f;
      private const float BackInOutOvershoot = BackOvershoot * 1.525f;
      private const float ElasticPeriod = 2f * MathF.PI / 3f;
      private const float ElasticInOutPeriod = 2f * MathF.PI / 4.5f;

      /// <summary>
      /// Evaluate the easing curve of the given type.
      /// </summary>
      /// <param name="time">The current time in the range [0, 1].</param>
      /// <param name="type">The Type of curve to evaluate at the time provided.</param>
      public static float Interpolate(float time, Type type)
      {
         // The exponential and elastic curves only come near their ends, so the ends are given
         // exactly.
         if (time == 0f || time == 1f) { return time; }

         switch (type)
         {
            case Type.QuadraticEaseIn: return PowerIn(time, 2);
            case Type.QuadraticEaseOut: return PowerOut(time, 2);
            case Type.QuadraticEaseInOut: return PowerInOut(time, 2);
            case Type.CubicEaseIn: return PowerIn(time, 3);
            case Type.CubicEaseOut: return PowerOut(time, 3);
            case Type.CubicEaseInOut: return PowerInOut(time, 3);
            case Type.QuarticEaseIn: return PowerIn(time, 4);
            case Type.QuarticEaseOut: return PowerOut(time, 4);
            case Type.QuarticEaseInOut: return PowerInOut(time, 4);
            case Type.QuinticEaseIn: return PowerIn(time, 5);
            case Type.QuinticEaseOut: return PowerOut(time, 5);
            case Type.QuinticEaseInOut: return PowerInOut(time, 5);
            case Type.SineEaseIn: return 1f - MathF.Cos(time * MathF.PI / 2f);
            case Type.SineEaseOut: return MathF.Sin(time * MathF.PI / 2f);
            case Type.SineEaseInOut: return (1f - MathF.Cos(time * MathF.PI)) / 2f;
            case Type.CircularEaseIn: return 1f - MathF.Sqrt(1f - time * time);
            case Type.CircularEaseOut: return MathF.Sqrt(1f - (time - 1f) * (time - 1f));
            case Type.CircularEaseInOut:
               return time < 0.5f
                  ? (1f - MathF.Sqrt(1f - 4f * time * time)) / 2f
                  : (1f + MathF.Sqrt(1f - (2f - 2f * time) * (2f - 2f * time))) / 2f;
            case Type.ExponentialEaseIn: return MathF.Pow(2f, 10f * time - 10f);
            case Type.ExponentialEaseOut: return 1f - MathF.Pow(2f, -10f * time);
            case Type.ExponentialEaseInOut:
               return time < 0.5f
                  ? MathF.Pow(2f, 20f * time - 10f) / 2f
                  : (2f - MathF.Pow(2f, 10f - 20f * time)) / 2f;
            case Type.ElasticEaseIn:
               return -MathF.Pow(2f, 10f * time - 10f) * MathF.Sin((10f * time - 10.75f) * ElasticPeriod);
            case Type.ElasticEaseOut:
               return MathF.Pow(2f, -10f * time) * MathF.Sin((10f * time - 0.75f) * ElasticPeriod) + 1f;
            case Type.ElasticEaseInOut:
               return time < 0.5f
                  ? -MathF.Pow(2f, 20f * time - 10f) * MathF.Sin((20f * time - 11.125f) * ElasticInOutPeriod) / 2f
                  : MathF.Pow(2f, 10f - 20f * time) * MathF.Sin((20f * time - 11.125f) * ElasticInOutPeriod) / 2f + 1f;
            case Type.BackEaseIn: return BackIn(time, BackOvershoot);
            case Type.BackEaseOut: return 1f - BackIn(1f - time, BackOvershoot);
            case Type.BackEaseInOut:
               return time < 0.5f
                  ? BackIn(2f * time, BackInOutOvershoot) / 2f
                  : 1f - BackIn(2f - 2f * time, BackInOutOvershoot) / 2f;
            case Type.BounceEaseIn: return 1f - BounceOut(1f - time);
            case Type.BounceEaseOut: return BounceOut(time);
            case Type.BounceEaseInOut:
               return time < 0.5f
                  ? (1f - BounceOut(1f - 2f * time)) / 2f
                  : (1f + BounceOut(2f * time - 1f)) / 2f;
            default: return time; // Linear
         }
      }

      private static float PowerIn(float time, int power) => MathF.Pow(time, power);

      private static float PowerOut(float time, int power) => 1f - MathF.Pow(1f - time, power);

      /// <summary>
      /// The In curve over the first half and the Out curve over the second, each scaled to half.
      /// </summary>
      private static float PowerInOut(float time, int power) =>
         time < 0.5f ? PowerIn(2f * time, power) / 2f : 0.5f + PowerOut(2f * time - 1f, power) / 2f;

      /// <summary>
      /// Pulls back by the overshoot before it moves towards 1.
      /// </summary>
      private static float BackIn(float time, float overshoot) =>
         time * time * ((overshoot + 1f) * time - overshoot);

      /// <summary>
      /// Four falling arcs, each bouncing lower, that end at 1.
      /// </summary>
      private static float BounceOut(float time)
      {
         const float n = 7.5625f;
         const float d = 2.75f;
         if (time < 1f / d) { return n * time * time; }
         if (time < 2f / d) { time -= 1.5f / d; return n * time * time + 0.75f; }
         if (time < 2.5f / d) { time -= 2.25f / d; return n * time * time + 0.9375f; }
         time -= 2.625f / d;
         return n * time * time + 0.984375f;
      }
   }
}
