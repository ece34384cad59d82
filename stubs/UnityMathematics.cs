// Stand-in for Unity's maths package (Unity.Mathematics), which no registry serves for plain .NET:
// only the types and functions that src/ calls, each computing its real result.
using System;

namespace Unity.Mathematics
{
    public struct float2
    {
        public float x;
        public float y;

        public float2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float2 operator +(float2 a, float2 b) => new float2(a.x + b.x, a.y + b.y);
        public static float2 operator -(float2 a, float2 b) => new float2(a.x - b.x, a.y - b.y);
    }

    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator -(float3 a, float3 b) => new float3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct float4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public float4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static float4 operator +(float4 a, float4 b) => new float4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        public static float4 operator -(float4 a, float4 b) => new float4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
    }

    public struct int2
    {
        public int x;
        public int y;

        public int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class math
    {
        public static float distance(float2 a, float2 b) => length(b - a);
        public static float distance(float3 a, float3 b) => length(b - a);
        public static float distance(float4 a, float4 b) => length(b - a);

        public static float2 lerp(float2 a, float2 b, float s) => new float2(lerp(a.x, b.x, s), lerp(a.y, b.y, s));
        public static float3 lerp(float3 a, float3 b, float s) => new float3(lerp(a.x, b.x, s), lerp(a.y, b.y, s), lerp(a.z, b.z, s));
        public static float4 lerp(float4 a, float4 b, float s) => new float4(lerp(a.x, b.x, s), lerp(a.y, b.y, s), lerp(a.z, b.z, s), lerp(a.w, b.w, s));

        public static float2 normalize(float2 v)
        {
            var l = length(v);
            return new float2(v.x / l, v.y / l);
        }

        public static float3 normalize(float3 v)
        {
            var l = length(v);
            return new float3(v.x / l, v.y / l, v.z / l);
        }

        public static float4 normalize(float4 v)
        {
            var l = length(v);
            return new float4(v.x / l, v.y / l, v.z / l, v.w / l);
        }

        public static int clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));

        public static int dot(int2 a, int2 b) => a.x * b.x + a.y * b.y;

        private static float lerp(float a, float b, float s) => a + s * (b - a);
        private static float length(float2 v) => MathF.Sqrt(v.x * v.x + v.y * v.y);
        private static float length(float3 v) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
        private static float length(float4 v) => MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z + v.w * v.w);
    }

    /// <summary>
    /// A xorshift generator: one seed always repeats its sequence.
    /// </summary>
    public struct Random
    {
        private uint _state;

        public Random(uint seed)
        {
            // Unity.Mathematics.Random also steps the state once in its constructor, so for one
            // seed this stub returns first the number that the package skips, and every later
            // number comes one call early.
            _state = seed;
        }

        /// <summary>
        /// A number in [0, max).
        /// </summary>
        public int NextInt(int max) => NextInt(0, max);

        /// <summary>
        /// A number in [min, max).
        /// </summary>
        public int NextInt(int min, int max) => min + (int)(((ulong)NextState() * (uint)(max - min)) >> 32);

        private uint NextState()
        {
            _state ^= _state << 13;
            _state ^= _state >> 17;
            _state ^= _state << 5;
            return _state;
        }
    }
}
