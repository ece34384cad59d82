/*
 * Declares local file operations (text and byte reads and writes, deletion, existence and metadata
 * lookups), each returning its result wrapped in Async, and is marked obsolete.
 */
#region

using System;

#endregion

namespace Fennelia.Utilities
{
    [Obsolete("Use Calviren.Platform.IFileSystemManager instead.")]
    public interface IFileUtility
    {
        Async<string> LoadContents(string path);

        Async<bool> Write(string path, string contents);

        Async<bool> Delete(string path);

        Async<byte[]> LoadBytes(string path);

        Async<bool> WriteBytes(string path, byte[] bytes);

        Async<bool> Exists(string path);
        
        Async<FileInfo> GetFileInfo(string path);
    }
}
