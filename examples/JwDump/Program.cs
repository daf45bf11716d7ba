/*
 * Picks a reader by the path's extension, reads the file, then prints a header through Head and
 * the contents through Dump. For the DOS kinds (.jwc, .jwk), each item goes through AsJww first,
 * and Dump gets an empty block list and no images. For .jws, Dump gets the blocks but no images.
 * Each reader is disposed when its case ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JwFile;

// Prints a drawing file's kind, version, memo, paper, item counts, block definitions, embedded
// images and one line per item. Usage: JwDump <file.jww|.jws|.jwc|.jwk>
Console.OutputEncoding = Encoding.UTF8;
// Exactly one argument is needed; any other count prints the usage and exits with 2 before any
// file is touched.
if (args.Length != 1)
{
    Console.Error.WriteLine("usage: JwDump <file.jww|.jws|.jwc|.jwk>");
    return 2;
}
string path = args[0];
try
{
    // ToLowerInvariant makes the match ignore case, so "A.JWW" takes the .jww branch; an unlisted
    // extension reaches default.
    switch (Path.GetExtension(path).ToLowerInvariant())
    {
        case ".jww":
            using (var r = new JwwReader())
            {
                r.Read(path);
                Head("JWW drawing", r.Header.Version.ToString(), r.Header.Memo, r.Header.Zumen.ToString());
                Dump(r.DataList, r.DataListList, r.Images);
            }
            break;
        case ".jws":
            using (var r = new JwsReader())
            {
                r.Read(path, null, null);
                Head("JWS figure", r.Header.Version.ToString(), "-", "-");
                Dump(r.DataList, r.DataListList, null);
            }
            break;
        case ".jwc":
            using (var r = new JwcReader())
            {
                r.Read(path, null, null);
                Head("JWC drawing (DOS)", "-", r.Header.Memo, r.Header.Zumen.ToString());
                // AsJww throws on an item kind it does not list, which stops the whole dump
                // through the catch below.
                Dump(r.DataList.Select(AsJww).ToList(), new List<JwwDataList>(), null);
            }
            break;
        case ".jwk":
            using (var r = new JwkReader())
            {
                r.Read(path, null, null);
                Head("JWK figure (DOS)", "-", "-", "-");
                Dump(r.DataList.Select(AsJww).ToList(), new List<JwwDataList>(), null);
            }
            break;
        default:
            throw new NotSupportedException("not a drawing file kind the library reads");
    }
    return 0;
}
catch (Exception e)
{
    // Any failure (a read error, an unknown item or an unsupported extension) is reported on
    // standard error with the path and gives exit code 1.
    Console.Error.WriteLine("JwDump: " + path + ": " + e.Message);
    return 1;
}

// DOS items are shown through their JWW conversion (as the viewer draws them).
static JwwData AsJww(JwcData d) => d switch
{
    JwcSen s => new JwwSen(s),
    JwcEnko e => new JwwEnko(e),
    JwcTen t => new JwwTen(t),
    JwcMoji m => new JwwMoji(m),
    _ => throw new InvalidDataException("unknown item " + d.GetType().Name),
};

static void Head(string kind, string version, string memo, string paper)
{
    Console.WriteLine("kind: " + kind);
    Console.WriteLine("version: " + version);
    // Joining the memo's lines with " / " keeps the memo on one output line; a lone "\n" is left
    // as it is.
    Console.WriteLine("memo: " + memo.Replace("\r\n", " / "));
    Console.WriteLine("paper: " + paper);
}

static string Counts(IEnumerable<JwwData> items)
{
    // Groups by runtime type name in first-seen order, e.g. items JwwSen, JwwEnko, JwwSen give "2
    // JwwSen, 1 JwwEnko".
    var c = items.GroupBy(d => d.GetType().Name).Select(g => g.Count() + " " + g.Key).ToList();
    return c.Count > 0 ? string.Join(", ", c) : "none";
}

static void Dump(List<JwwData> items, List<JwwDataList> blocks, JwwImage[] images)
{
    Console.WriteLine("items: " + Counts(items));
    Console.WriteLine("block definitions: " + blocks.Count);
    foreach (JwwDataList b in blocks)
        Console.WriteLine("  " + b.Number + " \"" + b.Name + "\": " + Counts(b.DataList));
    Console.WriteLine("images: " + (images?.Length ?? 0));
    // images is null for every kind but .jww, so the count shows 0 and the loop runs over an empty
    // array.
    foreach (JwwImage i in images ?? new JwwImage[0])
        Console.WriteLine("  " + i.ImageName + ": " + i.Buffer.Length + " bytes");
    foreach (JwwData d in items)
        Console.WriteLine(d.GetType().Name + " " + d);
}
