/*
 * Reads, writes and deletes files on the local disk through System.IO, and looks up their
 * existence and metadata, finishing the work synchronously before wrapping each result with
 * Async.MakePrecompleted. LoadContents and LoadBytes check Exists first and throw for a missing
 * file. Write, WriteBytes and Delete catch exceptions, log them through Unity's Debug.LogError and
 * return false.
 */
#region

using System;
using IO = System.IO;
using UnityEngine;
using Zenject;

#endregion

namespace Fennelia.Utilities
{
    public class LocalFileUtility: IFileUtility
    {
        [Inject]
        public LocalFileUtility() { }

        public Async<bool> Exists(string path)
        {
            if (string.IsNullOrEmpty(path)) { throw new ArgumentNullException(nameof(path)); }

            return Async.MakePrecompleted(IO.File.Exists(path));
        }

        public Async<string> LoadContents(string path)
        {
            if (string.IsNullOrEmpty(path)) { throw new ArgumentNullException(nameof(path)); }

            // A missing file throws InvalidOperationException, so callers must check Exists first
            // if they want to avoid the exception.
            if (Exists(path).Result) { return Async.MakePrecompleted(IO.File.ReadAllText(path)); }

            throw new InvalidOperationException("Cannot load the contents of a file that does not exist! Path:" + path);
        }

        public Async<bool> Write(string path, string contents)
        {
            try
            {
                // WriteAllText creates the file or fully overwrites it. The path is not validated
                // here, so a null or empty path ends in the catch block and returns false.
                IO.File.WriteAllText(path, contents);
                return Async.MakePrecompleted(true);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return Async.MakePrecompleted(false);
            }
        }
        
        public Async<bool> Delete(string path)
        {
            // A missing file is logged and returns false instead of throwing. This makes it
            // indistinguishable by result alone from a delete that failed.
            if(IO.File.Exists(path))
            {
                var result = true;
                try
                {
                    IO.File.Delete(path);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    result = false;
                }
                return Async<bool>.MakePrecompleted(result);
            }
            
            Debug.LogError($"{path} does not exist. Cannot delete");
            return Async<bool>.MakePrecompleted(false);
        }

        public Async<byte[]> LoadBytes(string path)
        {
            if (string.IsNullOrEmpty(path)) { throw new ArgumentNullException(nameof(path)); }

            if (Exists(path).Result) { return Async.MakePrecompleted(IO.File.ReadAllBytes(path)); }

            throw new InvalidOperationException("Cannot load the contents of a file that does not exist! Path:" + path);
        }

        public Async<bool> WriteBytes(string path, byte[] bytes)
        {
            try
            {
                IO.File.WriteAllBytes(path, bytes);
                return Async.MakePrecompleted(true);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return Async.MakePrecompleted(false);
            }
        }

        public Async<FileInfo> GetFileInfo(string path)
        {
            // There is no existence check, so for a missing file, reading Length inside the
            // FileInfo constructor throws FileNotFoundException out of this call.
            return Async.MakePrecompleted(new FileInfo(new IO.FileInfo(path)));
        }
    }
}
