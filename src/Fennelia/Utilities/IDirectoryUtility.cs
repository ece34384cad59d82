#region

using System;
using System.IO;

#endregion

namespace Fennelia.Utilities
{
    /// <summary>
    /// Returns precompleted values in the local implementation; callers should still treat them as
    /// asynchronous.
    /// </summary>
    [Obsolete("Use Calviren.Platform.IFileSystemManager instead.")]
    public interface IDirectoryUtility
    {
        Async<bool> Exists(string path);

        // Makes helper directories on a user's machine, ex: settings folders.
        Async<bool> Create(string path);

        //These are only intended for local use. Use the addressables system for a web-friendly version of this.
        Async<string[]> GetFiles(string path, string searchPattern = "*", SearchOption options = SearchOption.TopDirectoryOnly);
    }
}
