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

        // A stream that inflates what it reads from input, as an InflaterInputStream over this inflater.
        public Stream inflate(Stream input)
        {
            if (ended)
                throw new InvalidOperationException("Inflater has been closed");
            return nowrap ? new DeflateStream(input, CompressionMode.Decompress, true) : new ZLibStream(input, CompressionMode.Decompress, true);
        }
    }
}
