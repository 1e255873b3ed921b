// Stand-in for the Java archive-patcher library: the Java side of com.google.archivepatcher.shared's compressors,
// CountingOutputStream and PartiallyUncompressingPipe, over the stand-in JVM's java.util.zip (System.IO.Compression).
using System;
using System.IO;
using java.util.zip;

namespace com.google.archivepatcher.shared
{
    public interface Compressor
    {
        void compress(Stream uncompressedIn, Stream compressedOut);
    }

    public interface Uncompressor
    {
        void uncompress(Stream compressedIn, Stream uncompressedOut);
    }

    public class DeflateCompressor : Compressor
    {
        int compressionLevel = 9;
        int strategy;
        bool nowrap = true;
        bool caching;
        int inputBufferSize = 32768;
        int outputBufferSize = 32768;
        Deflater deflater;

        public bool isCaching() => caching;
        public void setCaching(bool caching) => this.caching = caching;
        public bool isNowrap() => nowrap;
        public int getCompressionLevel() => compressionLevel;
        public int getStrategy() => strategy;
        public int getInputBufferSize() => inputBufferSize;
        public void setInputBufferSize(int size) => inputBufferSize = size;
        public int getOutputBufferSize() => outputBufferSize;
        public void setOutputBufferSize(int size) => outputBufferSize = size;

        // A change of setting drops the cached deflater, which was made with the old one.
        public void setNowrap(bool nowrap)
        {
            if (nowrap != this.nowrap)
                release();
            this.nowrap = nowrap;
        }

        public void setCompressionLevel(int level)
        {
            if (level < 0 || level > 9)
                throw new ArgumentException("compressionLevel must be in the range [0,9]: " + level);
            if (level != compressionLevel)
                release();
            compressionLevel = level;
        }

        public void setStrategy(int strategy)
        {
            if (strategy < 0 || strategy > 2)
                throw new ArgumentException("strategy must be 0, 1 or 2: " + strategy);
            if (strategy != this.strategy)
                release();
            this.strategy = strategy;
        }

        public void compress(Stream uncompressedIn, Stream compressedOut)
        {
            var current = createOrResetDeflater();
            var buffered = new BufferedStream(compressedOut, outputBufferSize);
            using (var deflating = current.deflate(buffered))
                uncompressedIn.CopyTo(deflating, inputBufferSize);
            buffered.Flush();
            if (!caching)
                current.end();
        }

        public Deflater createOrResetDeflater()
        {
            var result = deflater;
            if (result == null)
            {
                result = new Deflater(compressionLevel, nowrap);
                result.setStrategy(strategy);
            }
            else
                result.reset();
            deflater = caching ? result : null;
            return result;
        }

        public void release()
        {
            deflater?.end();
            deflater = null;
        }
    }

    public class DeflateUncompressor : Uncompressor
    {
        bool nowrap = true;
        bool caching;
        int inputBufferSize = 32768;
        int outputBufferSize = 32768;
        Inflater inflater;

        public bool isCaching() => caching;
        public void setCaching(bool caching) => this.caching = caching;
        public int getInputBufferSize() => inputBufferSize;
        public void setInputBufferSize(int size) => inputBufferSize = size;
        public int getOutputBufferSize() => outputBufferSize;
        public void setOutputBufferSize(int size) => outputBufferSize = size;
        public bool isNowrap() => nowrap;

        public void setNowrap(bool nowrap)
        {
            if (nowrap != this.nowrap)
                release();
            this.nowrap = nowrap;
        }

        public void uncompress(Stream compressedIn, Stream uncompressedOut)
        {
            var current = createOrResetInflater();
            current.inflate(new BufferedStream(compressedIn, inputBufferSize), uncompressedOut, outputBufferSize);
            uncompressedOut.Flush();
            if (!caching)
                current.end();
        }

        public Inflater createOrResetInflater()
        {
            var result = inflater;
            if (result == null)
                result = new Inflater(nowrap);
            else
                result.reset();
            inflater = caching ? result : null;
            return result;
        }

        public void release()
        {
            inflater?.end();
            inflater = null;
        }
    }

    // Counts the bytes written through it to the wrapped stream (a java.io.FilterOutputStream).
    public class CountingOutputStream : Stream
    {
        readonly Stream output;
        long numBytesWritten;

        public CountingOutputStream(Stream output) => this.output = output;

        public long getNumBytesWritten() => numBytesWritten;

        public override void Write(byte[] buffer, int offset, int count)
        {
            output.Write(buffer, offset, count);
            numBytesWritten += count;
        }

        public override void Flush() => output.Flush();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                output.Dispose();
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }

    // Writes what it reads to one output, copying it as it is or uncompressing it on the way.
    public class PartiallyUncompressingPipe
    {
        readonly CountingOutputStream output;
        readonly int copyBufferSize;

        public PartiallyUncompressingPipe(Stream output, int copyBufferSize)
        {
            this.output = new CountingOutputStream(output);
            this.copyBufferSize = copyBufferSize;
        }

        public long pipe(Stream input, Mode mode)
        {
            var before = output.getNumBytesWritten();
            if (mode == Mode.COPY)
                input.CopyTo(output, copyBufferSize);
            else
            {
                // Each uncompressing call here makes, uses and ends a new Inflater. The library's
                // pipe instead keeps one caching DeflateUncompressor for all calls and only
                // switches its nowrap setting per mode.
                var inflater = new Inflater(mode == Mode.UNCOMPRESS_NOWRAP);
                inflater.inflate(input, output, copyBufferSize);
                inflater.end();
            }
            output.Flush();
            return output.getNumBytesWritten() - before;
        }

        public long getNumBytesWritten() => output.getNumBytesWritten();

        public void close() => output.Close();

        public sealed class Mode : java.lang.Enum
        {
            public static readonly Mode COPY = new Mode("COPY");
            public static readonly Mode UNCOMPRESS_NOWRAP = new Mode("UNCOMPRESS_NOWRAP");
            public static readonly Mode UNCOMPRESS_WRAPPED = new Mode("UNCOMPRESS_WRAPPED");

            Mode(string name) : base(name) {}

            public static Mode[] values() => new[] { COPY, UNCOMPRESS_NOWRAP, UNCOMPRESS_WRAPPED };

            public static Mode valueOf(string name) => valueOf(values(), name);
        }
    }
}
