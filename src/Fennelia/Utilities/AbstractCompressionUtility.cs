using System.Threading.Tasks;

namespace Fennelia.Utilities
{
   /// <summary>
   /// Base class for compressors. The async variants run the synchronous methods on a task pool
   /// thread.
   /// </summary>
   public abstract class AbstractCompressionUtility : ICompressionUtility
   {
      public abstract byte[] Compress(string str);
      public abstract string Decompress(byte[] bytes);

      public Async<byte[]> CompressAsync(string str)
      {
         Async<byte[]> returnAsync = new Async<byte[]>();

         // The caller gets the Async handle back at once. An exception inside the task never
         // reaches Complete.
         Task.Factory.StartNew(() =>
         {
            var result = Compress(str);
            returnAsync.Complete(result);
         });

         return returnAsync;
      }

      public Async<string> DecompressAsync(byte[] bytes)
      {
         Async<string> returnAsync = new Async<string>();

         Task.Factory.StartNew(() =>
         {
            var result = Decompress(bytes);
            returnAsync.Complete(result);
         });

         return returnAsync;
      }
   }
}
