// Calls the archive-patcher bindings as a .NET app does and prints what came back.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using Com.Google.Archivepatcher.Shared;

// The input is one sentence repeated 40 times, so deflate has plenty of repetition to shrink.
var text = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("An archive patch carries the delta between two archives. ", 40)));

// Compresses the shared text with the level, strategy and nowrap of the given parameter set, and
// returns the compressed bytes.
byte[] Deflate(JreDeflateParameters parameters)
{
    var output = new MemoryStream();
    new DeflateCompressor { CompressionLevel = parameters.Level, Strategy = parameters.Strategy, Nowrap = parameters.Nowrap }
        .Compress(new MemoryStream(text), output);
    return output.ToArray();
}

// Each parameter set makes a round trip. The uncompressor is given the same Nowrap flag as the
// compressor, and the line printed compares the inflated bytes with the original.
foreach (var parameters in new[] { JreDeflateParameters.Level9Strategy0Nowrap, JreDeflateParameters.Level1Strategy2Wrap })
{
    var deflated = Deflate(parameters);
    var inflated = new MemoryStream();
    new DeflateUncompressor { Nowrap = parameters.Nowrap }.Uncompress(new MemoryStream(deflated), inflated);
    Console.WriteLine($"{parameters}: {text.Length} bytes -> {deflated.Length} deflated -> {inflated.Length} inflated, same: {inflated.ToArray().SequenceEqual(text)}");
}

var piped = new MemoryStream();
var pipe = new PartiallyUncompressingPipe(piped, DeltaFriendlyFile.DefaultCopyBufferSize);
// The pipe first copies the six bytes of "HEADER" as they are, then inflates a raw (nowrap)
// deflate stream into the same output.
var copied = pipe.Pipe(new MemoryStream(Encoding.ASCII.GetBytes("HEADER")), PartiallyUncompressingPipe.Mode.Copy);
var uncompressed = pipe.Pipe(new MemoryStream(Deflate(JreDeflateParameters.Level6Strategy0Nowrap)), PartiallyUncompressingPipe.Mode.UncompressNowrap);
Console.WriteLine($"pipe: copied {copied}, uncompressed {uncompressed}, total {pipe.NumBytesWritten}");

var entry = Deflate(JreDeflateParameters.Level6Strategy0Nowrap);
var file = Path.GetTempFileName();
// "LOCAL HEADER" is 12 bytes, which is why the range below starts at offset 12 and spans exactly
// the deflated entry.
File.WriteAllBytes(file, Encoding.ASCII.GetBytes("LOCAL HEADER").Concat(entry).Concat(Encoding.ASCII.GetBytes("CENTRAL DIRECTORY")).ToArray());
var ranges = new ArrayList { new TypedRange(12, entry.Length, JreDeflateParameters.Level6Strategy0Nowrap) };
var friendly = new MemoryStream();
foreach (TypedRange range in DeltaFriendlyFile.GenerateDeltaFriendlyFile(ranges, new Java.IO.File(file), friendly))
    Console.WriteLine($"delta-friendly: file of {new FileInfo(file).Length} bytes -> {friendly.Length}; range at {range.Offset}, length {range.Length}, {range.Metadata}");
// The temp file is removed once the delta-friendly output has been printed.
File.Delete(file);

var window = new DefaultDeflateCompatibilityWindow();
Console.WriteLine($"compatible: {window.IsCompatible} ({window.IncompatibleValues.Count} of {window.SystemValues.Count} parameter sets differ from the baseline)");
// Parses the comma-separated key=value form and prints the parameter set it yields.
Console.WriteLine($"parsed: {JreDeflateParameters.ParseString("level=6,strategy=1,nowrap=true")}");
