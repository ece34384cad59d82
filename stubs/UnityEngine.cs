// Stand-in for the Unity engine (UnityEngine): a plain replacement with only the members that src/
// calls, so the library runs outside the engine. It is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private bool _destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Marks the object destroyed; from then on it compares equal to null, as in the engine.
        /// </summary>
        public static void Destroy(Object obj) => obj._destroyed = true;

        private static bool IsNull(Object obj) => obj is null || obj._destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object obj && this == obj;

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
            {
                if (component is T found) { return found; }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            _components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Setting the parent stores the value only, whereas the engine also moves the transform
        /// into the parent's children.
        /// </summary>
        public Transform parent { get; set; }
    }

    public class ScriptableObject : Object { }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        /// <summary>
        /// System.Random.Next throws ArgumentOutOfRangeException when minInclusive is above
        /// maxExclusive, whereas Unity's Random.Range returns a value between the two bounds
        /// without throwing.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => Generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);

        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public struct Vector2Int
    {
        public int x;
        public int y;

        public Vector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new Vector2Int(a.x + b.x, a.y + b.y);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y) : this(x, y, 0f) { }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Application
    {
        /// <summary>
        /// The engine gives the project's data folder; outside it, the working directory.
        /// </summary>
        public static string dataPath => Environment.CurrentDirectory;
    }

    /// <summary>
    /// Only the names match the engine: the values here follow declaration order and differ from
    /// the numbers of the engine's RuntimePlatform.
    /// </summary>
    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android,
        WSAPlayerARM,
        PS4,
        XboxOne,
        tvOS,
        Switch,
    }
}
