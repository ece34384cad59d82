/*
 * Holds a read-only snapshot of a file's last write time and length in bytes, copied from a
 * System.IO.FileInfo or given directly.
 */
#region

using System;

#endregion

namespace Fennelia.Utilities
{
    public readonly struct FileInfo
    {
        public DateTime LastWriteTime { get; }

        public long Length { get; }

        public FileInfo(System.IO.FileInfo dotNetInfo)
        {
            if (dotNetInfo == null) { throw new ArgumentNullException(nameof(dotNetInfo)); }

            // Both values are copied once here, so later changes to the file on disk do not show
            // in this struct.
            LastWriteTime = dotNetInfo.LastWriteTime;
            Length = dotNetInfo.Length;
        }

        public FileInfo(DateTime lastWriteTime, long lengthInBytes)
        {
            LastWriteTime = lastWriteTime;
            Length = lengthInBytes;
        }
    }
}
