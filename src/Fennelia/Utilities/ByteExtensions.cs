using System;
using System.Collections.Generic;
using K4os.Compression.LZ4;
using UnityEngine;

namespace Fennelia.Utilities
{
  public static class ByteExtensions
  {
    /// <summary>
    /// Splits a byte array into chunks of a specified size.
    /// </summary>
    /// <param name="toSplit">The byte array to be split.</param>
    /// <param name="chunkSize">The size of each chunk.</param>
    /// <returns>An IList of byte arrays representing the chunks.</returns>
    public static IList<byte[]> SplitIntoChunks(this byte[] toSplit, int chunkSize)
    {
      // Example: 10 bytes with chunkSize 4 give ceil(10 / 4) = 3 chunks of 4, 4 and 2 bytes. An
      // empty array gives no chunks. chunkSize is expected to be positive.
      int length = toSplit.Length;
      // Calculatee the number of chunks needed to split the byte array.
      int chunksNeeded = Mathf.CeilToInt((float)length / chunkSize);

      // Create a new list to hold the chunks
      List<byte[]> chunkedPackets = new List<byte[]>(chunksNeeded);

      // Only the last chunk can be shorter. Chunk i starts at chunkSize * i in the source, e.g.
      // offset 8 for the third chunk above.
      int bytesRemaining = length;
      for (int i = 0; i < chunksNeeded; i++)
      {
        // Calculate the size of the current chunk
        int currentPacketSize = Mathf.Min(bytesRemaining, chunkSize);
        // Calculate the destination index in the chunk array
        int destinationIndex = chunkSize * i;
        // Create a new byte array for the current chunk
        byte[] chunk = new byte[currentPacketSize];
        // Copy the current chunk from the original byte array
        Array.Copy(toSplit, destinationIndex, chunk, 0, currentPacketSize);
        // Add the current chunk to the list of chunks
        chunkedPackets.Add(chunk);

        // Update the number of bytes remaining to be split
        bytesRemaining -= currentPacketSize;
      }

      // Each chunk is a new array, so changing a chunk leaves the source untouched.
      return chunkedPackets;
    }

    /// <summary>
    /// Compress the given byte array using the LZ4 compression algorithm with the fast compression level.
    /// </summary>
    /// <param name="source">The byte array to be compressed.</param>
    /// <returns>The compressed byte array.</returns>
    public static byte[] Compress(this byte[] source)
    {
      // Use the LZ4Pickler class to pickle (compress) the source byte array with the fast compression level
      return LZ4Pickler.Pickle(source, LZ4Level.L00_FAST);
    }

    /// <summary>
    /// Decompresses an encoded byte array using LZ4 compression.
    /// </summary>
    /// <param name="encoded">The encoded byte array to decompress.</param>
    /// <returns>The decompressed byte array.</returns>
    public static byte[] Decompress(this byte[] encoded)
    {
      // Expects data in the LZ4Pickler format written by Compress, not a raw LZ4 block.
      return LZ4Pickler.Unpickle(encoded);
    }

    /// <summary>
    /// Packs and compresses a byte array to a Base64 string.
    /// </summary>
    /// <param name="arrayToPack">The byte array to be packed and compressed.</param>
    /// <returns>The Base64 string representation of the packed and compressed byte array.</returns>
    public static string PackAndCompressToBase64(this byte[] arrayToPack)
    {
      // Null and empty both pack to an empty string, and an empty string unpacks to an empty
      // array. Null therefore comes back as an empty array.
      if (arrayToPack == null || arrayToPack.Length == 0)
      { return string.Empty; }

      // Compress first, then encode. Unpacking reverses the steps in the opposite order.
      return Convert.ToBase64String(arrayToPack.Compress());
    }

    /// <summary>
    /// Decompresses a Base64 encoded string and unpacks it into the byte array representation.
    /// </summary>
    /// <param name="base64Array">The Base64 encoded string to unpack and decompress.</param>
    /// <returns>The byte array representation of the unpacked and decompressed Base64 encoded string.</returns>
    public static byte[] UnpackAndDecompressFromBase64(this string base64Array)
    {
      // Text that is not valid Base64 makes Convert.FromBase64String throw FormatException.
      return string.IsNullOrEmpty(base64Array)
        ? Array.Empty<byte>()
        : Convert.FromBase64String(base64Array).Decompress();
    }
  }
}
