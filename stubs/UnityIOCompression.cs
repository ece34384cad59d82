// Stand-in for the engine's port of the compression streams (Unity.IO.Compression): DeflateStream and
// GZipStream hand on to System.IO.Compression, and corrupt input is thrown as this namespace's
// InvalidDataException.
using System;
using System.IO;
using SystemCompression = System.IO.Compression;

namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress,
        Compress,
    }

    public class InvalidDataException : Exception
    {
        public InvalidDataException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class DeflateStream : CompressedStream
    {
        public DeflateStream(Stream stream, CompressionMode mode)
            : base(new SystemCompression.DeflateStream(stream, ToSystem(mode))) { }
    }

    public class GZipStream : CompressedStream
    {
        public GZipStream(Stream stream, CompressionMode mode)
            : base(new SystemCompression.GZipStream(stream, ToSystem(mode))) { }
    }

    /// <summary>
    /// Hands every call on to a System.IO.Compression stream.
    /// </summary>
    public abstract class CompressedStream : Stream
    {
        private readonly Stream _inner;

        protected CompressedStream(Stream inner)
        {
            _inner = inner;
        }

        protected static SystemCompression.CompressionMode ToSystem(CompressionMode mode) =>
            mode == CompressionMode.Compress ? SystemCompression.CompressionMode.Compress : SystemCompression.CompressionMode.Decompress;

        public override bool CanRead => _inner.CanRead;
        public override bool CanSeek => false;
        public override bool CanWrite => _inner.CanWrite;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count)
        {
            try
            {
                return _inner.Read(buffer, offset, count);
            }
            catch (System.IO.InvalidDataException e)
            {
                throw new InvalidDataException(e.Message, e);
            }
        }

        public override void Write(byte[] buffer, int offset, int count) => _inner.Write(buffer, offset, count);
        public override void Flush() => _inner.Flush();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing) { _inner.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
