/*
 * Wraps a dictionary so that each lookup, insert and removal happens under one lock.
 */
using System.Collections.Generic;
using System.Linq;

namespace Fennelia.Utilities
{
  public class SimpleCache<TKey, TValue>
  {
    private readonly object _cacheLock = new object();
    private Dictionary<TKey, TValue> _cache = new();

    /// <summary>
    /// Count is read without taking the lock.
    /// </summary>
    public int Count => _cache.Count();

    public bool TryGetFromCache(TKey key, out TValue data)
    {
      lock (_cacheLock)
      {
        return _cache.TryGetValue(key, out data);
      }
    }

    public void Add(TKey key, TValue data)
    {
      lock (_cacheLock)
      {
        // Adding a key that is already present throws, as Dictionary.Add does.
        _cache.Add(key, data);
      }
    }

    public bool ContainsKey(TKey key)
    {
      lock (_cacheLock)
      {
        return _cache.ContainsKey(key);
      }
    }

    public void Clear(TKey key)
    {
      lock (_cacheLock)
      {
        // Removing a key that is absent does nothing.
        _cache.Remove(key);
      }
    }

    public void Clear()
    {
      lock (_cacheLock)
      {
        _cache.Clear();
      }
    }
  }
}
