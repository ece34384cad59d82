/*
 * Checks, creates and lists directories on the local disk through System.IO, finishing each
 * operation synchronously before wrapping its result with Async.MakePrecompleted. Create and
 * GetFiles call Exists first and read its result straight away. A null or empty path throws
 * ArgumentNullException in every method.
 */
#region

using System;
using System.IO;
using UnityEngine;
using Zenject;

#endregion

namespace Fennelia.Utilities
{
    public class LocalDirectoryUtility: IDirectoryUtility
    {
        [Inject]
        public LocalDirectoryUtility() { }

        public Async<bool> Create(string path)
        {
            if (string.IsNullOrEmpty(path)) { throw new ArgumentNullException(nameof(path)); }

            Async<bool> createRequest;
            // An existing directory returns true without calling CreateDirectory. Otherwise errors
            // such as an invalid path or missing permissions are logged and reported as false
            // instead of being thrown.
            if (!Exists(path).Result)
            {
                try
                {
                    Directory.CreateDirectory(path);
                    createRequest = Async.MakePrecompleted(true);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                    createRequest = Async.MakePrecompleted(false);
                }
            }
            else { return Async.MakePrecompleted(true); }

            return createRequest;
        }

        public Async<bool> Exists(string path)
        {
            if (string.IsNullOrEmpty(path)) { throw new ArgumentNullException(nameof(path)); }

            return Async.MakePrecompleted(Directory.Exists(path));
        }

        /// <summary>
        /// With no searchPattern given, every file matches.
        /// </summary>
        public Async<string[]> GetFiles(string path, string searchPattern = "*",
            SearchOption options = SearchOption.TopDirectoryOnly)
        {
            if (string.IsNullOrEmpty(path)) { throw new ArgumentNullException(nameof(path)); }

            // Unlike Create, a missing directory is treated as an error here, so the method throws
            // rather than returning an empty array.
            if (Exists(path).Result) { return Async.MakePrecompleted(Directory.GetFiles(path, searchPattern, options)); }

            throw new InvalidOperationException("Cannot get files from a directory that does not exist! Path:" + path);
        }
    }
}
