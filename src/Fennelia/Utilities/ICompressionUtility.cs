namespace Fennelia.Utilities
{
   /// <summary>
   /// Compresses text to bytes and back, at once or as an Async.
   /// </summary>
   public interface ICompressionUtility
   {
      byte[] Compress(string str);
      string Decompress(byte[] bytes);
      Async<byte[]> CompressAsync(string str);
      Async<string> DecompressAsync(byte[] bytes);
   }
}
