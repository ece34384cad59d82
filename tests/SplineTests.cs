/*
 * These tests check the 2D, 3D and 4D Catmull-Rom spline types built from key points and a sample
 * count. Each spline must report its key point count as length, start and end at its first and
 * last key points, give unit-length directions and have a positive world length. The later tests
 * use collinear key points, so expected positions, world lengths and directions can be worked out
 * by hand. The static splines are built once and only read by the tests.
 */
using Fennelia.Utilities;
using Unity.Mathematics;
using Xunit;

public class SplineTests
{
    /// <summary>
    /// Distances below this count as equal, which allows for float rounding at the ends of a
    /// spline.
    /// </summary>
    private const float Tolerance = 1e-4f;

    [Fact]
    public void J21_CatmullRomSpline2D_PassesThroughItsEnds()
    {
        var points = new[] { new float2(0, 0), new float2(1, 2), new float2(3, 1), new float2(4, 4) };
        var spline = new CatmullRomSpline2D(points, 8);

        Assert.Equal(4, spline.length);
        Assert.True(math.distance(points[0], spline.Evaluate(0f)) < Tolerance);
        Assert.True(math.distance(points[3], spline.Evaluate(1f)) < Tolerance);
        // A direction's distance from the zero vector is its length, so this checks that
        // GetDirection returns a unit vector to four decimal places.
        Assert.Equal(1f, math.distance(default, spline.GetDirection(0.3f)), 4);
        Assert.True(spline.worldLength > 0f);
    }

    [Fact]
    public void J21_CatmullRomSpline3D_PassesThroughItsEnds()
    {
        var points = new[] { new float3(0, 0, 0), new float3(1, 2, 1), new float3(3, 1, 2) };
        var spline = new CatmullRomSpline3D(points, 8);

        Assert.True(spline.IsCreated);
        Assert.Equal(3, spline.length);
        Assert.True(math.distance(points[0], spline.Evaluate(0f)) < Tolerance);
        Assert.True(math.distance(points[2], spline.Evaluate(1f)) < Tolerance);
        Assert.Equal(1f, math.distance(default, spline.GetDirection(0.5f)), 4);
        Assert.True(spline.worldLength > 0f);
        // A default spline is not built and has no key points, so its flag is false and its length
        // is zero.
        Assert.False(default(CatmullRomSpline3D).IsCreated);
        Assert.Equal(0, default(CatmullRomSpline3D).length);
    }

    [Fact]
    public void J21_CatmullRomSpline4D_PassesThroughItsEnds()
    {
        var points = new[] { new float4(0, 0, 0, 0), new float4(1, 2, 1, 1), new float4(3, 1, 2, 2), new float4(3, 3, 3, 3) };
        var spline = new CatmullRomSpline4D(points, 5);

        Assert.Equal(4, spline.length);
        Assert.True(math.distance(points[0], spline.Evaluate(0f)) < Tolerance);
        Assert.True(math.distance(points[3], spline.Evaluate(1f)) < Tolerance);
        Assert.Equal(1f, math.distance(default, spline.GetDirection(0.7f)), 4);
        Assert.True(spline.worldLength > 0f);
    }

    [Fact]
    public void J21_EvaluateBetweenSamplesInterpolatesThePolyline()
    {
        var points = new[] { new float2(0, 0), new float2(1, 0), new float2(2, 0) };
        var spline = new CatmullRomSpline2D(points, 4);

        // Key points on a line give evenly spaced samples on that line.
        Assert.Equal(1f, spline.Evaluate(0.5f).x, 4);
        // Position grows linearly with time along x from 0 to 2, so 0.5625 × 2 gives 1.125.
        Assert.Equal(1.125f, spline.Evaluate(0.5625f).x, 4);
        Assert.Equal(1f, spline.GetDirection(0.99f).x, 4);
    }

    // Straight paths, whose world lengths and directions are known.
    private static readonly CatmullRomSpline2D line = new(new[] { new float2(0, 0), new float2(1, 0), new float2(2, 0), new float2(3, 0) }, 10);
    private static readonly CatmullRomSpline3D twoPoints = new(new[] { new float3(0, 0, 0), new float3(0, 0, 4) }, 10);
    private static readonly CatmullRomSpline4D fourD = new(new[] { new float4(0, 0, 0, 0), new float4(0, 0, 0, 2) }, 10);

    [Fact]
    public void J21_WorldLengthCountsEverySegment()
    {
        // On straight paths the world length is the sum of the segment lengths: three unit steps
        // give 3, one step of 4 along z gives 4, and one step of 2 along w gives 2.
        Assert.Equal(3f, line.worldLength, 4);
        Assert.Equal(4f, twoPoints.worldLength, 4);
        Assert.Equal(2f, fourD.worldLength, 4);
    }

    [Fact]
    public void J21_DirectionAtTimeOneIsThatOfTheLastSegment()
    {
        // These are exact equalities with no tolerance, so the end direction of a straight path
        // must come out as an exact unit axis.
        Assert.Equal(new float2(1, 0), line.GetDirection(1f));
        Assert.Equal(new float3(0, 0, 1), twoPoints.GetDirection(1f));
        Assert.Equal(new float4(0, 0, 0, 1), fourD.GetDirection(1f));
    }
}
