/*
 * Builds small .jwc and .jwk files in memory, saves them as temp files, reads them with JwcReader
 * and JwkReader, and checks the header fields and the items converted to Jww types. Each builder
 * writes its fields in one fixed order, so each marked value lines up with one assertion. Save
 * records every temp path, and Dispose deletes them after each test.
 */
using Xunit;

namespace JwFile.Tests;

/// <summary>.jwc and .jwk files built byte by byte in the DOS formats' layouts.</summary>
public class JwcJwkTests : IDisposable
{
	/// <summary>
	/// Static because the static builders call Save; Dispose empties it after each test.
	/// </summary>
	static readonly List<string> s_files = new();

	public void Dispose()
	{
		s_files.ForEach(File.Delete);
		s_files.Clear();
	}

	/// <summary>A text block: Shift-JIS text, NUL, spaces, LF in the last byte.</summary>
	static byte[] Block(string text)
	{
		// Text must stay within 198 bytes: at 199 bytes the NUL is overwritten by the LF, and
		// longer text throws.
		var a = Enumerable.Repeat((byte)' ', 200).ToArray();
		var t = Module1.ShiftJis.GetBytes(text);
		t.CopyTo(a, 0);
		a[t.Length] = 0;
		a[199] = 10;
		return a;
	}

	/// <summary>Shift-JIS text in n bytes, NUL-padded.</summary>
	static void Put(BinaryWriter w, string s, int n)
	{
		// The encoded text must fit in n bytes or CopyTo throws; "漢字" takes 4 of its 5 bytes in
		// Shift-JIS, leaving a NUL.
		var a = new byte[n];
		Module1.ShiftJis.GetBytes(s).CopyTo(a, 0);
		w.Write(a);
	}

	static void Floats(BinaryWriter w, params float[] v) { foreach (var x in v) w.Write(x); }
	static void Bytes(BinaryWriter w, params byte[] v) => w.Write(v);

	/// <summary>
	/// A3 drawing, profile byte p, scales as floats or words: a line, an arc, a text, a point, one
	/// temporary point, names, states and presets.
	/// </summary>
	static string Jwc(char p, bool floats)
	{
		var ms = new MemoryStream();
		var w = new BinaryWriter(ms);
		// The profile character lands at offset 22, after the 13-character prefix and 7 dots; the
		// memo's two parts at offsets 40 and 72 are expected back joined by CRLF.
		var b0 = Block("jw_cad(c)data.......a." + p + ".m" + new string('.', 15));
		Module1.ShiftJis.GetBytes("メモ\0").CopyTo(b0, 40);
		Module1.ShiftJis.GetBytes("line2\0").CopyTo(b0, 72);
		w.Write(b0);
		w.Write(Block("1,1,1,1,1,5,1,1,1,3,35,3,1,1,0,0,5,10,0,1,2,3,4,5,6,10,10,259,180,1,518,0"));
		w.Write(Block("0.5"));
		w.Write(Block("4000:0000,4000:0005"));
		// Two runs of 101 floats: i = 1 and i = 102 both satisfy i % 101 == 1, so index 1 of each
		// is 259, expected back as KariTenX[1] and KariTenY[1].
		for (int i = 0; i < 202; i++)
			Floats(w, i % 101 == 1 ? 259f : 0f);
		for (int i = 0; i < 101; i++)
			Bytes(w, (byte)(i == 1 ? 0x12 : 0));
		foreach (int v in new[] { 2, 30, 40, 5 })
			for (int i = 0; i < 11; i++)
				w.Write((ushort)(i == 3 ? v : 0));
		for (int g = 0; g < 16; g++)
			if (floats) Floats(w, g + 1); else w.Write((ushort)(g + 1));
		// Bytes 0–287 are 1 except byte 2 (3, read as SearchGLay[2]); bytes 288–543 are 256 Layer
		// entries with only entry 35 set; bytes 544–559 give WriteLay[g] = g * 16 + 5, so
		// WriteLay[2] = 37 = 0x25.
		for (int i = 0; i < 560; i++)
			Bytes(w, (byte)(i == 2 ? 3 : i < 288 ? 1 : i == 288 + 35 ? 1 : i < 544 ? 0 : (i - 544) * 16 + 5));
		// Records follow in file order line, arc, text, point; 0x23 reads back as Layer 3 and
		// GLayer 2, low nibble then high nibble.
		Floats(w, 0, 0, 518, 259); Bytes(w, 2, 3, 0x23, 0, 0xC0, 0);
		// Centre (259, 0) maps to (230, 81.5) and radius 129.5 to 129.5 * 420 / 518 = 105.
		Floats(w, 259, 0, 129.5f); w.Write((ushort)10000); w.Write(90 << 16); w.Write(0); w.Write(0); Bytes(w, 1, 4, 0x11, 0, 0, 0x12);
		// The expected 45° matches the direction from (0, 0) to (518, 518); the text's sizes and
		// colour match index 3 of the tables above: MojiWidth 30 gives SizeW 3, MojiHeight 40
		// gives SizeH 4, MojiPitch 5 gives 0.5 and MojiPen 2 gives PenColor 2.
		Floats(w, 0, 0, 518, 518); w.Write((ushort)0); w.Write((ushort)0x4000); Bytes(w, 3, 0x01, 0, 0);
		Put(w, "漢字", 5);
		Floats(w, 10, 20); Bytes(w, 0x45, 6, 0, 0);
		for (int i = 0; i < 256; i++)
			Put(w, i == 35 ? "wall" : "", 8);
		for (int g = 0; g < 16; g++)
			Put(w, g == 2 ? "plan2" : "", 16);
		return Save(ms.ToArray());
	}

	/// <summary>A figure at 1/100: a line, a full circle, a point and a text, in mm.</summary>
	static string Jwk()
	{
		var ms = new MemoryStream();
		var w = new BinaryWriter(ms);
		w.Write(Block("jw_cad(c)sym" + new string('.', 27)));
		w.Write(Block("1,1,1,1,4.0,4.0,0.5,5,100"));
		// Values are expected back divided by 100: line end 5000 gives 50, radius 1000 gives 10,
		// point (100, 200) gives (1, 2), text end 1000 gives 10.
		Floats(w, 0, 0, 5000, 0); Bytes(w, 1, 2, 0x23, 0, 2, 0);
		Floats(w, 0, 0, 1000); w.Write((ushort)10000); w.Write(0); w.Write(0); w.Write(0); Bytes(w, 1, 2, 0x11, 0, 2, 0x52);
		Floats(w, 100, 200); Bytes(w, 0x45, 3, 2, 0);
		Floats(w, 0, 0, 1000, 0); w.Write(0); Bytes(w, 2, 0x01, 2, 0);
		Put(w, "図形", 5);
		return Save(ms.ToArray());
	}

	static string Save(byte[] d)
	{
		var path = Path.GetTempFileName();
		File.WriteAllBytes(path, d);
		s_files.Add(path);
		return path;
	}

	static void Near(double[] expected, params double[] actual)
	{
		for (int i = 0; i < expected.Length; i++)
			Assert.Equal(expected[i], actual[i], 4);
	}

	[Theory]
	[InlineData('f', true)]
	[InlineData('.', false)]
	[InlineData('f', false)]
	public void ReadsJwcOfEachProfile(char p, bool floats)
	{
		using var r = new JwcReader();
		bool done = false;
		// The callback must be called with the reader itself as its argument.
		r.Read(Jwc(p, floats), s => done = s == r);
		var h = r.Header;
		Assert.True(done);
		Assert.Equal(("メモ\r\nline2", 3, 35), (h.Memo, h.Zumen, h.WriteGLay));
		Assert.Equal((3f, 16f, "wall", "plan2"), (h.Scales[2], h.Scales[15], h.StrLayName[35], h.StrGLayName[2]));
		Assert.Equal((3, 1, 1, 1, 0, 0x25), (h.SearchGLay[2], h.SearchLay[0], h.GlobalLayer[0], h.Layer[35], h.Layer[36], h.WriteLay[2]));
		Assert.Equal((259f, 259f, 0x12, 2, 30, 40, 5), (h.KariTenX[1], h.KariTenY[1], h.KariTenLay[1], h.MojiPen[3], h.MojiWidth[3], h.MojiHeight[3], h.MojiPitch[3]));
		var d = r.DataList;
		Assert.Equal(5, d.Count);
		// A3 (420 x 297 mm) over 518 units; sheet centre origin; + 230 on X and Y.
		var sen = new JwwSen((JwcSen)d[0]);
		Near(new[] { 20, 81.5, 440, 291.5 }, sen.Start_x, sen.Start_y, sen.End_x, sen.End_y);
		Assert.Equal((2, 3, 3, 2), (sen.PenStyle, sen.PenColor, sen.Layer, sen.GLayer));
		var enko = new JwwEnko((JwcEnko)d[1]);
		Near(new[] { 230, 81.5, 105, Math.PI / 2, Math.PI * 1.5, 1, 0 }, enko.Start_x, enko.Start_y, enko.Hankei, enko.KaishiKaku, enko.EnkoKaku, enko.HenpeiRitsu, enko.ZenEnFlg);
		var moji = new JwwMoji((JwcMoji)d[2]);
		Near(new[] { 20, 81.5, 3, 4, 0.5, 45 }, moji.Start_x, moji.Start_y, moji.SizeW, moji.SizeH, moji.Kankaku, moji.Kakudo);
		Assert.Equal(("漢字", "ＭＳ ゴシック", 3, 2, 1, 0), (moji.Text, moji.FontName, moji.MojiShu, moji.PenColor, moji.Layer, moji.GLayer));
		var ten = new JwwTen((JwcTen)d[3]);
		Near(new[] { 230 - 210 + 10 * 420 / 518.0, 230 - 148.5 + 20 * 420 / 518.0, 0 }, ten.Start_x, ten.Start_y, ten.Kariten);
		Assert.Equal((6, 5, 4), (ten.PenColor, ten.Layer, ten.GLayer));
		// The fifth item comes from index 1 of the temporary point tables: 259 on both axes maps
		// to (230, 291.5), and 0x12 gives Layer 2 and GLayer 1.
		var kari = new JwwTen((JwcTen)d[4]);
		Near(new[] { 230, 291.5, 1 }, kari.Start_x, kari.Start_y, kari.Kariten);
		Assert.Equal((2, 1), (kari.Layer, kari.GLayer));
	}

	[Fact]
	public void ReadsAndConvertsJwk()
	{
		using var r = new JwkReader();
		r.Read(Jwk());
		Assert.Equal((100.0, 100.0), (r.Header.Scales[0], r.Header.Scales[15]));
		// The expected values match one bit per used layer: 0x11 sets bit 1 of group 1 (2), 0x23
		// bit 3 of group 2, 0x45 bit 5 of group 4, and no item sits in group 3.
		Assert.Equal((2u, 1u << 3, 1u << 5, 0u), (r.Header.LayerData[1], r.Header.LayerData[2], r.Header.LayerData[4], r.Header.LayerData[3]));
		var d = r.DataList;
		Assert.Equal(4, d.Count);
		var sen = new JwwSen((JwcSen)d[0]);
		Near(new[] { 0, 0, 50.0 }, sen.Start_x, sen.Start_y, sen.End_x);
		var enko = new JwwEnko((JwcEnko)d[1]);
		Near(new[] { 10, Math.PI * 2, 1 }, enko.Hankei, enko.EnkoKaku, enko.ZenEnFlg);
		var ten = new JwwTen((JwcTen)d[2]);
		Near(new[] { 1, 2, 0.0 }, ten.Start_x, ten.Start_y, ten.Kariten);
		Assert.Equal(3, ten.PenColor);
		var moji = new JwwMoji((JwcMoji)d[3]);
		Assert.Equal(("図形", 2.0, 10.0, 0.0), (moji.Text, moji.SizeH, moji.End_x, moji.Kakudo));
	}

	[Fact]
	public void RejectsWrongSignatureOverrunAndStop()
	{
		Action<string, ProgressHandler> jwc = (p, g) => new JwcReader().Read(p, null, g), jwk = (p, g) => new JwkReader().Read(p, null, g);
		foreach (var (path, read) in new[] { (Jwc('f', true), jwc), (Jwk(), jwk) })
		{
			var data = File.ReadAllBytes(path);
			// A range copies the array, so the truncated file keeps a good signature; only the
			// other copy gets the 'X'.
			var cut = Save(data[..^10]);
			data[3] = (byte)'X';
			Assert.Throws<InvalidDataException>(() => read(Save(data), null));
			Assert.Contains("overrun", Assert.Throws<InvalidDataException>(() => read(cut, null)).Message);
			// A progress callback that returns false stops the read.
			Assert.Throws<OperationCanceledException>(() => read(path, n => false));
		}
	}
}
