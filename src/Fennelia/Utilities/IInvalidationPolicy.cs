using System;

namespace Fennelia.Utilities
{
  /// <summary>
  /// Tells a cache to drop all its values.
  /// </summary>
  public interface IInvalidationPolicy
  {
    event Action InvalidateAll;
  }

  /// <summary>
  /// Tells a cache to drop the value of one key, or all its values.
  /// </summary>
  public interface IInvalidationPolicy<TKey> : IInvalidationPolicy
  {
    event Action<TKey> Invalidate;
  }
}
