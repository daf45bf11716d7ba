using System.Collections.Generic;
using System.Text;

namespace JwViewer
{
	/// <summary>
	/// テキスト属性
	/// </summary>
	public class TextModify
	{
		//=====================================================================
		//  プロパティ
		//=====================================================================
		/// <summary>
		/// 特殊文字列
		/// </summary>
		public SPECIALSTR special = default;
		/// <summary>
		/// 特殊フラグ
		/// </summary>
		public bool bFlags = false;
		/// <summary>
		/// 太字
		/// </summary>
		public bool bBold = false;
		/// <summary>
		/// 斜体
		/// </summary>
		public bool bItalics = false;
		/// <summary>
		/// 下線
		/// </summary>
		public bool bUnderLine = false;
		/// <summary>
		/// 打消線
		/// </summary>
		public bool bStrikeOut = false;
		/// <summary>
		/// 中央寄せ
		/// </summary>
		public bool bCenter = false;
		/// <summary>
		/// 組み文字
		/// </summary>
		public bool bKasane = false;
		/// <summary>
		/// 文字幅(JWW)
		/// </summary>
		public double dbShrink = 0.0;
		/// <summary>
		/// 倍率(JWC)
		/// </summary>
		public double dbSpacing = 0.0;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TextModify() {}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">テキスト属性</param>
		public TextModify(TextModify data)
		{
			// Every field is copied one by one. A new field must be added here, or clones lose it.
			this.special	= data.special;
			this.bFlags		= data.bFlags;
			this.bBold 	  	= data.bBold;
			this.bItalics 	= data.bItalics;
			this.bUnderLine	= data.bUnderLine;
			this.bStrikeOut	= data.bStrikeOut;
			this.bCenter	= data.bCenter;
			this.bKasane	= data.bKasane;
			this.dbShrink	= data.dbShrink;
			this.dbSpacing	= data.dbSpacing;
		}
	}

	/// <summary>
	/// 編集した文字・属性の保持(JWW・JWC)
	/// </summary>
	public class ModifyData
	{
		//=====================================================================
		//  フィールド
		//=====================================================================
		private JwFile.JwwMoji	m_Data;
		private TextModify m_Modify;

		//=====================================================================
		//  プロパティ
		//=====================================================================
		public JwFile.JwwMoji m
		{
			get { return this.m_Data; }
		}
		public TextModify d
		{
			get { return this.m_Modify; }
		}
		/// <summary>
		/// Neither constructor sets this, so it starts null, and copies made from another
		/// ModifyData do not carry it over.
		/// </summary>
		public List<Rune>? runes { get; set; }

		//=====================================================================
		//  メソッド
		//=====================================================================

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">編集の情報(クローン)</param>
		public ModifyData(ModifyData data)
		{
			// A new TextModify is built from the source, so editing this one's attributes never
			// changes the source's.
			this.m_Data		= new JwFile.JwwMoji(data.m);
			this.m_Modify	= new TextModify(data.d);
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">編集の情報(クローン)</param>
		public ModifyData(JwFile.JwwMoji data)
		{
			// A new text entry starts with every attribute at its default.
			this.m_Data		= new JwFile.JwwMoji(data);
			this.m_Modify	= new TextModify();
		}
	}
}
