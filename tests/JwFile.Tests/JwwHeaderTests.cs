/*
 * Builds .jww headers by hand for versions 230, 300, 420 and 700, reads them with JwwReader, and
 * checks marked fields and the defaults older versions keep. The theory then requires JwwWriter to
 * rebuild the exact bytes from the read header. A second test edits the version and signature
 * bytes and expects the read to fail.
 */
using Xunit;

namespace JwFile.Tests;

[Collection("MBCS switch")]
public class JwwHeaderTests
{
	/// <summary>
	/// A .jww built field by field in the header's file order, with marked values, then two empty
	/// lists (and an empty image section from 700 on).
	/// </summary>
	static byte[] Build(uint version, bool unicode)
	{
		var m = new MemoryStream();
		var w = new BinaryWriter(m);
		void Zeros(int n) => w.Write(new byte[n]);
		void Dword(uint v) => w.Write(v);
		void Double(double v) => w.Write(v);
		void Str(string s) => JwwReadWriteTests.WriteStr(w, s, unicode);
		w.Write("JwwData."u8);
		Dword(version);
		Str("メモ\r\nmemo");
		Dword(2);
		Dword(5);
		// Group 5 gets scale 50 and its layer 7 state 3; the name at index 5 * 16 + 7 = 87 reads
		// back as StrLayName[5][7].
		for (int g = 0; g < 16; g++)
		{
			Dword(2); Dword(0); Double(g == 5 ? 50 : 1); Dword(0);
			for (int l = 0; l < 16; l++)
			{
				Dword(g == 5 && l == 7 ? 3u : 2u); Dword(0);
			}
		}
		Zeros(156);
		for (int i = 0; i < 256; i++)
			Str(i == 5 * 16 + 7 ? "壁" : "");
		for (int i = 0; i < 16; i++)
			Str(i == 15 ? "Ｆグループ" : "");
		// From 300 on, 16 more bytes come here and eight entries follow instead of four, each with
		// a Dword; entry 7's value 4 reads back as ZoomJumpGLay[7].
		Zeros(version >= 300 ? 28 + 16 + 4 + 48 : 28 + 4 + 48);
		for (int i = 0; i < (version >= 300 ? 8 : 4); i++)
		{
			Double(1); Double(0); Double(0);
			if (version >= 300)
				Dword(i == 7 ? 4u : 0u);
		}
		Zeros(version >= 300 ? 56 + 88 : 88);
		Dword(0x123456);
		Zeros(76 + 160 + 128 + 80);
		Dword(0xABCDEF01);
		Zeros(16 + 64 + 44);
		Dword(82);
		Zeros(4 + 12 + 40 + 32 + 8);
		// Present only from 420 on; the last double of entry 32 reads back as
		// UDLTypePitch_SXF[32][9].
		if (version >= 420)
		{
			Zeros(2056);
			for (int i = 0; i < 257; i++)
			{
				Str(""); Zeros(16);
			}
			Zeros(528);
			for (int i = 0; i < 33; i++)
			{
				Str(""); Zeros(4 + 72); Double(i == 32 ? 2.5 : 0);
			}
		}
		Zeros(372);
		Double(0.75);
		// Two 2-byte counts of zero, the empty item and block lists.
		Zeros(4);
		if (version >= 700)
			Zeros(4);
		return m.ToArray();
	}

	static JwwReader Read(byte[] file) => JwwReadWriteTests.Read(file);

	[Theory]
	[InlineData(230u, false)]
	[InlineData(300u, false)]
	[InlineData(420u, false)]
	[InlineData(700u, true)]
	public void ReadsTheHeaderOfEachVersionAndWritesItBack(uint version, bool unicode)
	{
		byte[] file = Build(version, unicode);
		using var r = Read(file);
		JwwHeader h = r.Header;
		Assert.Equal((version, "メモ\r\nmemo", 2, 5, 82), (h.Version, h.Memo, h.Zumen, h.WriteGLay, h.DrawTime));
		Assert.Equal((50.0, 1.0, 3u, 2u), (h.Scales[5], h.Scales[4], h.Layer[5][7], h.Layer[5][6]));
		Assert.Equal(("壁", "", "Ｆグループ"), (h.StrLayName[5][7], h.StrLayName[5][6], h.StrGLayName[15]));
		Assert.Equal((0x123456u, 0xABCDEF01u, 0.75), (h.PenColor[0], h.LType_Rnd[4], h.MojiKijunZureY[2]));
		// Mark-jump layer groups from 300 on, SXF tables from 420 on; older files keep a new drawing's values.
		Assert.Equal(version >= 300 ? 4u : uint.MaxValue, h.ZoomJumpGLay[7]);
		Assert.Equal(version >= 420 ? 2.5 : 0.0, h.UDLTypePitch_SXF[32][9]);
		Assert.Equal(version >= 420 ? "" : "red", h.UDColorName_SXF[2]);
		Assert.Empty(r.DataList);

		using var w = new JwwWriter();
		w.InitHeader(r.Header);
		// The string form must match the built file; the finally restores the process-wide flag
		// for the other tests.
		w.Header.MBCS = !unicode;
		try
		{
			Assert.Equal(file, w.ToArray());
		}
		finally
		{
			w.Header.MBCS = true;
		}
	}

	[Fact]
	public void RejectsOtherVersionsAndData()
	{
		byte[] good = Build(600, false), b = (byte[])good.Clone();
		// Bytes 8–9 are the low bytes of the version after the 8-byte signature: 0x02BD is 701 and
		// is reported as unsupported, while 229 is rejected as invalid data.
		b[8] = 0xBD; b[9] = 0x02;
		Assert.Contains("701", Assert.Throws<NotSupportedException>(() => Read(b)).Message);
		b[8] = 229; b[9] = 0;
		Assert.Throws<InvalidDataException>(() => Read(b));
		b = (byte[])good.Clone();
		b[0] = (byte)'X';
		Assert.Throws<InvalidDataException>(() => Read(b));
	}
}
