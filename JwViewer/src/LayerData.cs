/*
 * Holds per-layer state for 16 layer groups of 16 layers each, flattened to the index group × 16 +
 * layer and filled from whichever header type was loaded. ChangeStatus restores these load-time
 * statuses when a tree item is switched back on. GetStatus reads the current statuses out of the
 * tree by the hex prefix of each item's text. A static 256-bit map records which layers hold data,
 * and HoldMode freezes it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace JwViewer
{
	using JwFile = global::JwFile;
	using JwShape = JwViewer.Shape;

	/// <summary>
	/// レイヤー情報を保持する
	/// </summary>
	public class LayerData
	{
		//=====================================================================
		//  クラス変数
		//=====================================================================
		private static int[] dataBit = new int[8];

		/// <summary>
		/// 保持モードのフラグ
		/// 
		/// trueのとき、状態の保持を行います。
		/// </summary>
		public static bool HoldMode = false;

		/// <summary>
		/// すべてのデータビットを落とす
		/// </summary>
		public static void InitDataBit()
		{
			for (int i = 0; i < LayerData.dataBit.Length; i++)
				LayerData.dataBit[i] = 0;
		}
		/// <summary>
		/// データビットを取得する
		/// </summary>
		public static bool GetDataBit(int layer)
		{
			// Eight 32-bit words give 256 bits: layer >> 5 picks the word and layer & 31 the bit,
			// so layer 37 is bit 5 of word 1. The modulo folds 256 and up onto low layers, so 260
			// reads layer 4's bit.
			layer %= 256;
			return (LayerData.dataBit[(layer >> 5)] & (1 << (layer & 31))) != 0;
		}
		/// <summary>
		/// データビットを立てる
		/// </summary>
		public static void SetDataBit(int layer)
		{
			// While HoldMode is on, bits are not set, though InitDataBit can still clear them.
			if (HoldMode)
				return;

			layer %= 256;
			LayerData.dataBit[(layer >> 5)] |= 1 << (layer & 31);
		}

		//=====================================================================
		//  フィールド
		//=====================================================================
		public int[] GLayStatus = new int[16];
		public int[] LayerStatus = new int[256];
		public double[] GScales = new double[16];
		public string[] GLayName = new string[16];
		public string[] LayerName = new string[256];
		/// <summary>
		/// The index in this table is the group or layer number. It is matched against the first
		/// two characters of a tree item's text, so "A:" gives 10.
		/// </summary>
		private string[] Hex = new string[] { "0:", "1:", "2:", "3:", "4:", "5:", "6:", "7:", "8:", "9:", "A:", "B:", "C:", "D:", "E:", "F:" };

		//=====================================================================
		//  メソッド
		//=====================================================================
		/// <summary>
		/// コンストラクタ(JWWファイル)
		/// </summary>
		public LayerData(JwFile.JwwHeader header)
		{
			for (int i = 0; i < 16; i++)
			{
				this.GScales[i]      = header.Scales[i];
				this.GLayStatus[i]   = (int)header.GLay[i];

				this.GLayName[i]     = header.StrGLayName[i];

				for (int j = 0; j < 16; j++)
				{
					int layer = (i * 16) + j;

					this.LayerStatus[layer]  = (int)header.Layer[i][j];
					this.LayerName[layer]    = header.StrLayName[i][j];
				}
			}
		}
		/// <summary>
		/// コンストラクタ(JWCファイル)
		/// </summary>
		public LayerData(JwFile.JwcHeader header)
		{
			for (int i = 0; i < 16; i++)
			{
				this.GScales[i]      = header.Scales[i];

				this.GLayStatus[i]   = header.GlobalLayer[i];
				// A layer flagged in both its visibility and search arrays is stored as status 2.
				if ((1 == header.GlobalLayer[i]) && (1 == header.SearchGLay[i]))
					this.GLayStatus[i] = 2;

				this.GLayName[i]   = header.StrGLayName[i];

				for (int j = 0; j < 16; j++)
				{
					int layer = (i * 16) + j;

					this.LayerStatus[layer] = header.Layer[layer];
					if( (1 == header.Layer[layer] ) && ( 1 == header.SearchLay[layer] ))
						this.LayerStatus[layer] = 2;

					this.LayerName[layer]   = header.StrLayName[layer];
				}
			}
			// These loops run after the main loop so that 3 overwrites whatever the current layer
			// and group got. The low nibble of WriteLay[i] picks the current layer in group i. The
			// high nibble of WriteGLay picks the current group, so 0x35 marks group 3.
			for (int i = 0; i < 16; i++)
				this.LayerStatus[(i * 16) + (header.WriteLay[i] & 0x0f)] = 3;
			this.GLayStatus[(header.WriteGLay >> 4) & 0x0f] = 3;
		}
		/// <summary>
		/// コンストラクタ(JWSファイル)
		/// </summary>
		public LayerData(JwFile.JwsHeader header)
		{
			for (int i = 0; i < 16; i++)
			{
				this.GScales[i] = 1.0;
				// The header supplies no layer table here: group 0 and layer 0 of each group get
				// 3, the rest get 2, and names stay null.
				this.GLayStatus[i]   = (0 < i) ? 2 : 3;

				for (int j = 0; j < 16; j++)
				{
					int layer = (i * 16) + j;

					this.LayerStatus[layer]  = (0 < j) ? 2 : 3;
				}
			}
		}
		/// <summary>
		/// コンストラクタ(JWKファイル)
		/// </summary>
		public LayerData(JwFile.JwkHeader header)
		{
			for (int i = 0; i < 16; i++)
			{
				this.GScales[i] = 1.0;
				this.GLayStatus[i]   = (0 < i) ? 2 : 3;

				for (int j = 0; j < 16; j++)
				{
					int layer = (i * 16) + j;

					this.LayerStatus[layer]  = (0 < j) ? 2 : 3;
				}
			}
		}

		/// <summary>
		/// ステータスを取得
		/// </summary>
		public void GetStatus(ObservableCollection<TreeSource> root, out int[] glayer, out int[] layer)
		{
			glayer = new int[16];
			layer = new int[256];
			foreach (TreeSource gl in root)
			{
				// An unmatched group prefix ends the whole walk and leaves later entries at 0. An
				// unmatched layer prefix below ends only that group's children.
				int gln = Array.FindIndex(Hex, x => x == gl.Text.Substring(0, 2));
				if (gln < 0)
					return;
				glayer[gln] = gl.Status;
				if (gl.Children != null)
				{
					foreach (TreeSource l in gl.Children)
					{
						int ln = Array.FindIndex(Hex, x => x == l.Text.Substring(0, 2));
						if (ln < 0)
							break;
						// Layer "3:" under group "A:" lands at index 10 × 16 + 3 = 163.
						layer[(gln * 16) + ln] = l.Status;
					}
				}
			}
		}
		/// <summary>
		/// 状態を変化させる
		/// </summary>
		public void ChangeStatus(TreeSource item, VisualHost host)
		{
			// Items at status 4 or higher stand for single shapes, so toggling one only redraws
			// that shape.
			if (4 <= item.Status)
			{
				host.ShapeDraw(item);
				return;
			}
			if ((int)TraceLayer.L_TEXT == item.Layer)
			{
				var src = item.Shape as JwShape.JwwTextShape;
				if ((src != null) && src.isHideText)
				{
					// Inflate adds 30% of the width to each side and 30% of the height to top and
					// bottom, so a 100 × 40 box becomes 160 × 64.
					host.ZoomTo(System.Windows.Rect.Inflate(src.Bounds, src.Bounds.Width * 0.3, src.Bounds.Height * 0.3), true);
				}
			}
			if (item.Group)
			{
				if (item.Children == null)
					return;
				if (item.Status == 0)
				{
					// Any modifier set that includes Ctrl counts here, unlike the block zoom
					// below, which needs Ctrl alone.
					bool bind = Keyboard.Modifiers.HasFlag(ModifierKeys.Control); // Ctrlキー押下
					foreach (TreeSource child in item.Children)
					{
						// Children get back their status saved from the header; layer numbers 256
						// and up have no saved entry and get 2. With Ctrl held, a saved 0 becomes
						// 1, so every child is switched on.
						child.Status = (child.Layer < 256) ? this.LayerStatus[child.Layer] : 2;
						if ((child.Status == 0) && bind)
							child.Status = 1;
						host.LayerSwitch(child.Layer, ((0 < child.Status)), child.Shape);
						child.OnPropertyChanged("Mark");
						SwitchChildren(child, true, host);
					}
					int saved = (item.Layer < 256) ? this.GLayStatus[item.Layer / 16] : 2;
					// A saved 0 would leave the group off, so it is raised to 1.
					item.Status = (saved == 0) ? 1 : saved;
				}
				else
				{
					foreach (TreeSource child in item.Children)
					{
						child.Status = 0;
						host.LayerSwitch(child.Layer, false, child.Shape);
						child.OnPropertyChanged("Mark");
						SwitchChildren(child, false, host);
					}
					item.Status = 0;
				}
			}
			else {
				if (item.Status == 0) {
					int saved = (item.Layer < 256) ? this.LayerStatus[item.Layer] : 2;
					item.Status = (saved == 0) ? 1 : saved;
					host.LayerSwitch(item.Layer, true, item.Shape);
					if (Keyboard.Modifiers == ModifierKeys.Control)
					{
						var src = item.Shape as JwShape.JwwBlockShape;
						if (src != null)
						{
							host.ZoomTo(System.Windows.Rect.Inflate(src.Bounds, src.Bounds.Width * 0.3, src.Bounds.Height * 0.3), true);
						}
					}
					SwitchChildren(item, true, host);
					// Called for the item and for its parent, so switching a layer on also marks
					// its parent, and the parent's parent, as on with status 2.
					SyncParent(item, true);
					SyncParent(item.Parent, true);
				}
				else {
					item.Status = 0;
					host.LayerSwitch(item.Layer, false, item.Shape);
					SwitchChildren(item, false, host);
					// When switching off, a parent goes to 0 only once all of its children are 0.
					SyncParent(item, false);
					SyncParent(item.Parent, false);
				}
				item.OnPropertyChanged("Mark");
			}
		}
		private static void SwitchChildren(TreeSource? ts, bool on, VisualHost host)
		{
			if ((ts == null) || (ts.Children == null))
				return;
			foreach (TreeSource child in ts.Children)
			{
				// Only one level of children is touched, and shape entries at status 4 or above
				// keep their status.
				if (child.Status < 4)
				{
					child.Status = on ? 2 : 0;
					host.LayerSwitch(child.Layer, ((0 < child.Status)), child.Shape);
					child.OnPropertyChanged("Mark");
				}
			}
		}
		internal static void SyncParent(TreeSource? ts, bool on)
		{
			if (ts == null)
				return;
			if (on)
			{
				if ((ts.Parent != null) && (ts.Parent.Status == 0))
				{
					ts.Parent.Status = 2;
					ts.Parent.OnPropertyChanged("Mark");
				}
			}
			else
			{
				if ((ts.Parent != null) && ( ts.Parent.Status != 0 ) && (ts.Parent.Children != null))
				{
					// ★ 全ての兄弟コンポーネントが Status = 0 の場合
					if (ts.Parent.Children.All(x => x.Status == 0))
					{
						ts.Parent.Status = 0;
						ts.Parent.OnPropertyChanged("Mark");
					}
				}
			}
		}
	}
}
