/*
 * Checks every Curves.Type member against a static ICurve field of the same name on Curves and
 * against the endpoint rules, then spot-checks one value per easing family through
 * Easings.Interpolate with four decimal places of tolerance.
 */
using System;
using Fennelia.Utilities;
using Xunit;

public class CurvesTests
{
    [Fact]
    public void J20_EveryCurveRunsFromZeroToOneAndInOutCurvesPassTheMiddle()
    {
        foreach (Curves.Type type in Enum.GetValues(typeof(Curves.Type)))
        {
            // Each enum member needs a public static field named exactly like it; otherwise
            // GetField returns null and the GetValue call throws.
            var field = (ICurve)typeof(Curves).GetField(type.ToString()).GetValue(null);
            foreach (var time in new[] { 0f, 0.5f, 1f })
            {
                // The field and Curves.Evaluate must give the identical float, not just a close
                // one.
                Assert.Equal(Curves.Evaluate(time, type), field.Evaluate(time));
            }
            Assert.Equal(0f, Curves.Evaluate(0f, type), 5);
            Assert.Equal(1f, Curves.Evaluate(1f, type), 5);
            // Only names ending in InOut are required to pass through 0.5 at the midpoint.
            if (type.ToString().EndsWith("InOut"))
            {
                Assert.Equal(0.5f, Curves.Evaluate(0.5f, type), 5);
            }
        }
    }

    [Theory]
    [InlineData(Curves.Type.Linear, 0.25f, 0.25f)]
    [InlineData(Curves.Type.QuadraticEaseIn, 0.5f, 0.25f)]
    [InlineData(Curves.Type.CubicEaseOut, 0.5f, 0.875f)]
    [InlineData(Curves.Type.QuarticEaseIn, 0.5f, 0.0625f)]
    [InlineData(Curves.Type.QuinticEaseInOut, 0.25f, 0.015625f)]
    [InlineData(Curves.Type.SineEaseOut, 0.5f, 0.70710677f)]
    [InlineData(Curves.Type.CircularEaseIn, 0.6f, 0.2f)]
    [InlineData(Curves.Type.ExponentialEaseIn, 0.5f, 0.03125f)]
    [InlineData(Curves.Type.ElasticEaseOut, 0.5f, 1.015625f)]
    [InlineData(Curves.Type.BackEaseIn, 0.5f, -0.0876975f)]
    [InlineData(Curves.Type.BounceEaseOut, 0.5f, 0.765625f)]
    [InlineData(Curves.Type.BounceEaseIn, 0.5f, 0.234375f)]
    public void J20_EachFamilyGivesItsKnownValue(Curves.Type type, float time, float expected)
    {
        // The expected values follow the usual formulas, for example 0.5² = 0.25, 1 − 0.5³ =
        // 0.875, 1 − √(1 − 0.36) = 0.2, and bounce-in as 1 − 0.765625 = 0.234375.
        Assert.Equal(expected, Easings.Interpolate(time, type), 4);
    }
}
