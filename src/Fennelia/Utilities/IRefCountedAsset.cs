namespace Fennelia.Utilities
{
    /// <summary>
    /// An asset that its holder gives back with Release.
    /// </summary>
    public interface IRefCountedAsset<T>
    {
        T Value { get; }

        void Release();
    }
}
