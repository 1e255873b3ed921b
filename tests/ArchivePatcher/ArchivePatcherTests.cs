/*
 * Exercises the bound patcher classes from .NET: deflate compression and uncompression, the pipe
 * that copies or inflates into one output, building a delta-friendly file, byte counting, the
 * deflate compatibility window, and the parameter, range and constant types. Compressed bytes are
 * checked by reading them back against the same repetitive sample text, either through .NET's
 * DeflateStream and ZLibStream or through the bound uncompressor. Compress, Deflate and Inflate
 * are the shared helpers. Deflate runs Compress with a configured DeflateCompressor, and Inflate
 * drains any decompressing stream into a byte array.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Runtime;
using Com.Google.Archivepatcher.Shared;
using Xunit;

namespace Tests.ArchivePatcher
{
    public class ArchivePatcherTests
    {
        /// <summary>
        /// 300 copies of one sentence whose number cycles through 0 to 16, so the text is long and
        /// highly repetitive; that makes level and strategy differences show in the compressed
        /// size.
        /// </summary>
        static readonly byte[] Text = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Range(0, 300).Select(i => $"line {i % 17} of a text that repeats itself; ")));

        /// <summary>
        /// Runs any compressor from an in-memory copy of data into a fresh buffer and returns all
        /// the bytes it wrote.
        /// </summary>
        static byte[] Compress(ICompressor compressor, byte[] data)
        {
            var output = new MemoryStream();
            compressor.Compress(new MemoryStream(data), output);
            return output.ToArray();
        }

        /// <summary>
        /// The defaults give raw level 6 deflate without a zlib header, the form that
        /// JreDeflateParameters.Of(6, 0, true) describes further down.
        /// </summary>
        static byte[] Deflate(byte[] data, int level = 6, bool nowrap = true)
            => Compress(new DeflateCompressor { CompressionLevel = level, Nowrap = nowrap }, data);

        static byte[] Inflate(Stream inflating)
        {
            var output = new MemoryStream();
            inflating.CopyTo(output);
            return output.ToArray();
        }

        /// <summary>
        /// Exposes the protected CreateOrResetDeflater so a test can check by reference whether the
        /// compressor hands back the same Deflater.
        /// </summary>
        class DeflaterProbe : DeflateCompressor
        {
            public Java.Util.Zip.Deflater Deflater() => CreateOrResetDeflater();
        }

        [Fact]
        public void DeflateCompressorHonoursItsSettings()
        {
            // Buffers of 7 and 5 bytes force many read and write rounds; the raw output must still
            // inflate back to Text through DeflateStream.
            var raw = Compress(new DeflateCompressor { CompressionLevel = 9, Nowrap = true, InputBufferSize = 7, OutputBufferSize = 5 }, Text);
            Assert.Equal(Text, Inflate(new DeflateStream(new MemoryStream(raw), CompressionMode.Decompress)));
            var wrapped = Compress(new DeflateCompressor { CompressionLevel = 9, Nowrap = false }, Text);
            // 0x78 is the usual first zlib header byte for deflate, so Nowrap = false adds the
            // header that ZLibStream then expects.
            Assert.Equal(0x78, wrapped[0]);
            Assert.Equal(Text, Inflate(new ZLibStream(new MemoryStream(wrapped), CompressionMode.Decompress)));

            // On this text, level 1 gives longer output than level 9, and strategy 2 (Huffman-only
            // coding in Java's Deflater) gives longer output than level 9 with the default
            // strategy.
            Assert.True(Deflate(Text, level: 1).Length > raw.Length);
            Assert.True(Compress(new DeflateCompressor { CompressionLevel = 9, Strategy = 2 }, Text).Length > raw.Length);
        }

        [Fact]
        public void CachingKeepsOneDeflaterUntilReleasedOrResettled()
        {
            var probe = new DeflaterProbe();
            // Without caching, each call builds a new Deflater. With Caching on, the same one
            // comes back until Release drops it or a setting such as CompressionLevel changes.
            Assert.NotSame(probe.Deflater(), probe.Deflater());
            probe.Caching = true;
            var cached = probe.Deflater();
            Assert.Same(cached, probe.Deflater());
            probe.Release();
            var next = probe.Deflater();
            Assert.NotSame(cached, next);
            probe.CompressionLevel = 1;
            Assert.NotSame(next, probe.Deflater());
        }

        [Fact]
        public void OutOfRangeCompressorSettingsAreRefused()
        {
            var compressor = new DeflateCompressor();
            // Level 10 and strategy 3 are one past the highest values used elsewhere here (9 and
            // 2), and the setters themselves throw, before any compression runs.
            Assert.Throws<ArgumentException>(() => compressor.CompressionLevel = 10);
            Assert.Throws<ArgumentException>(() => compressor.Strategy = 3);
        }

        [Fact]
        public void DeflateUncompressorRestoresNowrapAndWrappedData()
        {
            // Both raw and zlib-wrapped input, read 3 bytes at a time and written 11 at a time
            // with caching on, must come back byte for byte.
            foreach (var nowrap in new[] { true, false })
            {
                var output = new MemoryStream();
                new DeflateUncompressor { Nowrap = nowrap, Caching = true, InputBufferSize = 3, OutputBufferSize = 11 }
                    .Uncompress(new MemoryStream(Deflate(Text, nowrap: nowrap)), output);
                Assert.Equal(Text, output.ToArray());
            }
        }

        [Fact]
        public void CorruptDeflateDataIsReported()
        {
            // Five bytes that form no valid deflate data give InvalidDataException, while the
            // truncated streams below give EndOfStreamException instead.
            var corrupt = new byte[] { 0xff, 0xff, 0x00, 0x12, 0x34 };
            Assert.Throws<InvalidDataException>(() => new DeflateUncompressor().Uncompress(new MemoryStream(corrupt), new MemoryStream()));

            // Data cut short, or zlib data without its Adler-32 trailer, is no whole stream.
            var wrapped = Deflate(Text, nowrap: false);
            // Cutting 10 bytes from the wrapped stream reaches into the compressed blocks, while
            // cutting 4 removes exactly the trailer; each case must be noticed.
            foreach (var (data, nowrap) in new[] { (Deflate(Text)[..^1], true), (wrapped[..^10], false), (wrapped[..^4], false) })
                Assert.Throws<EndOfStreamException>(() => new DeflateUncompressor { Nowrap = nowrap }.Uncompress(new MemoryStream(data), new MemoryStream()));
            // The pipe in UncompressWrapped mode must also fail on the missing trailer rather than
            // return a count.
            var pipe = new PartiallyUncompressingPipe(new MemoryStream(), 16);
            Assert.Throws<EndOfStreamException>(() => pipe.Pipe(new MemoryStream(wrapped[..^4]), PartiallyUncompressingPipe.Mode.UncompressWrapped));
        }

        [Fact]
        public void PipeCopiesOrUncompressesAndCountsItsBytes()
        {
            var output = new MemoryStream();
            var pipe = new PartiallyUncompressingPipe(output, 16);
            // Pipe returns the bytes it wrote for that call: 4 for the copied header and
            // Text.Length for each inflated stream. NumBytesWritten sums these over the pipe's
            // life, giving 4 + 2 × Text.Length.
            Assert.Equal(4, pipe.Pipe(new MemoryStream(Encoding.ASCII.GetBytes("HEAD")), PartiallyUncompressingPipe.Mode.Copy));
            Assert.Equal(Text.Length, pipe.Pipe(new MemoryStream(Deflate(Text)), PartiallyUncompressingPipe.Mode.UncompressNowrap));
            Assert.Equal(Text.Length, pipe.Pipe(new MemoryStream(Deflate(Text, nowrap: false)), PartiallyUncompressingPipe.Mode.UncompressWrapped));
            Assert.Equal(4 + 2 * Text.Length, pipe.NumBytesWritten);
            Assert.Equal(Encoding.ASCII.GetBytes("HEAD").Concat(Text).Concat(Text), output.ToArray());
            // Closing the pipe closes its output stream too, which leaves the MemoryStream
            // unwritable.
            pipe.Close();
            Assert.False(output.CanWrite);

            // Mode keeps Java enum behaviour: Values comes in declaration order, ToString and
            // ValueOf use the Java constant names, and an unknown name is refused with
            // ArgumentException.
            Assert.Equal(new[] { "COPY", "UNCOMPRESS_NOWRAP", "UNCOMPRESS_WRAPPED" }, PartiallyUncompressingPipe.Mode.Values().Select(m => m.ToString()));
            Assert.Equal(PartiallyUncompressingPipe.Mode.UncompressWrapped, PartiallyUncompressingPipe.Mode.ValueOf("UNCOMPRESS_WRAPPED"));
            Assert.Throws<ArgumentException>(() => PartiallyUncompressingPipe.Mode.ValueOf("UNZIP"));
        }

        [Fact]
        public void DeltaFriendlyFileUncompressesTheListedRangesInPlace()
        {
            var first = Deflate(Text);
            var second = Deflate(Encoding.ASCII.GetBytes("second entry, second entry, second entry"));
            var path = Path.GetTempFileName();
            // The file is HEAD, raw stream one, MID, raw stream two, TAIL. Each range gives the
            // offset and compressed length of one stream, so the second starts at 4 + first.Length
            // + 3, just past MID.
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes("HEAD").Concat(first).Concat(Encoding.ASCII.GetBytes("MID")).Concat(second).Concat(Encoding.ASCII.GetBytes("TAIL")).ToArray());
            var parameters = JreDeflateParameters.Of(6, 0, true);
            var ranges = new ArrayList { new TypedRange(4, first.Length, parameters), new TypedRange(4 + first.Length + 3, second.Length, parameters) };

            var output = new MemoryStream();
            // The output has each listed range inflated in place and everything else copied; the
            // returned inverse ranges give where each inflated stream now sits.
            var inverse = DeltaFriendlyFile.GenerateDeltaFriendlyFile(ranges, new Java.IO.File(path), output);

            var expected = "HEAD" + Encoding.ASCII.GetString(Text) + "MID" + "second entry, second entry, second entry" + "TAIL";
            Assert.Equal(expected, Encoding.ASCII.GetString(output.ToArray()));
            // The first inflated range starts at 4 and is Text.Length long. The second starts
            // after it and MID, at 4 + Text.Length + 3, and is 40 bytes, the length of the second
            // entry's text. Each keeps the parameters of the range it came from.
            Assert.Equal(new[] { (4L, (long)Text.Length), (4L + Text.Length + 3, 40L) },
                inverse.Cast<TypedRange>().Select(r => (r.Offset, r.Length)));
            Assert.All(inverse.Cast<TypedRange>(), r => Assert.Equal(parameters, r.Metadata));

            var again = new MemoryStream();
            // With these two extra arguments the call returns null instead of the inverse ranges,
            // but writes the same bytes.
            Assert.Null(DeltaFriendlyFile.GenerateDeltaFriendlyFile(ranges, new Java.IO.File(path), again, false, 1));
            Assert.Equal(output.ToArray(), again.ToArray());

            // A range shorter than its deflate stream.
            var cut = new ArrayList { new TypedRange(4, first.Length - 1, parameters) };
            // A compressed length one byte short leaves the stream unfinished, which is reported
            // as EndOfStreamException.
            Assert.Throws<EndOfStreamException>(() => DeltaFriendlyFile.GenerateDeltaFriendlyFile(cut, new Java.IO.File(path), new MemoryStream()));
            File.Delete(path);
        }

        [Fact]
        public void CountingOutputStreamCountsWhatPassesThrough()
        {
            var target = new MemoryStream();
            // Writes pass through to the target and are counted: 10 + 5 = 15 bytes on both sides.
            var counting = new CountingOutputStream(target);
            counting.Write(new byte[10]);
            counting.Write(new byte[5]);
            Assert.Equal(15, counting.NumBytesWritten);
            Assert.Equal(15, target.Length);
        }

        [Fact]
        public void CompatibilityWindowComparesThisMachineWithItsBaseline()
        {
            // SystemValues holds, for each parameter set, a hash of the window's corpus deflated
            // on this machine; BaselineValues holds the expected hashes.
            var window = new DefaultDeflateCompatibilityWindow();
            var system = window.SystemValues;
            var baseline = window.BaselineValues;
            // 54 is 9 levels × 3 strategies × 2 wrap settings, and the baseline must cover exactly
            // the parameter sets that Values lists.
            Assert.Equal(54, system.Count);
            Assert.Equal(JreDeflateParameters.Values().OrderBy(p => p.ToString()), baseline.Keys.OrderBy(p => p.ToString()));

            var parameters = JreDeflateParameters.Level6Strategy1Wrap;
            // One entry is recomputed by hand: the corpus is deflated at level 6, strategy 1,
            // wrapped, and its SHA-256 in lowercase hex must equal the system value.
            var deflated = Compress(new DeflateCompressor { CompressionLevel = 6, Strategy = 1, Nowrap = false }, window.GetCorpus());
            Assert.Equal(Convert.ToHexStringLower(SHA256.HashData(deflated)), system[parameters]);

            // IncompatibleValues must hold exactly the parameter sets whose system hash differs
            // from the baseline, and IsCompatible is true only when there are none.
            var differing = system.Where(e => baseline[e.Key] != e.Value).Select(e => e.Key.ToString()).OrderBy(k => k);
            Assert.Equal(differing, window.IncompatibleValues.Keys.Select(k => k.ToString()).OrderBy(k => k));
            Assert.Equal(!differing.Any(), window.IsCompatible);
        }

        [Fact]
        public void JreDeflateParametersNameEveryLevelStrategyAndWrap()
        {
            var parameters = JreDeflateParameters.Level6Strategy1Wrap;
            // WRAP in the name means Nowrap is false. Of, ValueOf with the constant name, and
            // ParseString of the level=,strategy=,nowrap= form all give an equal value, and
            // ToString round-trips through ParseString.
            Assert.Equal((6, 1, false), (parameters.Level, parameters.Strategy, parameters.Nowrap));
            Assert.Equal(parameters, JreDeflateParameters.Of(6, 1, false));
            Assert.Equal(parameters, JreDeflateParameters.ValueOf("LEVEL6_STRATEGY1_WRAP"));
            Assert.Equal(parameters, JreDeflateParameters.ParseString("level=6,strategy=1,nowrap=false"));
            Assert.Equal(JreDeflateParameters.Level9Strategy2Nowrap, JreDeflateParameters.ParseString(JreDeflateParameters.Level9Strategy2Nowrap.ToString()));
            // 54 distinct values: one per combination of level, strategy and wrap.
            Assert.Equal(54, JreDeflateParameters.Values().Distinct().Count());
        }

        [Fact]
        public void OutOfRangeDeflateParametersAreRefused()
        {
            // Of refuses level 0 and strategy 3, ParseString refuses a string that names only the
            // level, and ValueOf refuses level 10.
            Assert.Throws<ArgumentException>(() => JreDeflateParameters.Of(0, 0, true));
            Assert.Throws<ArgumentException>(() => JreDeflateParameters.Of(1, 3, false));
            Assert.Throws<ArgumentException>(() => JreDeflateParameters.ParseString("level=6"));
            Assert.Throws<ArgumentException>(() => JreDeflateParameters.ValueOf("LEVEL10_STRATEGY0_WRAP"));
        }

        [Fact]
        public void TypedRangeKeepsItsRangeAndOrdersByOffset()
        {
            var metadata = JreDeflateParameters.Level1Strategy0Nowrap;
            var range = new TypedRange(10, 5, metadata);
            Assert.Equal((10L, 5L, (Java.Lang.Object)metadata), (range.Offset, range.Length, range.Metadata));
            // CompareTo looks at Offset only. Offset 10 against 20 is negative. Against 3 it is
            // positive, even though that range is far longer. Against another range at 10 it is
            // zero, despite a different length.
            Assert.True(range.CompareTo(new TypedRange(20, 1, null)) < 0);
            Assert.True(range.CompareTo(new TypedRange(3, 100, null)) > 0);
            Assert.Equal(0, range.CompareTo(new TypedRange(10, 1, null)));

            // Through the Java.Lang.Object overload, null compares as greater (1), the range
            // itself compares as equal, and an object that is not a TypedRange throws
            // InvalidCastException.
            Assert.Equal(1, range.CompareTo((Java.Lang.Object)null));
            Assert.Equal(0, range.CompareTo((Java.Lang.Object)range));
            Assert.Throws<InvalidCastException>(() => range.CompareTo((Java.Lang.Object)metadata));
            // Sorting through the general comparable interface orders by offset too.
            var ranges = new[] { new TypedRange(30, 1, null), range, new TypedRange(10, 2, null), new TypedRange(20, 1, null) };
            // The two ranges at offset 10 may land in either order; only offsets are read, so 10,
            // 10, 20, 30 holds either way.
            Array.Sort(ranges, (a, b) => ((Java.Lang.IComparable)a).CompareTo(b));
            Assert.Equal(new[] { 10L, 10L, 20L, 30L }, ranges.Select(r => r.Offset));
            Assert.Equal(0, ((Java.Lang.IComparable)range).CompareTo(new TypedRange(10, 1, null)));
        }

        [Fact]
        public void PatchConstantsMapPatchValues()
        {
            // The identifier string is pinned as it stands. Each enum here has one value;
            // FromPatchValue must invert PatchValue, and ValueOf must take the Java constant name.
            Assert.Equal("GFbFv1_0", PatchConstants.Identifier);
            var window = PatchConstants.CompatibilityWindowId.DefaultDeflate;
            Assert.Equal(window, PatchConstants.CompatibilityWindowId.FromPatchValue(window.PatchValue));
            Assert.Equal(new[] { window }, PatchConstants.CompatibilityWindowId.Values());
            Assert.Equal(window, PatchConstants.CompatibilityWindowId.ValueOf("DEFAULT_DEFLATE"));
            var format = PatchConstants.DeltaFormat.Bsdiff;
            Assert.Equal(format, PatchConstants.DeltaFormat.FromPatchValue(format.PatchValue));
            Assert.Equal(new[] { format }, PatchConstants.DeltaFormat.Values());
            Assert.Equal(format, PatchConstants.DeltaFormat.ValueOf("BSDIFF"));

            // Patch values that map to no constant (7 and -1 here) throw ArgumentException.
            Assert.Throws<ArgumentException>(() => PatchConstants.CompatibilityWindowId.FromPatchValue(7));
            Assert.Throws<ArgumentException>(() => PatchConstants.DeltaFormat.FromPatchValue(-1));
        }

        [Fact]
        public void CompressorsWorkThroughTheirInterfaces()
        {
            ICompressor compressor = new DeflateCompressor { Nowrap = false };
            IUncompressor uncompressor = new DeflateUncompressor { Nowrap = false };
            var output = new MemoryStream();
            // Both sides are zlib-wrapped, so the round trip through the interfaces alone must
            // give Text back.
            uncompressor.Uncompress(new MemoryStream(Compress(compressor, Text)), output);
            Assert.Equal(Text, output.ToArray());

            // The same Java compressor, once its managed peer is gone, is reached through the interface's invoker.
            var handle = JNIEnv.NewGlobalRef(compressor.Handle);
            compressor.Dispose();
            var invoker = Java.Lang.Object.GetObject<ICompressor>(handle, JniHandleOwnership.TransferGlobalRef);
            // GetObject builds an interface invoker rather than reviving a DeflateCompressor. Its
            // Compress must still produce zlib data, because the Java object kept Nowrap = false.
            Assert.IsNotType<DeflateCompressor>(invoker);
            Assert.Equal(Text, Inflate(new ZLibStream(new MemoryStream(Compress(invoker, Text)), CompressionMode.Decompress)));
        }
    }
}
