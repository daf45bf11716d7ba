/*
 * JwwBuilder writes a version-600 header taken from JwwWriter, then adds list counts and records
 * by hand, tagging each record with an archive-style class marker. Sample holds one or two records
 * of every kind plus a block definition. The tests read it, copy items, write it back in Shift-JIS
 * and Unicode forms and read it again, and also feed in truncated, unknown or cancelled input.
 * Read saves the bytes to a temp file, deletes it even when reading throws, and returns the reader
 * for the caller to dispose.
 */
using System.Text;
using Xunit;

namespace JwFile.Tests;

/// <summary>
/// Reading a .jww built byte by byte, writing and reading back, and the read errors. In the
/// "MBCS switch" collection because the string-form switch is process-wide.
/// </summary>
[Collection("MBCS switch")]
public class JwwReadWriteTests : IDisposable
{
	/// <summary>
	/// A tiny .jww builder (version 600): the header from the library's own writer, then records by
	/// hand with the format's single class/object index counter.
	/// </summary>
	sealed class JwwBuilder
	{
		readonly MemoryStream s = new();
		readonly BinaryWriter w;
		readonly Dictionary<string, int> classes = new();
		int pid = 1;

		public JwwBuilder()
		{
			w = new BinaryWriter(s);
			using var jww = new JwwWriter();
			jww.Header.Version = 600;
			byte[] h = jww.ToArray();
			w.Write(h, 0, h.Length - 4); // without the two empty list counts
		}
		public JwwBuilder Word(int v) { w.Write((ushort)v); return this; }
		public JwwBuilder Dword(int v) { w.Write(v); return this; }
		public JwwBuilder Doubles(params double[] v) { foreach (double d in v) w.Write(d); return this; }
		public JwwBuilder Str(string t, bool unicode) { WriteStr(w, t, unicode); return this; }
		/// <summary>
		/// A new class takes one index and each object another: CDataSen gets 1 (its object 2),
		/// CDataEnko 3 (object 4), and the second CDataEnko is written as 0x8003.
		/// </summary>
		public JwwBuilder Obj(string cls)
		{
			if (classes.TryGetValue(cls, out int i))
				Word(0x8000 | i);
			else
			{
				Word(0xFFFF).Word(600).Word(cls.Length);
				w.Write(Encoding.ASCII.GetBytes(cls));
				classes[cls] = pid++;
			}
			pid++;
			return this;
		}
		/// <summary>The CData base: group, style, colour, width, layer, group layer, flags.</summary>
		public JwwBuilder Base(int style = 1, int color = 1, int width = 0, int layer = 0, int glayer = 0, int flag = 0)
		{
			w.Write(0); w.Write((byte)style);
			return Word(color).Word(width).Word(layer).Word(glayer).Word(flag);
		}
		public JwwBuilder Ten(double x, double y) => Base().Doubles(x, y).Dword(0);
		public JwwBuilder Moji(double x, double y, string text, bool unicode) =>
			Doubles(x, y, x + 10, y).Dword(1).Doubles(3, 3.5, 0.5, 0).Str("ＭＳ ゴシック", unicode).Str(text, unicode);
		public byte[] Bytes() => s.ToArray();
	}

	/// <summary>
	/// xUnit calls Dispose after each test, so every test starts with the flag true.
	/// </summary>
	public void Dispose() => Module1.s_bMBCS = true;

	/// <summary>An archive string: Shift-JIS with a length byte, or the Unicode marker, length and UTF-16.</summary>
	internal static void WriteStr(BinaryWriter w, string t, bool unicode)
	{
		// The length counts UTF-16 characters in the Unicode form and bytes in Shift-JIS, and is
		// cast to one byte, so only short strings fit; "メモ\r\nmemo" gives 10 in Shift-JIS.
		byte[] b = unicode ? Encoding.Unicode.GetBytes(t) : Module1.ShiftJis.GetBytes(t);
		if (unicode)
			w.Write(new byte[] { 0xFF, 0xFE, 0xFF });
		w.Write((byte)(unicode ? t.Length : b.Length));
		w.Write(b);
	}

	/// <summary>
	/// Word(10) is the count of the ten top-level records; the later Word(1) values count the block
	/// definitions and the definition's own items.
	/// </summary>
	static byte[] Sample() => new JwwBuilder().Word(10)
		.Obj("CDataSen").Base(color: 2, layer: 3, glayer: 1, flag: 0x0802).Doubles(0, 0, 100, 50)
		.Obj("CDataEnko").Base().Doubles(10, 20, 5, 0, Math.PI / 2, 0, 1).Dword(0)
		.Obj("CDataEnko").Base().Doubles(0, 0, 8, 0, 2 * Math.PI, 0.5, 0.5).Dword(1)
		.Obj("CDataTen").Base().Doubles(1, 2).Dword(1)
		.Obj("CDataTen").Base(style: 100).Doubles(3, 4).Dword(0).Dword(5).Doubles(0.5, 2)
		.Obj("CDataMoji").Base(width: 0x2043).Moji(0, 0, "日本語", false)
		.Obj("CDataMoji").Base(style: 9, color: 9).Moji(0, -1000, "Printer_Orientation = 0", true)
		.Obj("CDataSolid").Base(color: 10).Doubles(0, 0, 0, 10, 10, 0, 10, 10).Dword(0xFF)
		.Obj("CDataSunpou").Base(flag: 0x2000).Base().Doubles(0, 0, 50, 0).Base().Moji(20, 1, "50", false).Word(0)
			.Base().Doubles(0, 0, 0, -5).Base().Doubles(50, 0, 50, -5).Ten(0, 0).Ten(50, 0).Ten(0, -5).Ten(50, -5)
		.Obj("CDataBlock").Base().Doubles(5, 5, 2, 2, 0).Dword(7)
		.Word(1).Obj("CDataList").Base().Dword(7).Dword(1).Dword(1_000_000_000).Str("b", false)
			.Word(1).Obj("CDataSen").Base().Doubles(0, 0, 1, 1)
		.Bytes();

	internal static JwwReader Read(byte[] data, ProgressHandler progress = null)
	{
		string path = Path.GetTempFileName();
		File.WriteAllBytes(path, data);
		var r = new JwwReader();
		try { r.Read(path, null, progress); }
		finally { File.Delete(path); }
		return r;
	}

	[Fact]
	public void ReadsEveryItemKind()
	{
		using var r = Read(Sample());
		Assert.Equal(600u, r.Header.Version);
		Assert.Equal(new[] { "JwwSen", "JwwEnko", "JwwEnko", "JwwTen", "JwwTen", "JwwMoji", "JwwMoji", "JwwSolid", "JwwSunpou", "JwwBlock" },
			r.DataList.Select(d => d.GetType().Name));
		var sen = (JwwSen)r.DataList[0];
		Assert.Equal((2, 3, 1, 0x0802, 100.0, 50.0), (sen.PenColor, sen.Layer, sen.GLayer, sen.Flag, sen.End_x, sen.End_y));
		var arc = (JwwEnko)r.DataList[1];
		var ell = (JwwEnko)r.DataList[2];
		Assert.Equal((5.0, Math.PI / 2, 0, 1, 0.5), (arc.Hankei, arc.EnkoKaku, arc.ZenEnFlg, ell.ZenEnFlg, ell.HenpeiRitsu));
		var tmp = (JwwTen)r.DataList[3];
		var mark = (JwwTen)r.DataList[4];
		Assert.Equal((1, 0, 5, 0.5, 2.0), (tmp.Kariten, mark.Kariten, mark.Code, mark.KaitenKaku, mark.Bairitu));
		var sj = (JwwMoji)r.DataList[5];
		var uc = (JwwMoji)r.DataList[6];
		Assert.Equal(("日本語", "ＭＳ ゴシック", 0x2043, false), (sj.Text, sj.FontName, sj.PenWidth, sj.HideText));
		Assert.Equal(("Printer_Orientation = 0", "ＭＳ ゴシック", true), (uc.Text, uc.FontName, uc.HideText));
		var sol = (JwwSolid)r.DataList[7];
		// File order: corner 1, corner 4, corner 2, corner 3.
		Assert.Equal((10.0, 10.0, 0xFF), (sol.End_y, sol.DPoint2_x, sol.Color));
		var dim = (JwwSunpou)r.DataList[8];
		Assert.Equal(("50", 50.0, 50.0, -5.0), (dim.Text.Text, dim.Line.End_x, dim.Ten2.Start_x, dim.TenHojo2.Start_y));
		Assert.Equal(7, ((JwwBlock)r.DataList[9]).Number);
		var def = Assert.Single(r.DataListList);
		Assert.Equal((7, "b", new DateTime(2001, 9, 9, 1, 46, 40)), (def.Number, def.Name, def.Time));
		Assert.IsType<JwwSen>(Assert.Single(def.DataList));
		// EnumerateShape is expected to return true when the callback accepts the one line, and
		// false when it accepts nothing.
		Assert.True(def.EnumerateShape(d => d is JwwSen));
		Assert.False(def.EnumerateShape(d => false));
	}

	[Fact]
	public void CopiesAreOwnAndShowAsText()
	{
		using var r = Read(Sample());
		var sen = (JwwSen)r.DataList[0];
		var copy = new JwwSen(sen);
		copy.End_x = 1;
		var moji = new JwwMoji();
		moji.CopyFrom((JwwMoji)r.DataList[5]);
		Assert.Equal((100.0, "日本語"), (sen.End_x, moji.Text));
		// "layer 1-3" is GLayer 1 and Layer 3, and "pen 1/2/0" is style, colour and width;
		// ToString joins AttribStr and DataStr with a space.
		Assert.Equal("layer 1-3 pen 1/2/0 group 0 flag 0x0802 start (0, 0) end (100, 50)", sen.ToString());
		Assert.Equal(("layer 1-3 pen 1/2/0 group 0 flag 0x0802", "start (0, 0) end (1, 50)"), (copy.AttribStr(), copy.DataStr()));
	}

	[Theory]
	[InlineData(600u, true)]
	[InlineData(700u, false)]
	public void WriteThenReadGivesTheSameFile(uint version, bool mbcs)
	{
		using var src = Read(Sample());
		using var w = new JwwWriter();
		w.Header.Version = version;
		w.Header.MBCS = mbcs;
		w.Header.Memo = "メモ\r\nmemo";
		w.Header.Zumen = 3;
		w.Header.Scales[2] = 50;
		w.DataList.AddRange(src.DataList);
		var def = new JwwDataList { Number = 8, Name = "new", Reffered = 1 };
		def.Add(new JwwSen { End_x = 1 });
		w.DataListList.AddRange(src.DataListList);
		w.DataListList.Add(def);
		w.DataList.Add(new JwwBlock { Number = 8, KaitenKaku = 1 });
		w.Images.Add(new JwwImage("a.bmp.gz", new byte[] { 1, 2, 3 }));
		byte[] bytes = w.ToArray();
		// Offset 12 follows the 8-byte signature and the 4-byte version: 10 is the byte length of
		// the memo in Shift-JIS, and 0xFF is the Unicode marker.
		Assert.Equal(mbcs ? 10 : 0xFF, bytes[12]); // the memo's length byte or the Unicode marker

		using var r = Read(bytes);
		Assert.Equal((version, "メモ\r\nmemo", 3, 50.0), (r.Header.Version, r.Header.Memo, r.Header.Zumen, r.Header.Scales[2]));
		Assert.Equal(w.DataList.Select(d => d.ToString()), r.DataList.Select(d => d.ToString()));
		Assert.Equal(w.DataListList.Select(d => d.ToString()), r.DataListList.Select(d => d.ToString()));
		Assert.Equal(version >= 700 ? 1 : 0, r.Images.Length);
		if (version >= 700)
		{
			Assert.Equal("a.bmp.gz", r.Images[0].ImageName);
			Assert.Equal(new byte[] { 1, 2, 3 }, r.Images[0].Buffer);
		}
		// A second writer fed the read header and lists must give byte-for-byte the first output.
		using var again = new JwwWriter();
		again.InitHeader(r.Header);
		again.DataList.AddRange(r.DataList);
		again.DataListList.AddRange(r.DataListList);
		again.Images.AddRange(r.Images);
		Assert.Equal(bytes, again.ToArray());
	}

	[Fact]
	public void TruncatedUnknownOrStoppedReadFails()
	{
		byte[] data = Sample();
		Assert.Throws<OperationCanceledException>(() => Read(data, percent => false));
		// Dropping the last 3 bytes cuts the inner line's last double short.
		Assert.Throws<InvalidDataException>(() => Read(data[..^3]));
		Assert.Throws<InvalidDataException>(() => Read(new JwwBuilder().Word(1).Obj("CDataXyz").Base().Bytes()));
		// 0x8005 refers to class index 5, which this fresh builder never defined.
		Assert.Throws<InvalidDataException>(() => Read(new JwwBuilder().Word(1).Word(0x8005).Base().Bytes()));
	}
}
