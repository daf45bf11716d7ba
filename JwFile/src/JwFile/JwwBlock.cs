using System;

namespace JwFile
{
    public class JwwBlock : JwwData
    {
        unsafe internal JwwBlock(CDataBlock* p, bool disp) : base((CData*)p, disp) { }

        /// <summary>
        /// A new block insert with default attributes, owned by this wrapper.
        /// </summary>
        unsafe public JwwBlock() : this((CDataBlock*)Module1.NewData(Module1.KIND_BLOCK), false) { }

        /// <summary>
        /// A deep copy of org, owned by this wrapper.
        /// </summary>
        unsafe public JwwBlock(JwwBlock org) : this((CDataBlock*)Module1.CloneData(org.m_pData), false) { }

        /// <summary>
        /// Overwrites this block item's native data with org's.
        /// </summary>
        unsafe public void CopyFrom(JwwBlock org)
        {
            Module1.CopyDataBlock((CDataBlock*)m_pData, (CDataBlock*)org.m_pData);
            GC.KeepAlive(this);
        }

        unsafe internal CDataBlock* m_pBlock => (CDataBlock*)m_pData;

        /// <summary>
        /// Reference point, scales, rotation (radians) and the Number of the JwwDataList inserted.
        /// </summary>
        unsafe public double Start_x { get => m_pBlock->m_DPKijunTen_x; set => m_pBlock->m_DPKijunTen_x = value; }
        unsafe public double Start_y { get => m_pBlock->m_DPKijunTen_y; set => m_pBlock->m_DPKijunTen_y = value; }
        unsafe public double BairitsuX { get => m_pBlock->m_dBairitsuX; set => m_pBlock->m_dBairitsuX = value; }
        unsafe public double BairitsuY { get => m_pBlock->m_dBairitsuY; set => m_pBlock->m_dBairitsuY = value; }
        unsafe public double KaitenKaku { get => m_pBlock->m_radKaitenKaku; set => m_pBlock->m_radKaitenKaku = value; }
        unsafe public int Number { get => m_pBlock->m_nNumber; set => m_pBlock->m_nNumber = value; }

        internal override string GeometryStr()
        {
            return "insert " + Pt(Start_x, Start_y) + " scale " + F(BairitsuX) + "x" + F(BairitsuY) + " angle " + Deg(KaitenKaku) + " block " + Number;
        }
    }
}
