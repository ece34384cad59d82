/*
 * Random selection and reordering helpers for IList<T>, plus string joining and index swapping.
 * The shuffles are in-place Fisher–Yates passes driven by UnityEngine.Random, System.Random or a
 * Unity.Mathematics.Random. The picks return an element through an out parameter and report false
 * on an empty list, and the Take variants also remove it. The Unity.Mathematics.Random overloads
 * receive the struct by value, so draws made inside never advance the caller's generator.
 */
using System.Collections.Generic;
using System.Text;
using Unity.Mathematics;
using Random = UnityEngine.Random;

public static class IListExtensions
{
    /// <summary>
    /// Shuffles the element order of the specified list.
    /// </summary>
    public static void Shuffle<T>(this IList<T> ts)
    {
        int count = ts.Count;
        int last = count - 1;
        for(int i = 0; i < last; ++i) {
            // Range with int bounds excludes the upper bound, so r runs from i to count-1 and an
            // element may stay in place; with count 3, i=0 picks from 0..2 and i=1 picks from
            // 1..2.
            int r = UnityEngine.Random.Range(i,count);
            T tmp = ts[i];
            ts[i] = ts[r];
            ts[r] = tmp;
        }
    }

    public static void Shuffle<T>(this IList<T> list, System.Random rng) { 

        int n = list.Count;
        while(n > 1) {
            n--;
            // Next(n + 1) yields 0..n, so slot n swaps with itself or any earlier slot; lists of 0
            // or 1 elements skip the loop.
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static void Shuffle<T>(this IList<T> list, Unity.Mathematics.Random rng) { 

        int n = list.Count;
        while(n > 1) {
            n--;
            int k = rng.NextInt(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
    public static bool GetRandom<T>(this IList<T> ts, out T result, int seed = -1)
    {
        if (ts.Count == 0)
        {
            result = default;
            return false;
        }

        // -1 means unseeded; with any other seed, the same seed and count always give the same
        // element.
        result = seed == -1 ? ts[new System.Random().Next(0, ts.Count)] : ts[new System.Random(seed).Next(0, ts.Count)]; 
        return true;
    }
    public static bool TakeRandom<T>(this IList<T> ts, out T result, int seed = 0 )
    {
        if (ts.Count == 0)
        { 
            result = default;
            return false;
        }
            
        // Here 0 is the unseeded value, unlike -1 in GetRandom.
        var index = seed == 0 ? new System.Random().Next(0, ts.Count) : new System.Random(seed).Next(0, ts.Count);
        result = ts[index];
        ts.RemoveAt(index);
        return true;
    }

    public static bool TakeRandom<T>(this IList<T> ts, out T result, Unity.Mathematics.Random random)
    {
        if (ts.Count == 0)
        { 
            result = default;
            return false;
        }
            
        var index = random.NextInt( 0, ts.Count);
        result = ts[index];
        ts.RemoveAt(index);
        return true;
    }

    public static bool GetRandom<T>(this IList<T> ts, out T[] result, Unity.Mathematics.Random random, int count)
    {
        if (ts.Count == 0)
        { 
            result = null;
            return false;
        }

        // Draws come from this copy, so ts is left unchanged; the pool is refilled once drained,
        // so no element repeats until every one has been drawn, e.g. 3 items and count 5 yield all
        // three, then two more.
        List<T> pool = new(ts);

        result = new T[count];

        for (int i = 0; i < count; i++)
        {
            // TakeRandom draws from a copy of random and leaves it as it was, so each draw first
            // advances this method's own copy.
            random.NextInt(0, pool.Count);
            TakeRandom(pool, out var item, random);
            result[i] = item;
            if (pool.Count == 0)
            {
                pool.AddRange(ts);
            }
        }

        return true;
    }
        
    public static string ToCompiledString<T>(this IList<T> list)
    {
        StringBuilder stringBuilder = new StringBuilder();
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            stringBuilder.Append(list[i].ToString());
            if (i < count - 1)
            {
                stringBuilder.Append(", ");
            }
        }

        return stringBuilder.ToString();
    }

    public static T Random<T>(this IList<T> list)
    {
        var rand = UnityEngine.Random.Range(0, list.Count);
        return list[rand];
    }

    public static void Swap<T>(this IList<T> list, int aIndex, int bIndex)
    {
        var count = list.Count;
        if (aIndex < 0 || count <= aIndex)
        {
            throw new System.ArgumentOutOfRangeException(nameof(aIndex));
        }
     
        if (bIndex < 0 || count <= bIndex)
        {
            throw new System.ArgumentOutOfRangeException(nameof(bIndex));
        }
     
        if (aIndex == bIndex)
        {
            return;
        }
     
        (list[aIndex], list[bIndex]) = (list[bIndex], list[aIndex]);
    }
}
