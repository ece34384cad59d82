/*
 * Base class for string compressors. Subclasses supply synchronous Compress and Decompress. The
 * async wrappers run those methods on a task started with Task.Factory.StartNew and return an
 * Async that completes later with the result.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Fennelia.Utilities
{
   public abstract class AbstractCompressionUtility : ICompressionUtility
   {
      public abstract byte[] Compress(string str);
      public abstract string Decompress(byte[] bytes);

      public Async<byte[]> CompressAsync(string str)
      {
         Async<byte[]> returnAsync = new Async<byte[]>();

         // The caller gets the Async handle back at once. An exception inside the task is logged,
         // and the Async completes with null.
         Task.Factory.StartNew(() =>
         {
            byte[] result = null;
            try { result = Compress(str); }
            catch (Exception e) { Debug.LogError(e.Message); }
            // Complete sits outside the try, so the Async is completed even when Compress threw.
            returnAsync.Complete(result);
         });

         return returnAsync;
      }

      public Async<string> DecompressAsync(byte[] bytes)
      {
         Async<string> returnAsync = new Async<string>();

         // Same pattern as CompressAsync: a failed Decompress is logged and the handle completes
         // with null.
         Task.Factory.StartNew(() =>
         {
            string result = null;
            try { result = Decompress(bytes); }
            catch (Exception e) { Debug.LogError(e.Message); }
            returnAsync.Complete(result);
         });

         return returnAsync;
      }
   }
}
