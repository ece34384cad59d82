/*
 * Compresses a string as UTF-8 bytes in raw Deflate format and decompresses it back, using
 * Unity.IO.Compression streams and a private 4096-byte copy loop. Read or format errors are not
 * caught here; they propagate, and the base async wrappers catch and log them.
 */
using System.IO;
using System.Text;
using Unity.IO.Compression;

namespace Fennelia.Utilities
{
   public class DeflateCompressionUtility : AbstractCompressionUtility
   {
      public override byte[] Compress(string str)
      {
         using (var msi = new MemoryStream(UTF8Encoding.UTF8.GetBytes(str)))
         using (var mso = new MemoryStream())
         {
            // The DeflateStream must be disposed before mso is read, because disposing flushes the
            // final compressed block. MemoryStream.ToArray still works after the stream is closed.
            using (var ds = new DeflateStream(mso, CompressionMode.Compress))
            {
               CopyTo(msi, ds);
            }

            return mso.ToArray();
         }
      }

      public override string Decompress(byte[] bytes)
      {
         using (var msi = new MemoryStream(bytes))
         using (var mso = new MemoryStream())
         {
            using (var ds = new DeflateStream(msi, CompressionMode.Decompress))
            {
               CopyTo(ds, mso);
            }

            return UTF8Encoding.UTF8.GetString(mso.ToArray());
         }
      }

      private static void CopyTo(Stream src, Stream dest)
      {
         byte[] bytes = new byte[4096];
 
         int cnt;
 
         // Read returns 0 only at end of stream. Each chunk writes just cnt bytes, so a short
         // final read copies no stale buffer data.
         while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
         {
            dest.Write(bytes, 0, cnt);
         }
      }
   }
}
