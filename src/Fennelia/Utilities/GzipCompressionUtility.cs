/*
 * Same UTF-8 round trip as the Deflate variant, but in GZip format and with corrupt data handled
 * here. CopyTo turns an InvalidDataException into false. Compress then returns null and Decompress
 * returns an empty string instead of throwing.
 */
using System.IO;
using System.Text;
using Unity.IO.Compression;

namespace Fennelia.Utilities
{
   public class GzipCompressionUtility : AbstractCompressionUtility
   {
      public override byte[] Compress(string str)
      {
         bool success = false;

         using (var msi = new MemoryStream(UTF8Encoding.UTF8.GetBytes(str)))
         using (var mso = new MemoryStream())
         {
            using (var gs = new GZipStream(mso, CompressionMode.Compress))
            {
               success = CopyTo(msi, gs);
            }

            // success is checked after gs is disposed, so the GZip trailer is already in mso when
            // ToArray runs.
            return success ? mso.ToArray() : null;
         }
      }

      public override string Decompress(byte[] bytes)
      {
         bool success = false;
         
         using (var msi = new MemoryStream(bytes))
         using (var mso = new MemoryStream())
         {
            using (var gs = new GZipStream(msi, CompressionMode.Decompress))
            {
               success = CopyTo(gs, mso);
            }

            // Valid input holding empty text also yields an empty string, so the result alone does
            // not tell a corrupt stream apart.
            return success ? UTF8Encoding.UTF8.GetString(mso.ToArray()) : string.Empty;
         }
      }

      private static bool CopyTo(Stream src, Stream dest)
      {
         try
         {
            byte[] bytes = new byte[4096];
   
            int cnt;
   
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
               dest.Write(bytes, 0, cnt);
            }

            return true;
         }
         catch (Unity.IO.Compression.InvalidDataException)
         {
            return false;
         }
      }
   }
}
