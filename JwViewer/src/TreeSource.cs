/*
 * A node of the layer tree, holding a layer number, a status that picks its icon, an optional
 * shape, and links to its parent and children. Add builds the tree by linking parent and child
 * both ways. LayerData reads and writes Status on these nodes when layers are switched.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace JwViewer
{
	using JwShape = JwViewer.Shape;

	/// <summary>
	/// ツリーのソース
	/// </summary>
	public class TreeSource : ControlLibrary.ViewModelBase
	{
		//=====================================================================
		//  フィールド
		//=====================================================================
		private JwShape.JwShape? _Shape = null;
		private bool _Group = false;
		private int _Layer = 0;
		/// <summary>
		/// Layer switching treats 0 as off and any other value as on. Group toggling leaves values
		/// of 4 and above alone, because they mark shape entries.
		/// </summary>
		private int _Status = 0;
		private TreeSource? _Parent = null;
		private ObservableCollection<TreeSource>? _Children = null;
		private bool _IsExpanded = true;
		private string _Text = "";

		//=====================================================================
		//  プロパティ
		//=====================================================================
		/// <summary>
		/// 関連する図形
		/// </summary>
		public JwShape.JwShape? Shape
		{
			get { return _Shape; }
			set { SetProperty(ref _Shape, value); }
		}
		/// <summary>
		/// グループのフラグ
		/// </summary>
		public bool Group
		{
			get { return _Group; }
			set { SetProperty(ref _Group, value); }
		}
		/// <summary>
		/// レイヤー番号
		/// 0～255:ﾚｲﾔｰ,256:日照領域線,257:補助線,258:文字枠,259:部分色CG,260:隠し文字
		/// </summary>
		public int Layer
		{
			get { return _Layer; }
			set { SetProperty(ref _Layer, value); }
		}
		/// <summary>
		/// レイヤー状態
		/// 0:show, 1:hide, 2:show(grp), 3:current, 4:shape
		/// </summary>
		public int Status
		{
			get { return _Status; }
			// Mark is drawn from the status, so it changes with it.
			set { if (SetProperty(ref _Status, value)) OnPropertyChanged(nameof(Mark)); }
		}
        /// <summary>
        /// 親に追加された時点での並び順
        /// </summary>
        public int OriginalIndex { get; set; }
		/// <summary>
		/// 展開するか
		/// </summary>
		public bool IsExpanded
		{
			get { return _IsExpanded; }
			set { SetProperty(ref _IsExpanded, value); }
		}
		/// <summary>
		/// レイヤーの状態画像
		/// </summary>
		public CroppedBitmap Mark
		{
			get
			{
				// Each read reloads the sprite sheet and crops the 16-pixel square at x = Status ×
				// 16, so status 3 uses the cell starting at x 48.
				return new CroppedBitmap(
					new BitmapImage(new Uri("pack://application:,,,/Resources/Status.png")),
					new System.Windows.Int32Rect(_Status * 16, 0, 16, 16));
			}
		}
		/// <summary>
		/// 表示するテキスト
		/// </summary>
		public string Text
		{
			get { return _Text; }
			set { SetProperty(ref _Text, value); }
		}
		/// <summary>
		/// 親
		/// </summary>
		public TreeSource? Parent
		{
			get { return _Parent; }
			set { SetProperty(ref _Parent, value); }
		}
		/// <summary>
		/// 子要素
		/// </summary>
		public ObservableCollection<TreeSource>? Children
		{
			get { return _Children; }
			set { SetProperty(ref _Children, value); }
		}

        //=====================================================================
        //  メソッド
        //=====================================================================
        public void Add(TreeSource child)
		{
			// Children is created on the first Add, so a leaf keeps a null list, which LayerData
			// checks for.
			if (Children == null)
				Children = new ObservableCollection<TreeSource>();
			child.Parent = this;
            // Read before the child is added, so the values run 0, 1, 2 in insertion order.
            child.OriginalIndex = Children.Count;
            Children.Add(child);

		}
	}
}
