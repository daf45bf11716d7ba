/*
 * Round-trips one item of each kind and a block definition through the .jws writer and reader, and
 * through the clipboard writer and reader, which work on a byte array instead of a file. AddItems
 * fills a writer's lists and CheckItems checks a reader's lists against the same values. A last
 * test gives a .jws file the .jww signature and expects the reader to refuse it.
 */
using Xunit;

namespace JwFile.Tests;

/// <summary>Runs alone: the tests switch the process-wide MBCS flag and clip version.</summary>
[CollectionDefinition("MBCS switch", DisableParallelization = true)]
public class MbcsSwitchCollection { }

[Collection("MBCS switch")]
public class JwsClipTests
{
	const string Font = "ＭＳ ゴシック";

	/// <summary>One item of every kind, and one block definition holding a line.</summary>
	static void AddItems(List<JwwData> data, List<JwwDataList> blocks)
	{
		data.Add(new JwwSen { Start_x = 1, Start_y = 2, End_x = 3, End_y = 4, PenColor = 5, Layer = 6, GLayer = 7, Flag = 0x802 });
		data.Add(new JwwEnko { Start_x = 5, Hankei = 2, EnkoKaku = 1.5, HenpeiRitsu = 0.5, ZenEnFlg = 0 });
		data.Add(new JwwTen { Start_x = 7, PenStyle = 100, Code = 3, KaitenKaku = 0.25, Bairitu = 2 });
		data.Add(new JwwMoji { Start_x = 8, SizeW = 2.5, Kakudo = 90, MojiShu = 2, FontName = Font, Text = "文字 text" });
		data.Add(new JwwSolid { DPoint3_y = 9, PenColor = 10, Color = 0x0000FF });
		// Number 1 ties this block item to the definition with Number 1 added below.
		data.Add(new JwwBlock { Start_x = 10, BairitsuX = 2, Number = 1 });
		var dim = new JwwSunpou();
		dim.Line.End_x = 11;
		dim.Text.Text = "11";
		dim.TenHojo2.Start_y = 12;
		data.Add(dim);
		var block = new JwwDataList { Number = 1, Name = "blk@@SfigorgFlag@@4", Reffered = 1 };
		block.Add(new JwwSen { End_y = 13 });
		blocks.Add(block);
	}

	static void CheckItems(List<JwwData> data, List<JwwDataList> blocks)
	{
		Assert.Equal(7, data.Count);
		var sen = (JwwSen)data[0];
		Assert.Equal((1.0, 2.0, 3.0, 4.0, 5, 6, 7, 0x802), (sen.Start_x, sen.Start_y, sen.End_x, sen.End_y, sen.PenColor, sen.Layer, sen.GLayer, sen.Flag));
		var enko = (JwwEnko)data[1];
		Assert.Equal((5.0, 2.0, 1.5, 0.5), (enko.Start_x, enko.Hankei, enko.EnkoKaku, enko.HenpeiRitsu));
		var ten = (JwwTen)data[2];
		Assert.Equal((7.0, 3, 0.25, 2.0), (ten.Start_x, ten.Code, ten.KaitenKaku, ten.Bairitu));
		var moji = (JwwMoji)data[3];
		Assert.Equal((8.0, 2.5, 90.0, 2, Font, "文字 text"), (moji.Start_x, moji.SizeW, moji.Kakudo, moji.MojiShu, moji.FontName, moji.Text));
		var solid = (JwwSolid)data[4];
		Assert.Equal((9.0, 0x0000FF), (solid.DPoint3_y, solid.Color));
		var blk = (JwwBlock)data[5];
		Assert.Equal((10.0, 2.0, 1), (blk.Start_x, blk.BairitsuX, blk.Number));
		var dim = (JwwSunpou)data[6];
		Assert.Equal((11.0, "11", 12.0), (dim.Line.End_x, dim.Text.Text, dim.TenHojo2.Start_y));
		var list = Assert.Single(blocks);
		Assert.Equal((1, "blk@@SfigorgFlag@@4", 1), (list.Number, list.Name, list.Reffered));
		Assert.Equal(13.0, ((JwwSen)Assert.Single(list.DataList)).End_y);
	}

	/// <summary>
	/// The setup runs after the items are added and before Write; the caller deletes the file.
	/// </summary>
	static string WriteJws(Action<JwsWriter> setup = null)
	{
		string path = Path.GetTempFileName();
		using var w = new JwsWriter();
		AddItems(w.DataList, w.DataListList);
		setup?.Invoke(w);
		w.Write(path);
		return path;
	}

	[Fact]
	public void JwsWriteThenRead()
	{
		string path = WriteJws(w =>
		{
			w.Header.Version = 420;
			w.Header.Scales[15] = 50;
		});
		// 200 + version 4 + point 16 + scales 128 + constants 24 + 48 + rectangle 32: the item count.
		Assert.Equal(7, BitConverter.ToUInt16(File.ReadAllBytes(path), 452));
		using var r = new JwsReader();
		r.Read(path);
		File.Delete(path);
		Assert.Equal((420u, 50.0), (r.Header.Version, r.Header.Scales[15]));
		CheckItems(r.DataList, r.DataListList);
	}

	[Fact]
	public void ClipWriteThenRead()
	{
		using var w = new JwwClipWriter();
		w.Header.Version = 700;
		w.Header.Origin_x = 4.5;
		w.Header.Origin_y = -2;
		w.Header.Scales[3] = 20;
		AddItems(w.DataList, w.DataListList);
		byte[] data = w.ToArray();
		// The reader's clip version is set before reading, yet the header is expected to give back
		// the 700 the writer stored.
		Module1.s_nClipVersion = 600;
		using var r = new JwwClipReader();
		r.Read(data);
		Assert.Equal((700u, 4.5, -2.0, 20.0), (r.Header.Version, r.Header.Origin_x, r.Header.Origin_y, r.Header.Scales[3]));
		CheckItems(r.DataList, r.DataListList);
		Module1.s_nClipVersion = 600;
	}

	[Fact]
	public void JwsReaderRejectsAnotherSignature()
	{
		string path = WriteJws();
		byte[] good = File.ReadAllBytes(path);
		// Swaps the first 8 bytes for the .jww signature and keeps the rest, so only the signature
		// makes the file wrong for JwsReader.
		File.WriteAllBytes(path, [.. "JwwData."u8, .. good[8..]]);
		Assert.Throws<InvalidDataException>(() => new JwsReader().Read(path));
		File.Delete(path);
	}
}
