// Stand-in for the Java platform classes that the Java side of the bindings uses, as they live in the stand-in
// JVM (Android.Runtime.Jvm): written in C# under their Java names. Deflating and inflating are handed to
// System.IO.Compression: raw deflate for nowrap, zlib-wrapped otherwise.
using System;
using System.IO;
using System.IO.Compression;

namespace java.lang
{
    // The base of Java enums: a named constant.
    public abstract class Enum
    {
        readonly string constantName;

        protected Enum(string name) => constantName = name;

        public override string ToString() => constantName;

        protected static T valueOf<T>(T[] values, string name) where T : Enum
            => Array.Find(values, v => v.constantName == name) ?? throw new ArgumentException($"No enum constant {typeof(T).FullName}.{name}");
    }
}

namespace java.util.zip
{
    public class Deflater
    {
        int level, strategy;
        readonly bool nowrap;
        bool ended;

        public Deflater(int level, bool nowrap)
        {
            this.level = level;
            this.nowrap = nowrap;
        }

        public void setStrategy(int strategy) => this.strategy = strategy;

        // Each deflate() starts a fresh stream, so there is no state left to reset.
        public void reset() {}

        public void end() => ended = true;

        // A stream that deflates what is written to it into output, as a DeflaterOutputStream over this deflater.
        public Stream deflate(Stream output)
        {
            if (ended)
                throw new InvalidOperationException("Deflater has been closed");
            var options = new ZLibCompressionOptions { CompressionLevel = level, CompressionStrategy = (ZLibCompressionStrategy)strategy };
            return nowrap ? new DeflateStream(output, options, true) : new ZLibStream(output, options, true);
        }
    }

    public class Inflater
    {
        readonly bool nowrap;
        bool ended;

        public Inflater(bool nowrap) => this.nowrap = nowrap;

        // Each inflate() starts a fresh stream, so there is no state left to reset.
        public void reset() {}

        public void end() => ended = true;

        // Inflates what input holds into output, as an InflaterInputStream over this inflater read to its end.
        public void inflate(Stream input, Stream output, int bufferSize)
        {
            if (ended)
                throw new InvalidOperationException("Inflater has been closed");
            input = new EndOfInput(input);
            using Stream inflating = nowrap ? new DeflateStream(input, CompressionMode.Decompress, true) : new ZLibStream(input, CompressionMode.Decompress, true);
            var buffer = new byte[bufferSize];
            for (int read; (read = inflating.Read(buffer, 0, buffer.Length)) > 0;)
                output.Write(buffer, 0, read);
        }

        // The compressed input as the inflater reads it: the inflater asks for more only before the end of its stream,
        // so input that runs out then was cut short.
        sealed class EndOfInput : Stream
        {
            readonly Stream input;

            public EndOfInput(Stream input) => this.input = input;

            public override int Read(byte[] buffer, int offset, int count)
            {
                var read = input.Read(buffer, offset, count);
                return read > 0 || count == 0 ? read : throw new EndOfStreamException("Unexpected end of ZLIB input stream");
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() {}
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }
    }
}
