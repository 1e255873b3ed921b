// Stand-in for the Java archive-patcher library: the Java side of com.google.archivepatcher.shared's TypedRange,
// DeltaFriendlyFile and PatchConstants.
using System;
using System.Collections;
using System.IO;

namespace com.google.archivepatcher.shared
{
    // A range of bytes (offset, length) with a piece of metadata; ranges order by offset.
    public class TypedRange
    {
        readonly long offset;
        readonly long length;
        readonly object metadata;

        public TypedRange(long offset, long length, object metadata)
        {
            this.offset = offset;
            this.length = length;
            this.metadata = metadata;
        }

        public long getOffset() => offset;

        public long getLength() => length;

        public object getMetadata() => metadata;

        /// <summary>
        /// Only compareTo is given here, so two ranges with the same offset, length and metadata
        /// are still unequal under Equals. The library's TypedRange compares all three in equals
        /// and hashCode.
        /// </summary>
        public int compareTo(TypedRange other) => offset.CompareTo(other.offset);
    }

    // Makes a copy of a file in which each listed range of deflated data stands uncompressed, so that a delta
    // between two such copies sees the data itself.
    public class DeltaFriendlyFile
    {
        public const int DEFAULT_COPY_BUFFER_SIZE = 32768;

        public static IList generateDeltaFriendlyFile(IList rangesToUncompress, FileInfo file, Stream deltaFriendlyOut)
            => generateDeltaFriendlyFile(rangesToUncompress, file, deltaFriendlyOut, true, DEFAULT_COPY_BUFFER_SIZE);

        // Returns, when asked for the inverse, where each uncompressed range landed in the output, with its metadata.
        public static IList generateDeltaFriendlyFile(IList rangesToUncompress, FileInfo file, Stream deltaFriendlyOut, bool generateInverse, int copyBufferSize)
        {
            var inverse = generateInverse ? new ArrayList() : null;
            var pipe = new PartiallyUncompressingPipe(deltaFriendlyOut, copyBufferSize);
            using (var input = file.OpenRead())
            {
                foreach (TypedRange range in rangesToUncompress)
                {
                    pipe.pipe(Slice(input, range.getOffset() - input.Position), PartiallyUncompressingPipe.Mode.COPY);
                    var start = pipe.getNumBytesWritten();
                    var length = pipe.pipe(Slice(input, range.getLength()), PartiallyUncompressingPipe.Mode.UNCOMPRESS_NOWRAP);
                    inverse?.Add(new TypedRange(start, length, range.getMetadata()));
                }
                pipe.pipe(input, PartiallyUncompressingPipe.Mode.COPY);
            }
            return inverse;
        }

        static Stream Slice(Stream input, long length)
        {
            var bytes = new byte[length];
            input.ReadExactly(bytes);
            return new MemoryStream(bytes);
        }
    }

    public class PatchConstants
    {
        public sealed class CompatibilityWindowId : java.lang.Enum
        {
            public static readonly CompatibilityWindowId DEFAULT_DEFLATE = new CompatibilityWindowId("DEFAULT_DEFLATE", 0);

            public sbyte patchValue;

            CompatibilityWindowId(string name, sbyte patchValue) : base(name) => this.patchValue = patchValue;

            public static CompatibilityWindowId[] values() => new[] { DEFAULT_DEFLATE };

            public static CompatibilityWindowId valueOf(string name) => valueOf(values(), name);

            /// <summary>
            /// For an unknown patch value, this fromPatchValue and the one in DeltaFormat throw an
            /// ArgumentException here, whereas the library's versions return null.
            /// </summary>
            public static CompatibilityWindowId fromPatchValue(sbyte patchValue)
                => Array.Find(values(), v => v.patchValue == patchValue) ?? throw new ArgumentException("Unknown patch value " + patchValue);
        }

        public sealed class DeltaFormat : java.lang.Enum
        {
            public static readonly DeltaFormat BSDIFF = new DeltaFormat("BSDIFF", 0);

            public sbyte patchValue;

            DeltaFormat(string name, sbyte patchValue) : base(name) => this.patchValue = patchValue;

            public static DeltaFormat[] values() => new[] { BSDIFF };

            public static DeltaFormat valueOf(string name) => valueOf(values(), name);

            public static DeltaFormat fromPatchValue(sbyte patchValue)
                => Array.Find(values(), v => v.patchValue == patchValue) ?? throw new ArgumentException("Unknown patch value " + patchValue);
        }
    }
}
