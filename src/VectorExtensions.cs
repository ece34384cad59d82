using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;

public static class VectorExtensions
{
    /// <summary>
    /// The eight offsets around a cell, going clockwise from the left neighbour.
    /// </summary>
    public static readonly Vector2Int[] NeighboursRelativeEight = { new(-1, 0), new(-1, 1), new(0, 1),
        new(1, 1), new(1, 0), new(1, -1), new(0, -1),
        new Vector2Int(-1, -1) };

    /// <summary>
    /// Drops neighbours with a negative coordinate, so edge cells get fewer than eight; there is no
    /// upper bound check.
    /// </summary>
    public static List<Vector2Int> GetNeighbourPoints(this Vector2Int point) {
        
        List<Vector2Int> result = new();
        for (int i = 0; i < NeighboursRelativeEight.Length; i++)
        {
            var neighbour = point + NeighboursRelativeEight[i];
            if (neighbour.x >= 0 && neighbour.y >= 0)
            {
                result.Add(neighbour);
            }
        }

        return result;
    }

    /// <summary>
    /// Get neighbouring Hex coordinates of a hexagonal grid with an "even-r" horizontal layout. For its reference visit https://www.redblobgames.com/grids/hexagons/#map-storage.<br/>
    /// For a graphical representation see <see href="https://www.redblobgames.com/grids/hexagons/#neighbors"/> but keep in mind that the coordinates of these links differ.
    /// </summary>
    /// <param name="point">The Hex to get the neighbour of</param>
    /// <returns>A Vector2Int array, all neighbouring Hex-coordinates (out of bounds coordinates possible).</returns>
    public static Vector2Int[] GetNeighbourHexes(this Vector2Int point)
    {
        // Rows with odd y shift their diagonal neighbours one column right; & 1 gives 1 for a
        // negative odd y too.
        int yOffset = point.y & 1;
        return new[]
        {
            new Vector2Int(point.x + yOffset, point.y + 1),
            new Vector2Int(point.x + yOffset - 1, point.y + 1),
            new Vector2Int(point.x + 1, point.y),
            new Vector2Int(point.x - 1, point.y),
            new Vector2Int(point.x + yOffset, point.y - 1),
            new Vector2Int(point.x + yOffset - 1, point.y - 1),
        };
    }

    /// <summary>
    /// Covers coordinates from point - size up to point + size - 1 on each axis, giving (2*size)^2
    /// points; size 1 gives 4 points, and size 0 or less gives none.
    /// </summary>
    public static Vector2Int[] CreateGrid(this Vector2Int point, int size)
    {
        List<Vector2Int> gridPoints = new();
        for (int i = -size; i < size; i++)
        {
            for (int j = -size; j < size; j++)
            {
                gridPoints.Add(new Vector2Int(point. x + i, point.y + j));
            }
        }
        return gridPoints.ToArray();
    }

    /// <summary>
    /// Uses the same odd-row offset as GetNeighbourHexes. When source equals target, y is 0 and x
    /// is not positive, so it returns the left neighbour.
    /// </summary>
    public static IEnumerable<Vector2Int> GetNeighboringHexesTowards(this Vector2Int source, Vector2Int target) {
        int x = target.x - source.x;
        int y = target.y - source.y;
        // Are we pointing infront?
        if (y == 0) {
            return new[]
            {
                new Vector2Int(source.x + (x > 0 ? 1 : -1), source.y)
            };
        }
        int diagY = y > 0 ? 1 : -1;
        int yOffset = source.y & 1;
                
        // Are we pointing in a far diagonal direction
        if (x == 0) {
            return new[]
            {
                new Vector2Int(source.x + yOffset - 1, source.y + diagY),
                new Vector2Int(source.x + yOffset, source.y + diagY)
            };
        }
                
        // Are we pointing inbetween two directions           
        if(y is -1 or 1) {
            return new[]
            {
                new Vector2Int(source.x + (x > 0 ? 1 : -1), source.y),
                new Vector2Int(source.x + (x < 0 ? -1 : 0) + yOffset, source.y + diagY)
            };
        }

        // Two or more rows away with a horizontal offset, only the diagonal in that direction is
        // given.
        return new[] {
            new Vector2Int(source.x + (x < 0 ? -1 : 0) + yOffset, source.y + diagY)
        };
    }

    public static Vector2 ToVector2(this Vector2Int point)
    {
        return new Vector2(point.x, point.y);
    }
    
    public static int2 ToInt2(this Vector2Int point)
    {
        return new int2(point.x, point.y);
    }
    
    public static Vector2Int ToVector2Int(this int2 point)
    {
        return new Vector2Int(point.x, point.y);
    }

    public static Vector3 ToVector3(this Vector2Int point)
    {
        return new Vector3(point.x, point.y);
    }
    
    /// <summary>
    /// The cast truncates toward zero, so -0.5 becomes 0 and not -1.
    /// </summary>
    public static Vector2Int ToPoint(this Vector2 vec2)
    {
        return new Vector2Int((int)vec2.x, (int)vec2.y);
    }

    public static Vector2Int ToPoint(this Vector3 vec3)
    {
        return new Vector2Int((int)vec3.x, (int)vec3.y);
    }

    public static Vector3 ToVector3(this float3 vec3)
    {
        return new Vector3(vec3.x, vec3.y, vec3.z);
    }
    
    /// <summary>
    /// Example: (1,2)·(3,4) = 11. The integer result is returned as a float.
    /// </summary>
    public static float Dot(Vector2Int lhs, Vector2Int rhs)
    {
        return math.dot(lhs.ToInt2(), rhs.ToInt2());
    }
}
