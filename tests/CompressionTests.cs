/*
 * Round-trips a repeating text with non-ASCII letters through three ICompressionUtility
 * implementations, synchronously and through their Async forms, and checks how bad input is
 * reported. It also tests byte-array extensions that split into chunks, compress and pack to
 * Base64, and the AES helpers in CryptoUtilities, including the arguments they reject.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Fennelia.Utilities;
using Xunit;

public class CompressionTests
{
    /// <summary>
    /// Repeated words give the compressors something to shrink, and the accented letters make the
    /// text depend on multi-byte UTF-8.
    /// </summary>
    private const string Text = "Fennelia, fennelia, fennelia: ünïcödé text that repeats, repeats, repeats.";

    [Theory]
    [InlineData(typeof(DeflateCompressionUtility))]
    [InlineData(typeof(GzipCompressionUtility))]
    [InlineData(typeof(LZ4CompressionUtility))]
    public async Task J10_CompressionGivesBackTheText(Type utilityType)
    {
        // Activator.CreateInstance needs each listed type to have a public parameterless
        // constructor.
        var utility = (ICompressionUtility)Activator.CreateInstance(utilityType);

        var bytes = utility.Compress(Text);
        Assert.Equal(Text, utility.Decompress(bytes));

        var asyncBytes = await utility.CompressAsync(Text).ToUniTask();
        // The async path must give exactly the same bytes as the synchronous one for the same
        // text.
        Assert.Equal(bytes, asyncBytes);
        Assert.Equal(Text, await utility.DecompressAsync(asyncBytes).ToUniTask());
    }

    [Fact]
    public void J10_BadInputGivesAnEmptyGzipStringOrANullAsyncResult()
    {
        // Gzip decompression of bytes that are not gzip returns an empty string instead of
        // throwing.
        Assert.Equal(string.Empty, new GzipCompressionUtility().Decompress(Encoding.UTF8.GetBytes("not gzip at all")));

        var lz4 = new LZ4CompressionUtility();
        var (_, error) = ConsoleCapture.Run(() =>
        {
            var compressing = lz4.CompressAsync(null);
            var decompressing = lz4.DecompressAsync(Encoding.UTF8.GetBytes("not lz4 at all"));
            // The LZ4 async forms may finish after the call returns, so the test polls for up to
            // 5000 ms before reading their null results.
            Assert.True(SpinWait.SpinUntil(() => compressing.IsCompleted && decompressing.IsCompleted, 5000));
            Assert.Null(compressing.Result);
            Assert.Null(decompressing.Result);
        });
        // The LZ4 failures are reported as error text rather than thrown.
        Assert.NotEmpty(error);
    }

    [Fact]
    public void J11_BytesSplitIntoChunksAndPackToBase64()
    {
        var bytes = Enumerable.Range(0, 10).Select(i => (byte)i).ToArray();

        var chunks = bytes.SplitIntoChunks(4);
        // Ten bytes in chunks of four give lengths 4, 4 and 2, and joining the chunks restores the
        // original order.
        Assert.Equal(new[] { 4, 4, 2 }, chunks.Select(chunk => chunk.Length));
        Assert.Equal(bytes, chunks.SelectMany(chunk => chunk));

        var data = Encoding.UTF8.GetBytes(Text);
        Assert.Equal(data, data.Compress().Decompress());
        var packed = data.PackAndCompressToBase64();
        // Decoding the Base64 and then decompressing restores the data, showing packing means
        // compress first, then encode.
        Assert.Equal(data, Convert.FromBase64String(packed).Decompress());
        Assert.Equal(data, packed.UnpackAndDecompressFromBase64());
    }

    [Fact]
    public void J11_NothingPacksToAnEmptyString()
    {
        // Both null and empty input pack to an empty string, and an empty string unpacks to an
        // empty array.
        Assert.Equal(string.Empty, ((byte[])null).PackAndCompressToBase64());
        Assert.Equal(string.Empty, Array.Empty<byte>().PackAndCompressToBase64());
        Assert.Empty(string.Empty.UnpackAndDecompressFromBase64());
        Assert.Empty(Array.Empty<byte>().SplitIntoChunks(4));
    }

    [Fact]
    public void J12_AesGivesBackTheTextForTheSameKeyAndIV()
    {
        var key = RandomNumberGenerator.GetBytes(32);
        var iv = RandomNumberGenerator.GetBytes(16);

        // A 32-byte key and 16-byte IV; the same pair must decrypt what it encrypted.
        var cipher = CryptoUtilities.EncryptToBytes(Text, key, iv);

        Assert.DoesNotContain("Fennelia", Encoding.UTF8.GetString(cipher));
        Assert.Equal(Text, CryptoUtilities.DecryptFromBytes(cipher, key, iv));
    }

    [Fact]
    public void J12_EmptyTextKeyOrIVThrows()
    {
        // These buffers only have valid lengths; each throw below comes from the one argument that
        // is empty or null.
        var key = new byte[32];
        var iv = new byte[16];

        // An empty text or key is rejected with ArgumentNullException just as a null one is.
        Assert.Throws<ArgumentNullException>(() => CryptoUtilities.EncryptToBytes("", key, iv));
        Assert.Throws<ArgumentNullException>(() => CryptoUtilities.EncryptToBytes(Text, Array.Empty<byte>(), iv));
        Assert.Throws<ArgumentNullException>(() => CryptoUtilities.EncryptToBytes(Text, key, null));
        Assert.Throws<ArgumentNullException>(() => CryptoUtilities.DecryptFromBytes(Array.Empty<byte>(), key, iv));
        Assert.Throws<ArgumentNullException>(() => CryptoUtilities.DecryptFromBytes(new byte[16], null, iv));
    }
}
