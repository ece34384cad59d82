/*
 * Encodes the string as UTF-8 and compresses it with K4os LZ4Pickler at level L00_FAST; Decompress
 * unpickles and decodes it. Failures propagate to the base async wrappers.
 */
using System.Text;
using K4os.Compression.LZ4;

namespace Fennelia.Utilities
{
   public class LZ4CompressionUtility : AbstractCompressionUtility
   {
      public override byte[] Compress(string str)
      {
         return LZ4Pickler.Pickle(UTF8Encoding.UTF8.GetBytes(str), LZ4Level.L00_FAST);
      }

      public override string Decompress(byte[] bytes)
      {
         return UTF8Encoding.UTF8.GetString(LZ4Pickler.Unpickle(bytes));
      }
   }
}
