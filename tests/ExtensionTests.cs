/*
 * Tests a range of extension methods: null-tolerant delegate invocation, GameObject helpers,
 * shuffling and random picks with seeded generators, list-to-text and logging, Swap with index
 * checks, square and hex grid neighbours, vector conversions and inspector attributes. Each test
 * builds small inputs and compares against exact expected values, so a seed or ordering change
 * shows up directly. Hex tests use the V shorthand for points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fennelia.Utilities;
using Unity.Mathematics;
using UnityEngine;
using Xunit;
using MathRandom = Unity.Mathematics.Random;

public class ExtensionTests
{
    /// <summary>
    /// An empty component type gives AddComponentIfMissing something to add.
    /// </summary>
    private class Marker : Component { }

    /// <summary>
    /// Fields carrying the inspector attributes so J9 can read them back by reflection.
    /// </summary>
    private class Marked
    {
        [EnumFlag] public int flags;
        [ContentProfile((ContentProfileType)3)] public int profile;
    }

    [Fact]
    public void J1_SafeInvoke_CallsAHandlerWithItsArgumentsAndSkipsNull()
    {
        // Non-null delegates receive their arguments in order; the null ones do nothing, so
        // exactly five entries are recorded.
        var calls = new List<string>();
        ((Action)(() => calls.Add("-"))).SafeInvoke();
        ((Action<int>)(a => calls.Add($"{a}"))).SafeInvoke(1);
        ((Action<int, int>)((a, b) => calls.Add($"{a}{b}"))).SafeInvoke(1, 2);
        ((Action<int, int, int>)((a, b, c) => calls.Add($"{a}{b}{c}"))).SafeInvoke(1, 2, 3);
        ((Action<int, int, int, int>)((a, b, c, d) => calls.Add($"{a}{b}{c}{d}"))).SafeInvoke(1, 2, 3, 4);
        ((Action)null).SafeInvoke();
        ((Action<int>)null).SafeInvoke(1);
        ((Action<int, int>)null).SafeInvoke(1, 2);
        ((Action<int, int, int>)null).SafeInvoke(1, 2, 3);
        ((Action<int, int, int, int>)null).SafeInvoke(1, 2, 3, 4);

        Assert.Equal(new[] { "-", "1", "12", "123", "1234" }, calls);
    }

    [Fact]
    public void J2_AddComponentIfMissingAddsOnceAndGetScenePathReadsRootFirst()
    {
        var root = new GameObject("A");
        var child = new GameObject("B");
        var grandChild = new GameObject("C");
        child.transform.parent = root.transform;
        grandChild.transform.parent = child.transform;

        var marker = grandChild.AddComponentIfMissing<Marker>();

        // A second call returns the component already present rather than adding another.
        Assert.Same(marker, grandChild.AddComponentIfMissing<Marker>());
        Assert.Same(marker, grandChild.GetComponent<Marker>());
        // Names are joined from the root down with "->"; a root alone has no separator.
        Assert.Equal("A->B->C", grandChild.GetScenePath());
        Assert.Equal("A", root.GetScenePath());
    }

    [Fact]
    public void J3_ShuffleKeepsTheItemsAndOneSeedGivesOneOrder()
    {
        var items = Enumerable.Range(0, 30).ToList();
        var unity = new List<int>(items);
        var system = new List<int>(items);
        var systemAgain = new List<int>(items);
        var maths = new List<int>(items);
        var mathsAgain = new List<int>(items);

        unity.Shuffle();
        system.Shuffle(new System.Random(7));
        systemAgain.Shuffle(new System.Random(7));
        maths.Shuffle(new MathRandom(7));
        mathsAgain.Shuffle(new MathRandom(7));

        // Sorting each shuffled copy must give back the original 0..29, so no item is lost or
        // duplicated.
        foreach (var shuffled in new[] { unity, system, maths })
        {
            Assert.Equal(items, shuffled.OrderBy(i => i));
        }
        Assert.NotEqual(items, system);
        Assert.NotEqual(items, maths);
        // The same seed gives the same order for both generator types.
        Assert.Equal(system, systemAgain);
        Assert.Equal(maths, mathsAgain);
    }

    [Fact]
    public void J4_GetRandomPicksRepeatablyAndTakeRandomRemovesWhatItReturns()
    {
        var list = new List<string> { "a", "b", "c", "d", "e" };

        // The int argument acts as a seed: two calls with 5 pick the same item.
        Assert.True(list.GetRandom(out string picked, 5));
        Assert.True(list.GetRandom(out string pickedAgain, 5));
        Assert.Equal(picked, pickedAgain);
        Assert.Contains(list.Random(), list);

        Assert.True(list.TakeRandom(out var taken, 3));
        Assert.True(list.TakeRandom(out var takenByRandom, new MathRandom(9)));
        // Each TakeRandom removes the item it returns, so five items become three.
        Assert.Equal(3, list.Count);
        Assert.DoesNotContain(taken, list);
        Assert.DoesNotContain(takenByRandom, list);
    }

    [Fact]
    public void J4_RandomPicksOfAnEmptyListFail()
    {
        var empty = new List<int>();

        Assert.False(empty.GetRandom(out int picked));
        // On failure the out value is the default: 0 for an item, null for an array.
        Assert.Equal(0, picked);
        Assert.False(empty.TakeRandom(out int taken));
        Assert.False(empty.TakeRandom(out int _, new MathRandom(1)));
        Assert.False(empty.GetRandom(out int[] picks, new MathRandom(1), 3));
        Assert.Null(picks);
    }

    [Fact]
    public void J4_GetRandomOfCountItemsRefillsItsPool()
    {
        var list = new List<int> { 1, 2, 3 };

        // Seven picks from three items: the first three are one full permutation, the next three
        // another, and the seventh is any item; the source list is left as it was.
        Assert.True(list.GetRandom(out int[] picks, new MathRandom(3), 7));

        Assert.Equal(7, picks.Length);
        Assert.Equal(list, picks.Take(3).OrderBy(i => i));
        Assert.Equal(list, picks.Skip(3).Take(3).OrderBy(i => i));
        Assert.Contains(picks[6], list);
        Assert.Equal(new[] { 1, 2, 3 }, list);
    }

    [Fact]
    public void J4_GetRandomOfCountItemsAdvancesItsOwnGenerator()
    {
        var trees = new List<string> { "ash", "birch", "cedar", "douglas", "elm" };
        var random = new MathRandom(99);

        // Both calls give equal picks and, afterwards, the caller's random yields the same next
        // value as a fresh generator with seed 99, so the method must not advance the generator
        // passed in.
        Assert.True(trees.GetRandom(out string[] picks, random, 12));
        Assert.True(trees.GetRandom(out string[] again, random, 12));

        Assert.Equal(picks, again);
        // Twelve picks must not simply repeat the list in order.
        Assert.NotEqual(trees.Concat(trees).Concat(trees).Take(12), picks);
        Assert.Equal(new MathRandom(99).NextInt(1000), random.NextInt(1000));
        var orders = Enumerable.Range(1, 8).Select(seed =>
        {
            trees.GetRandom(out string[] order, new MathRandom((uint)seed), 5);
            return string.Join(",", order);
        });
        // Over seeds 1 to 8, more than three distinct orders of the five trees must appear.
        Assert.True(orders.Distinct().Count() > 3);
    }

    [Fact]
    public void J5_ListsBecomeTextAndLogThroughDebug()
    {
        var list = new List<int> { 1, 2 };

        // ToCompiledString joins with ", "; ListToString brackets items joined by "," with no
        // space and prefixes "name: " when a name is given.
        Assert.Equal("1, 2", list.ToCompiledString());
        Assert.Equal("name: [1,2]", list.ListToString("name"));
        Assert.Equal("[1,2]", list.ListToString());

        var (output, _) = ConsoleCapture.Run(() =>
        {
            list.Log("name");
            list.Log();
        });
        // Log writes the same text as ListToString, one line per call.
        Assert.Equal($"name: [1,2]{Environment.NewLine}[1,2]{Environment.NewLine}", output);
    }

    [Fact]
    public void J6_SwapExchangesTwoItemsAndChecksItsIndices()
    {
        var items = new[] { 'a', 'b', 'c' };

        items.Swap(0, 2);
        Assert.Equal("cba", new string(items));
        // Swapping an index with itself changes nothing.
        items.Swap(1, 1);
        Assert.Equal("cba", new string(items));

        // ParamName names the bad argument: aIndex for the first index, bIndex for the second;
        // both −1 and the length 3 are rejected.
        Assert.Equal("aIndex", Assert.Throws<ArgumentOutOfRangeException>(() => items.Swap(-1, 0)).ParamName);
        Assert.Equal("aIndex", Assert.Throws<ArgumentOutOfRangeException>(() => items.Swap(3, 0)).ParamName);
        Assert.Equal("bIndex", Assert.Throws<ArgumentOutOfRangeException>(() => items.Swap(0, -1)).ParamName);
        Assert.Equal("bIndex", Assert.Throws<ArgumentOutOfRangeException>(() => items.Swap(0, 3)).ParamName);
    }

    [Fact]
    public void J7_SquareNeighboursDropNegativeCoordinatesAndGridsHaveTheirSize()
    {
        // At the origin only three neighbours remain because those with negative coordinates are
        // dropped.
        Assert.Equal(new[] { new Vector2Int(0, 1), new Vector2Int(1, 1), new Vector2Int(1, 0) },
            new Vector2Int(0, 0).GetNeighbourPoints());
        Assert.Equal(8, new Vector2Int(5, 5).GetNeighbourPoints().Distinct().Count());

        // A radius of 2 around (1,1) spans −1 to 2 on each axis, 4 × 4 = 16 points: 1 − 2 is
        // included but 1 + 2 = 3 is not.
        var grid = new Vector2Int(1, 1).CreateGrid(2);
        Assert.Equal(16, grid.Distinct().Count());
        Assert.Contains(new Vector2Int(-1, -1), grid);
        Assert.Contains(new Vector2Int(2, 2), grid);
        Assert.DoesNotContain(new Vector2Int(3, 3), grid);
        Assert.Empty(new Vector2Int(1, 1).CreateGrid(0));
    }

    [Fact]
    public void J7_HexNeighboursShiftOnOddRows()
    {
        // Order is row above, then same row right and left, then row below; on the even row 2 the
        // diagonals are x and x − 1, on the odd row 3 they are x + 1 and x.
        Assert.Equal(new[] { V(2, 3), V(1, 3), V(3, 2), V(1, 2), V(2, 1), V(1, 1) }, V(2, 2).GetNeighbourHexes());
        Assert.Equal(new[] { V(3, 4), V(2, 4), V(3, 3), V(1, 3), V(3, 2), V(2, 2) }, V(2, 3).GetNeighbourHexes());
    }

    [Fact]
    public void J7_NegativeOddRowsShiftLikePositiveOnes()
    {
        var hexes = V(0, -1).GetNeighbourHexes();

        // Row −1 counts as odd, so its diagonals use x and x + 1, and every returned hex lists
        // (0,−1) back as its neighbour.
        Assert.Equal(new[] { V(1, 0), V(0, 0), V(1, -1), V(-1, -1), V(1, -2), V(0, -2) }, hexes);
        Assert.All(hexes, hex => Assert.Contains(V(0, -1), hex.GetNeighbourHexes()));
        Assert.Equal(new[] { V(0, -2), V(1, -2) }, V(0, -1).GetNeighboringHexesTowards(V(0, -4)));
    }

    [Fact]
    public void J7_HexesTowardsATargetFollowItsDirection()
    {
        // A target along the row gives one hex, straight above or below gives both diagonals, a
        // shallow slope gives the row hex and one diagonal, and a steep slope gives only the
        // diagonal.
        Assert.Equal(new[] { V(3, 2) }, V(2, 2).GetNeighboringHexesTowards(V(5, 2)));
        Assert.Equal(new[] { V(1, 2) }, V(2, 2).GetNeighboringHexesTowards(V(0, 2)));
        Assert.Equal(new[] { V(1, 3), V(2, 3) }, V(2, 2).GetNeighboringHexesTowards(V(2, 5)));
        Assert.Equal(new[] { V(2, 2), V(3, 2) }, V(2, 3).GetNeighboringHexesTowards(V(2, 0)));
        Assert.Equal(new[] { V(3, 2), V(2, 3) }, V(2, 2).GetNeighboringHexesTowards(V(4, 3)));
        Assert.Equal(new[] { V(1, 3), V(2, 2) }, V(2, 3).GetNeighboringHexesTowards(V(0, 2)));
        Assert.Equal(new[] { V(2, 3) }, V(2, 2).GetNeighboringHexesTowards(V(4, 6)));
        Assert.Equal(new[] { V(1, 1) }, V(2, 2).GetNeighboringHexesTowards(V(0, -2)));
    }

    [Fact]
    public void J8_VectorConversionsKeepTheirValues()
    {
        var point = new Vector2Int(3, -4);

        Assert.Equal(new Vector2(3, -4), point.ToVector2());
        Assert.Equal(new int2(3, -4), point.ToInt2());
        Assert.Equal(point, new int2(3, -4).ToVector2Int());
        Assert.Equal(new Vector3(3, -4, 0), point.ToVector3());
        Assert.Equal(new Vector3(1, 2, 3), new float3(1, 2, 3).ToVector3());
        // ToPoint truncates toward zero and ignores z: 1.9 becomes 1, −0.5 becomes 0 and −1.7
        // becomes −1.
        Assert.Equal(new Vector2Int(1, 0), new Vector2(1.9f, -0.5f).ToPoint());
        Assert.Equal(new Vector2Int(-1, 2), new Vector3(-1.7f, 2.2f, 9f).ToPoint());
        // 1 × 3 + 2 × 4 = 11.
        Assert.Equal(11f, VectorExtensions.Dot(new Vector2Int(1, 2), new Vector2Int(3, 4)));
    }

    [Fact]
    public void J9_InspectorAttributesMarkFields()
    {
        Assert.NotNull(typeof(Marked).GetField(nameof(Marked.flags)).GetCustomAttribute<EnumFlagAttribute>());
        var profile = typeof(Marked).GetField(nameof(Marked.profile)).GetCustomAttribute<ContentProfileAttribute>();
        // The cast value given to the attribute is read back through its type field.
        Assert.Equal((ContentProfileType)3, profile.type);
    }

    private static Vector2Int V(int x, int y) => new Vector2Int(x, y);
}
