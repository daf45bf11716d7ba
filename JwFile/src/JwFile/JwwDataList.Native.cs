using System;
using System.Collections.Generic;

namespace JwFile
{
	/// <summary>
	/// A block definition: its number (referred to by JwwBlock.Number), name and own items.
	/// </summary>
	public unsafe partial class JwwDataList
	{
		internal JwwDataList(CDataList* p, bool disp) : base((CData*)p, disp) { }

		/// <summary>
		/// A new empty definition, owned by this wrapper.
		/// </summary>
		public JwwDataList() : this((CDataList*)Module1.NewData(Module1.KIND_LIST), false) { }

		public int Number { get => m_pDataList->m_nNumber; set => m_pDataList->m_nNumber = value; }
		public string Name { get => Module1.GetString(&m_pDataList->m_strName); set => Module1.SetString(&m_pDataList->m_strName, value); }
		/// <summary>
		/// Non-zero when the definition is marked as referenced.
		/// </summary>
		public int Reffered { get => m_pDataList->m_bReffered; set => m_pDataList->m_bReffered = value; }

		/// <summary>
		/// The definition time, UTC, whole seconds.
		/// </summary>
		public DateTime Time
		{
			get => DateTimeOffset.FromUnixTimeSeconds(m_pDataList->m_time).UtcDateTime;
			set => m_pDataList->m_time = (uint)new DateTimeOffset(value.ToUniversalTime()).ToUnixTimeSeconds();
		}

		/// <summary>
		/// Non-owning wrappers of the definition's items, valid while this definition lives.
		/// </summary>
		public List<JwwData> DataList => Module1.WrapList(&m_pDataList->m_DataList);

		/// <summary>
		/// Appends a copy of item to the definition.
		/// </summary>
		public void Add(JwwData item)
		{
			Module1.ListAdd(&m_pDataList->m_DataList, Module1.CloneData(item.m_pData));
			GC.KeepAlive(item);
		}

		/// <summary>
		/// Calls callback with each item in order; returns false when the callback stopped the walk.
		/// </summary>
		public bool EnumerateShape(EnumerateShapeCallback callback)
		{
			foreach (JwwData d in DataList)
				if (!callback(d))
					return false;
			return true;
		}

		internal override string GeometryStr()
		{
			return "block " + Number + " \"" + Name + "\" items " + m_pDataList->m_DataList.m_nCount + " referenced " + Reffered
				+ " time " + Time.ToString("yyyy-MM-dd HH:mm:ss");
		}
	}
}
