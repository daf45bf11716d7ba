using System.IO;
using System.Text;
using JwFile;
using Xunit;

[Collection("MBCS switch")]
public class JwwHeaderTests
{
	/// <summary>
	/// A .jww built field by field as JWW.md 2.2 lays the header out, with marked values, then two
	/// empty lists (and an empty image section from 700 on).
	/// </summary>
	static byte[] Build(uint version, bool unicode)
	{
		var m = new MemoryStream();
		var w = new BinaryWriter(m);
		void Z(int n) => w.Write(new byte[n]);
		void D(uint v) => w.Write(v);
		void F(double v) => w.Write(v);
		void S(string s)
		{
			byte[] b = unicode ? Encoding.Unicode.GetBytes(s) : Encoding.GetEncoding(932).GetBytes(s);
			if (unicode)
				w.Write(new byte[] { 0xFF, 0xFE, 0xFF });
			w.Write((byte)(unicode ? s.Length : b.Length));
			w.Write(b);
		}
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		w.Write("JwwData."u8);
		D(version);
		S("メモ\r\nmemo");
		D(2);
		D(5);
		for (int g = 0; g < 16; g++)
		{
			D(2); D(0); F(g == 5 ? 50 : 1); D(0);
			for (int l = 0; l < 16; l++)
			{
				D(g == 5 && l == 7 ? 3u : 2u); D(0);
			}
		}
		Z(156);
		for (int i = 0; i < 256; i++)
			S(i == 5 * 16 + 7 ? "壁" : "");
		for (int i = 0; i < 16; i++)
			S(i == 15 ? "Ｆグループ" : "");
		Z(version >= 300 ? 28 + 16 + 4 + 48 : 28 + 4 + 48);
		for (int i = 0; i < (version >= 300 ? 8 : 4); i++)
		{
			F(1); F(0); F(0);
			if (version >= 300)
				D(i == 7 ? 4u : 0u);
		}
		Z(version >= 300 ? 56 + 88 : 88);
		D(0x123456);
		Z(76 + 160 + 128 + 80);
		D(0xABCDEF01);
		Z(16 + 64 + 44);
		D(82);
		Z(4 + 12 + 40 + 32 + 8);
		if (version >= 420)
		{
			Z(2056);
			for (int i = 0; i < 257; i++)
			{
				S(""); Z(16);
			}
			Z(528);
			for (int i = 0; i < 33; i++)
			{
				S(""); Z(4 + 72); F(i == 32 ? 2.5 : 0);
			}
		}
		Z(372);
		F(0.75);
		Z(4);
		if (version >= 700)
			Z(4);
		return m.ToArray();
	}

	static JwwReader Read(byte[] file) => JwFile.Tests.JwwReadWriteTests.Read(file);

	[Theory]
	[InlineData(230u, false)]
	[InlineData(300u, false)]
	[InlineData(420u, false)]
	[InlineData(600u, false)]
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
		b[8] = 0xBD; b[9] = 0x02;
		Assert.Contains("701", Assert.Throws<System.NotSupportedException>(() => Read(b)).Message);
		b[8] = 229; b[9] = 0;
		Assert.Throws<InvalidDataException>(() => Read(b));
		b = (byte[])good.Clone();
		b[0] = (byte)'X';
		Assert.Throws<InvalidDataException>(() => Read(b));
		Assert.Throws<InvalidDataException>(() => Read(good[..5000]));
	}
}
