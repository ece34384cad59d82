namespace Fennelia.Utilities
{
   /// <summary>
   /// An easing curve over time in the range [0, 1].
   /// </summary>
   public interface ICurve
   {
      float Evaluate(float time);
   }
}
