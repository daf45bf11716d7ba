/*
 * Splits a text record into styled, positioned pieces, and expands two- and three-character
 * placeholder keys into dates, times, file details, memo text and scale strings. ModifyString
 * first looks for a trailing run of dots (spread spacing) or a trailing '^' plus digit (shrink).
 * CheckModify then splits the runes at '^' control codes: ConvModify updates one shared working
 * record, and AddString copies each finished piece into m_vString. PointModify walks that list,
 * resizing special pieces and computing each piece's rotated start point, so vList should be read
 * only after ModifyString returns true. ConvUmekomi runs separately, trying ConvKeyType1 to
 * ConvKeyType5 in turn, which share ConvValue for number padding and the era table for
 * Japanese-year dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JwViewer;

public class JwModifyString
{
    //	文字列処理を行うかチェック用
    private List<ModifyData> m_vString;
    /// <summary>
    /// Whether '^' codes are interpreted. It is set true at the start of each ModifyString, set
    /// false by "^*", and set true again by "^^".
    /// </summary>
    private bool m_bCtrl;
	//	空白調整用
	private const string EVEN_HALF_STR = "･";
	private const string EVEN_FULL_STR = "・";
	/// <summary>
	/// If the text starts with these three runes, UniformSpacing skips spacing adjustment entirely.
	/// </summary>
	private const string EVEN_EXCL_STR = "･･・";
    //	埋め込み用
    private readonly char[] s_vUmekomiKey = { 'Y', 'y', 'm', 'd', 'J', 'j', 'H', 'h', 'n', 'N', 'M', 'S', 's', 'w', 'T', 'F', 'f' };
    /// <summary>
    /// Indexed by (int)DayOfWeek, which starts at Sunday = 0.
    /// </summary>
    private readonly string[] s_vWeekJP = { "日", "月", "火", "水", "木", "金", "土" };			// 0:日 1:月 2:火 3:水 4; 木 5:金 6:土
    private readonly string[] s_vWeekEN = { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" };	// 0:SUN 1:MON 2:TUE 3:WED 4:THU 5:FRI 6:SAT
	/// <summary>
	/// Indexed by Month - 1, so January maps to index 0.
	/// </summary>
	private readonly string[] s_vMonthEN = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };
    //	元号制定日（和年算出時に使用）降水のものから並べる
    private readonly GENGO[] g_gengo = new GENGO[]  {
                             new GENGO() { start =  20190501, name = "令和" },
                             new GENGO() { start =  19890108, name = "平成" },
                             new GENGO() { start =  19261225, name = "昭和" },
                             new GENGO() { start =  19120730, name = "大正" },
                             new GENGO() { start =  18680125, name = "明治" },
                                   };

    public JwModifyString()
    {
        m_vString = new List<ModifyData>();
        m_bCtrl = false;
    }

    //	変数埋め込み用
    public bool ConvUmekomi(string key, out string str)
    {
        str = string.Empty;

        if (key.Length < 2)
        {
            return false;
        }

        if (3 < key.Length)
        {
            return false;
        }

        if ('$' == key[0] || '&' == key[0] || '%' == key[0]
         || '_' == key[0] || '=' == key[0])
        {
            for (int i = 0; i < s_vUmekomiKey.Length; i++)
            {
                if (key[1] == s_vUmekomiKey[i])
                {
                    if (ConvKeyType1(key, out str))
                        return true;
                    if (ConvKeyType2(key, out str))
                        return true;
                    if (ConvKeyType3(key, out str))
                        return true;
                    if (ConvKeyType4(key, out str))
                        return true;
                    if (ConvKeyType5(key, out str))
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Entry point: returns false for empty text or when no pieces result; otherwise fills
    /// m_vString with positioned pieces. Spacing and shrink are checked in that order, and only one
    /// of them applies to a given text.
    /// </summary>
    public bool ModifyString(ModifyData str)
    {
        if (string.IsNullOrEmpty(str.m.Text))
        {
            return false;
        }

        m_vString.Clear();
        m_bCtrl = true;
		// Works on a copy, so the caller's record keeps its original text, sizes and flags; these
		// are later used as defaults and for width lookups.
		ModifyData tmp = new ModifyData(str);
        // Works in runes rather than chars, so a surrogate pair counts as one element.
        tmp.runes = str.m.Text.EnumerateRunes().ToList();

        //	空白調整処理
        int iSps, nLen;
		if (UniformSpacing(tmp, out iSps, out nLen))
        {
            // nLen is the index just after the kept text, so repeated removal at that index drops
            // exactly the trailing dots. Example: "ABC・・" gives nLen = 3 and iSps = 2, leaving
            // "ABC".
            for (int i = 0; i < iSps; i++)
            {
                tmp.runes.RemoveAt(nLen);
            }

            string strTmp = string.Empty;
            for (int i = 0; i < nLen; i++)
            {
                strTmp += tmp.runes[i].ToString();
            }
			tmp.m.Text = strTmp;

            // When Kankaku is exactly 0.01, the dots are still stripped but no spacing value is
            // stored.
            if (0.01 != str.m.Kankaku)
            {
                // Bit 32 of Flag marks vertical text (PointModify treats it the same way), so the
                // character height is the advance size there.
                double dbW = (str.m.Flag & 32) != 0 ? str.m.SizeH : str.m.SizeW;
                double dbSps = EvenModify(iSps, dbW, str.m.Kankaku, strTmp);
				tmp.d.special = SPECIALSTR.SPACING;
                tmp.d.dbSpacing = dbSps;
            }
        }

        //	均等縮小処理
        else if (UniformShrink(tmp))
        {
            // The last rune is the digit already validated by UniformShrink (1 to 9). The two
            // removals that follow drop that digit and the '^' before it.
            int iShrink = tmp.runes[tmp.runes.Count - 1].ToString()[0] - '0';
            tmp.runes.RemoveAt(tmp.runes.Count - 1);
            tmp.runes.RemoveAt(tmp.runes.Count - 1);

            int iLen = tmp.runes.Count;
            int iLen2 = iLen - iShrink;

            // If the digit exceeds the remaining rune count, no shrink is recorded, but the two
            // runes are already gone from runes, which is what CheckModify reads.
            if (0 <= iLen2)
            {
                int iWidth = 0;
                tmp.m.Text = string.Empty;
                for (int i = 0; i < iLen; i++)
                {
                    iWidth += Helpers.IsHalfWidth(tmp.runes[i].ToString()[0]) ? 1 : 2;
                    tmp.m.Text += tmp.runes[i].ToString();
                }
                tmp.d.special = SPECIALSTR.SHRINK;
                // Width is counted in half-width units (full-width counts 2). Example: four
                // full-width characters with "^2" give iWidth = 8 and a factor of (8 - 2) / 8 =
                // 0.75.
                tmp.d.dbShrink = (double)(iWidth - iShrink) / iWidth;
            }
        }

        CheckModify(tmp);

        // An empty list means nothing printable remained after control codes were removed.
        if (m_vString.Count == 0)
        {
            return false;
        }

        //	空白調整リテイク
        if (SPECIALSTR.SPACING == tmp.d.special)
        {
            string strTmp = string.Empty;
            foreach (var data in m_vString)
            {
                strTmp += data.m.Text;
            }

            double dbW = (str.m.Flag & 32) != 0 ? str.m.SizeH : str.m.SizeW;
            double dbSps = EvenModify(iSps, dbW, str.m.Kankaku, strTmp);
            
            foreach (var data in m_vString)
            {
                data.d.dbSpacing = dbSps;
            }
        }

        PointModify(tmp);

        return true;
    }

    public List<ModifyData> vList
    {
        get { return m_vString; }
    }

    /// <summary>
    /// Splits runes into pieces at each accepted '^' code. The text gathered before a code is
    /// flushed with AddString, then ConvModify applies the code to the working record for the
    /// following text. A code ConvModify rejects is kept literally as '^' plus its key. A lone '^'
    /// as the last rune is also kept, because each check needs a following rune.
    /// </summary>
    private bool CheckModify(ModifyData str)
    {
        if (str.runes == null)
        {
            return false;
        }

		ModifyData tmp = new ModifyData(str);
        tmp.m.Text = string.Empty;

        for (int i = 0; i < str.runes.Count; i++)
        {
            if (i + 1 < str.runes.Count)
            {
                // "^^" is kept as literal text and turns code parsing back on after "^*". The
                // index then points past the pair, and the character there goes through the normal
                // checks below.
                if ('^' == str.runes[i].ToString()[0])
                {
                    if ('^' == str.runes[i+1].ToString()[0])
                    {
                        i++;
                        i++;
                        tmp.m.Text += "^^";
                        m_bCtrl = true;
                        if (str.runes.Count <= i)
                        {
                            break;
                        }
                    }
                }
            }

            if (m_bCtrl)
            {
                if (i + 1 < str.runes.Count)
                {
                    if ('^' == str.runes[i].ToString()[0])
                    {
                        AddString(tmp, str);

                        // Advances to the key character; ConvModify may move the index further for
                        // keys that take arguments, and the loop's own increment then steps past
                        // them.
                        i++;
                        if (ConvModify(tmp, ref i, str))
                        {
                            continue;
                        }
                        else
                        {
                            tmp.m.Text += '^';
                            tmp.m.Text += str.runes[i].ToString();
                            continue;
                        }
                    }
                }
            }

            tmp.m.Text += str.runes[i].ToString();
        }

        AddString(tmp, str);
        return 0 < m_vString.Count;
    }

    /// <summary>
    /// Applies one control key to tmp, the working record that persists across pieces. Style flags,
    /// pen color and font stay in force until changed, because AddString resets only text, special,
    /// sizes and spacing. Keys u, d, c, o, n and w consume the following rune(s) as a one-piece
    /// special and flush it immediately. Keys b and B only mark the special for whatever text
    /// follows, up to the next flush. On false the index must point at the key again, so the caller
    /// can emit it literally.
    /// </summary>
    private bool ConvModify(ModifyData tmp, ref int i, ModifyData str)
    {
        if (str.runes == null)
        {
            return false;
        }

        int iRunes = str.runes.Count;
        char key = str.runes[i].ToString()[0];

        switch (key)
        {
            case '!': tmp.d.bBold = true; break;
            case '/': tmp.d.bItalics = true; break;
            case '_': tmp.d.bUnderLine = true; break;
            case '-': tmp.d.bStrikeOut = true; break;

            case '$':
                if (i + 1 < iRunes)
                {
                    i++;
                    char key2 = str.runes[i].ToString()[0];
                    switch(key2)
                    {
                        case '1': tmp.m.PenColor = 1; break;
                        case '2': tmp.m.PenColor = 2; break;
                        case '3': tmp.m.PenColor = 3; break;
                        case '4': tmp.m.PenColor = 4; break;
                        case '5': tmp.m.PenColor = 5; break;
                        case '6': tmp.m.PenColor = 6; break;
                        case '7': tmp.m.PenColor = 7; break;
                        case '8': tmp.m.PenColor = 8; break;
                        case '9': tmp.m.PenColor = 9; break;
                        // A non-digit after '$' steps back to '$' and rejects, so "^$x" stays as
                        // literal text.
                        default:
                            i--;
                            return false;
                    }
                }
                break;

            case '#':
                tmp.d.bBold = false;
                tmp.d.bItalics = false;
                tmp.d.bUnderLine = false;
                tmp.d.bStrikeOut = false;
                break;

            case '\\': tmp.m.FontName = "ＭＳ ゴシック"; break;

            // Restores the font of the source record, undoing an earlier "^\".
            case '&':
                {
                    tmp.m.FontName = str.m.FontName;
                }
                break;

            // Restores the source pen color and flag and clears all styles. If "^B", "^b", "^n" or
            // "^w" follows immediately, those two runes are copied into the text as literal
            // characters instead of being parsed.
            case '%':
                tmp.m.PenColor = str.m.PenColor;
                tmp.m.Flag = str.m.Flag;
                tmp.d.bBold = false;
                tmp.d.bItalics = false;
                tmp.d.bUnderLine = false;
                tmp.d.bStrikeOut = false;

                if (i + 2 < iRunes)
                {
                    if ('^' == str.runes[i+1].ToString()[0])
                    {
                        char key2 = str.runes[i+2].ToString()[0];

                        switch (key2)
                        {
                            case 'B': //	取り消し線
                            case 'b': //	アンダーライン
                            case 'n': //	文字伏字
                            case 'w': //	二分下付き
                                tmp.m.Text += str.runes[i+1].ToString();
                                tmp.m.Text += str.runes[i+2].ToString();
                                i+=2;
                                break;
                        }
                    }
                }
                break;

            // Stops code parsing for the rest of the text unless a later "^^" turns it back on.
            case '*': m_bCtrl = false; break;

            case 'u':   //	上付き
                if (i + 1 < iRunes)
                {
                    i++;
                    tmp.m.Text += str.runes[i].ToString();
                    tmp.d.special = SPECIALSTR.UPPER;
                    AddString(tmp, str);
                }
                break;

            case 'd':   //	下付き
                if (i + 1 < iRunes)
                {
                    i++;
                    tmp.m.Text += str.runes[i].ToString();
                    tmp.d.special = SPECIALSTR.DOWN;
                    AddString(tmp, str);
                }
                break;

            case 'c':   //	中央付き
                if (i + 1 < iRunes)
                {
                    i++;
                    tmp.m.Text += str.runes[i].ToString();
                    tmp.d.special = SPECIALSTR.CENTER;
                    AddString(tmp, str);
                }
                break;

            case 'o':   //  １分重ね
                if (i + 1 < iRunes)
                {
                    i++;
                    tmp.m.Text += str.runes[i].ToString();
                    tmp.d.special = SPECIALSTR.C1_KASANE;
                    AddString(tmp, str);
                }
                break;
            
            // Takes up to two following characters. They become an overlay piece only if all of
            // them are half-width; otherwise the index and text are rewound by the number taken,
            // and false makes the caller emit "^w" literally. Only the first UTF-16 unit of each
            // rune is kept.
            case 'w':   //  ２分重ね
                if (i + 1 < iRunes)
                {
                    i++;
                    string strTmp = tmp.m.Text;
                    tmp.m.Text += str.runes[i].ToString()[0];
                    char c1 = str.runes[i].ToString()[0];
                    char c2 = '\0';

                    int iCount = 1;
                    if (i + 1 < iRunes)
                    {
                        i++;
                        c2 = str.runes[i].ToString()[0];
                        tmp.m.Text += str.runes[i].ToString()[0];
                        iCount = 2;
                    }

                    if ((1 == iCount && Helpers.IsHalfWidth(c1)) ||
                        (2 == iCount && Helpers.IsHalfWidth(c1) && Helpers.IsHalfWidth(c2)))
                    {
                        tmp.d.special = SPECIALSTR.C2_KASANE;
                        AddString(tmp, str);
                    }
                    else
                    {
                        i -= iCount;
                        tmp.m.Text = strTmp;
                        return false;
                    }
                }
                break;

            case 'b':   //	下付き１文字重ね
                tmp.d.special = SPECIALSTR.B1_KASANE;
                break;

            case 'B':   //	下付き２文字重ね
                tmp.d.special = SPECIALSTR.B2_KASANE;
                break;

            case 'n':   //  伏字
                if (i + 1 < iRunes)
                {
                    tmp.d.special = SPECIALSTR.B3_KASANE;
                    i++;
                    tmp.m.Text += str.runes[i].ToString();
                    AddString(tmp, str);
                }
                break;

            default:
                return false;
        }

        return true;
    }

    //	均等縮小処理チェック
    private bool UniformShrink(ModifyData str)
    {
        if (str.runes == null)
        {
            return false;
        }

        int i = str.runes.Count - 2;
        if (i < 2 || '^' != str.runes[i].ToString()[0])
        {
            return false;
        }

        int iLast = str.runes[i+1].ToString()[0] - '0';
        if (iLast < 1 || iLast > 9)
        {
            return false;
        }

        return true;
    }

    //	空白調整処理チェック
    private bool UniformSpacing(ModifyData str, out int iSps, out int nLen)
    {
        iSps = 0;
        nLen = 0;

        if (str.runes == null)
        {
            return false;
        }

        nLen = str.runes.Count;
        if (nLen <= 2)
        {
            return false;
        }

		if (EVEN_EXCL_STR == str.runes[0].ToString() + str.runes[1].ToString() + str.runes[2].ToString())
        {
            return false;
        }

		int nLen1 = 0;
		for (int i = nLen - 1 ; 0 < i ; i--)
		{
			if (EVEN_HALF_STR == str.runes[i].ToString())
			{
				if (i == nLen - 1)
				{
					iSps++;
					nLen1 = i;
					continue;
				}
			}
			else if (EVEN_FULL_STR == str.runes[i].ToString())
			{
				iSps++;
				nLen1 = i;
				continue;
			}
			break;
		}

		// Dots must be fewer than the runes left in front of them, so surplus dots are handed back
		// to the kept text. Example: "AB・・" gives iSps 2 then 1 and nLen 3, so the text becomes
		// "AB・" with one spacing unit.
		while (nLen - iSps <= iSps)
		{
			iSps--;
            nLen1++;
		}
		nLen = nLen1;

        return 0 < iSps && 2 < nLen;
    }

    //	空白調整算出
    private double EvenModify(int iSps, double width, double kankaku, string strTmp)
    {
        double dbSps = 0;
        int iCount = strTmp.Length;

        if (2 < iSps || 1 < iCount)
        {
            dbSps = width * iSps + kankaku * (iSps % 2 != 0 ? iSps + 1 : iSps);
            if (1 < iCount)
            {
                int iLen = 0;
                bool bHalf = false;

                // Counts half-width units (full-width counts 2). The decrements after the loop
                // remove the last character's own width, leaving the span between first and last
                // character starts.
                for (int i = 0; i < iCount; i++)
                {
                    bHalf = Helpers.IsHalfWidth(strTmp[i]);
                    if (!bHalf)
                    {
                        iLen++;
                    }
                    iLen++;
                }
                iLen--;
                if (!bHalf)
                {
                    iLen--;
                }

                dbSps /= iLen / 1.8;
            }
        }

        return dbSps;
    }

    /// <summary>
    /// Lays out pieces along the baseline in an unrotated frame, then rotates each piece's first
    /// character about the original start point. start is the running pen position. ptS is the
    /// start of the most recently laid character, which overlay specials anchor to. startL saves
    /// the position before a special, so the cross-axis offset can be undone afterward. Sizes,
    /// Kankaku and start points in m_vString are overwritten here.
    /// </summary>
    private void PointModify(ModifyData str)
    {
        bool bTate = (str.m.Flag & 32) != 0;
        System.Windows.Point center = new System.Windows.Point(str.m.Start_x, str.m.Start_y);
        System.Windows.Point ptS = center;
        System.Windows.Point start = center;
        System.Windows.Point startL = center;

        bool bHalf = false;

        // Vertical text runs along the rotated axis plus 90 degrees.
        double angle = Helpers.DegToRad(bTate ? str.m.Kakudo + 90 : str.m.Kakudo);

        foreach (var data in m_vString)
        {
            int iCount = data.m.Text.Length;

            if (data.d.special != SPECIALSTR.NONE)
            {
                startL = start;

                switch(data.d.special)
                {
                    case SPECIALSTR.UPPER:
                        {
                            data.m.SizeW *= 0.7;
                            data.m.SizeH *= 0.5;

                            if (bTate)
                            {
                                start.X += data.m.SizeW * 0.6;
                            }
                            else
                            {
                                start.Y += data.m.SizeH * 0.9;
                            }
                        }
                        break;

                    case SPECIALSTR.DOWN:
                        {
                            data.m.SizeW *= 0.7;
                            data.m.SizeH *= 0.7;
                            data.m.Kankaku = 0;
                        }
                        break;

                    case SPECIALSTR.CENTER:
                        {
                            data.m.SizeH *= 0.5;

                            if (bTate)
                            {
                                start.X += data.m.SizeW * 0.5;
                            }
                            else
                            {
                                start.Y += data.m.SizeH * 0.5;
                            }
                        }
                        break;

                    case SPECIALSTR.C1_KASANE:
                        {
                            data.m.SizeW *= 0.6;
                            data.m.SizeH *= 0.6;

                            if (bTate)
                            {
                                start.X = ptS.X + data.m.SizeW * 0.3;
                                start.Y = ptS.Y - data.m.SizeH * 0.3;
                            }
                            else
                            {
                                start.X = ptS.X + data.m.SizeW * 0.3;
                                start.Y = ptS.Y + data.m.SizeH * 0.3;
                            }
                            data.d.bCenter = true;
                            data.m.Kankaku = 0;
                        }
                        break;

                    case SPECIALSTR.C2_KASANE:
                        {
                            data.m.SizeW *= 0.5;
                            data.m.SizeH *= 0.5;

                            if (bTate)
                            {
                                start.X = ptS.X + data.m.SizeW * 0.4;
                                start.Y = ptS.Y - data.m.SizeH * 0.4;
                            }
                            else
                            {
                                start.X = ptS.X + data.m.SizeW * 0.4;
                                start.Y = ptS.Y + data.m.SizeH * 0.4;
                            }
                            data.m.Kankaku = 0;
                        }
                        break;

                    case SPECIALSTR.B1_KASANE:
                        {
                            if (bTate)
                            {
                                start.Y = ptS.Y - data.m.SizeH * 0.24;
                            }
                            else
                            {
                                start.X = ptS.X + data.m.SizeW * 0.24;
                            }
                            
                            data.m.Kankaku = 0;
                        }
                        break;

                    case SPECIALSTR.B2_KASANE:
                        {
                            if (bTate)
                            {
                                start.Y = ptS.Y - data.m.SizeH * 0.14;
                            }
                            else
                            {
                                start.X = ptS.X + data.m.SizeW * 0.14;
                            }
                            data.m.Kankaku = 0;
                        }
                        break;

                    case SPECIALSTR.B3_KASANE:
                        {
                            if (bTate)
                            {
                                data.d.bKasane = true;
                                start.Y = ptS.Y;
                            }
                            else
                            {
                                start.X = ptS.X;
                            }
                        }
                        break;
                }
            }

            // Negative spacing narrows the character cell itself; positive spacing is added to the
            // advance outside the cell.
            double space = data.m.Kankaku + data.d.dbSpacing;

            double w = data.m.SizeW;
            double h = data.m.SizeH;
            if (space < 0)
            {
                if (bTate)
                {
                    h += space;
                }
                else
                {
                    w += space;
                }
            }

            double w2 = w;
            double wOut = 0;
            double h2 = h;
            double hOut = 0;

            if (0 < space)
            {
                if (bTate)
                {
                    hOut = space;
                }
                else
                {
                    wOut = space;
                }
            }

            double cellW = w2 + wOut;
            double cellH = h2 + hOut;
            double wH = cellW / 2;
            double hH = cellH / 2;

            for (int i = 0; i < iCount; i++)
            {
                bHalf = Helpers.IsHalfWidth(data.m.Text[i]);
                ptS = start;

                if (0 == i)
                {
                    System.Windows.Point s = Helpers.Rotate(start, center, angle);
                    //  文字列の大きさを調整した後に回転
                    if (bTate)
                    {
                        //  上付き軸設定
                        if (SPECIALSTR.UPPER == data.d.special)
                        {
                            s = Helpers.Rotate(new System.Windows.Point(start.X, start.Y + (data.m.SizeH / 0.5)), center, angle);
                        }

                        //  重ね補正
                        if (data.d.bKasane)
                        {
                            s = Helpers.Rotate(new System.Windows.Point(start.X + (w2 / 2), start.Y), center, angle);
                            start.Y += h2 / 2;
                        }
                    }

                    if (bHalf && data.d.bCenter && 1 == data.m.Text.Length)
                    {
                        s.X += w2 / 4;
                    }

                    data.m.Start_x = s.X;
                    data.m.Start_y = s.Y;
                }

                if (bTate)
                {
                    // Half-width characters advance half a cell; vertical text moves down, so Y
                    // decreases.
                    start.Y -= bHalf ? hH : cellH;
                }
                else
                {
                    start.X += bHalf ? wH : cellW;
                }

                //  重ね補正必要であれば
                if (SPECIALSTR.C1_KASANE == data.d.special ||
                    SPECIALSTR.C2_KASANE == data.d.special)
                {
                    start = startL;
                }
            }

            // special is reset to NONE here, so callers reading vList see only the adjusted sizes
            // and positions, not the kind of special.
            if (data.d.special != SPECIALSTR.NONE)
            {
                data.d.special = SPECIALSTR.NONE;
                if (bTate)
                {
                    start.X = startL.X;
                }
                else
                {
                    start.Y = startL.Y;
                }
            }
        }
    }

    //	文字列置き換え（ラインデータ等）
    private bool ConvKeyType1(string key, out string str)
    {
		str = string.Empty;
		
        if (2 != key.Length)
        {
            return false;
        }

        if ('$' != key[0] && '&' != key[0] && '%' != key[0])
        {
            return false;
        }

        DateTime now = DateTime.Now;

        switch(key[1])
        {
			case 'Y':   return ConvValue(key[0], out str, ConvWareki(now));
			case 'y':   return ConvValue(key[0], out str, now.Year % 100);
			case 'm':   return ConvValue(key[0], out str, now.Month);
			case 'd':   return ConvValue(key[0], out str, now.Day);
			case 'J':	ConvWareki(now, out str); break;
			case 'j':	str = $"{now.Year}/{now.Month,2}/{now.Day,2}";	break;
			case 'H':   return ConvValue(key[0], out str, now.Hour);
			case 'h':	{ int hour = now.Hour; return ConvValue(key[0], out str, hour < 12 ? hour : hour - 12); }
			case 'n':	ConvAMPM(now, out str, false);					break;
			case 'N':	ConvAMPM(now, out str, true);						break;
			case 'M':   return ConvValue(key[0], out str, now.Minute);
			case 'S':   return ConvValue(key[0], out str, now.Second);
            case 'w':   str = s_vWeekJP[(int)now.DayOfWeek];                break;
			// DrawTime is taken as seconds. Example: 3725 gives "1 : 2", whole hours then the
			// unpadded minute part.
			case 'T':	{ TimeSpan ts = new TimeSpan(0, 0, DrawContext.DrawTime); str = $"{(int)ts.TotalHours} : {ts:%m}";	}	break;
			case 'F':	str = DrawContext.FilePath;										break;

			case 'f':
				if ('$' == key[0] || '&' == key[0])
				{
					str = System.IO.Path.GetFileNameWithoutExtension(DrawContext.FilePath);
				}
				else if ('%' == key[0])
				{
					str = System.IO.Path.GetFileName(DrawContext.FilePath);
				}
				break;

			default: return false;
		}

		return true;
    }

	//	文字列置き換え（ファイル更新日時）
	private bool ConvKeyType2(string key, out string str)
	{
		str = string.Empty;
		
		if (2 != key.Length)
		{
			return false;
		}

		if ('=' != key[0] && '_' != key[0])
		{
			return false;
		}

		try
		{
			System.IO.FileInfo fi = new System.IO.FileInfo(DrawContext.FilePath);

			switch(key[1])
			{
				case 'Y':
					int jp = ConvWareki(fi.LastWriteTime);
					// Dates before the oldest era give -1, which fails instead of printing a
					// negative year.
					if (jp < 0) { return false; }
					return ConvValue(key[0], out str, jp);

				case 'y':   return ConvValue(key[0], out str, fi.LastWriteTime.Year % 100);
				case 'm':   return ConvValue(key[0], out str, fi.LastWriteTime.Month);
				case 'd':   return ConvValue(key[0], out str, fi.LastWriteTime.Day);
				case 'w':   str = s_vWeekJP[(int)fi.LastWriteTime.DayOfWeek];							break;
				case 'H':   return ConvValue(key[0], out str, fi.LastWriteTime.Hour);
				case 'h':	{ int h = fi.LastWriteTime.Hour; return ConvValue(key[0], out str, h < 12 ? h : h - 12); }
				case 'M':   return ConvValue(key[0], out str, fi.LastWriteTime.Minute);
				case 'S':   return ConvValue(key[0], out str, fi.LastWriteTime.Second);
				case 'n':	ConvAMPM(fi.LastWriteTime, out str, false);									break;
				case 'N':	ConvAMPM(fi.LastWriteTime, out str, true);									break;
				case 'F':	str = fi.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss");						break;
				case 'f':	str = fi.LastWriteTime.ToString("yyyy/MM/dd");								break;

				default: return false;
			}
		}
		catch (Exception)
		{
			return false;
		}

        return true;
	}

	//	文字列置き換え（ファイル更新日時３）
	private bool ConvKeyType3(string key, out string str)
	{
		str = string.Empty;

		if (3 != key.Length)
		{
			return false;
		}

		if ('=' != key[0] && '_' != key[0])
		{
			return false;
		}

		try
		{
			System.IO.FileInfo fi = new System.IO.FileInfo(DrawContext.FilePath);

			switch(key[1])
			{
				case 'm': if ('a' != key[2])	{ return false; }    str = s_vMonthEN[fi.LastWriteTime.Month-1];    break;
				case 'w': if ('a' != key[2])	{ return false; }    str = s_vWeekEN[(int)fi.LastWriteTime.DayOfWeek];      break;

				default: return false;
			}
		}
		catch (Exception)
		{
			return false;
		}

		return true;
	}

    //	文字列置き換え（英数子文字帯）
    private bool ConvKeyType4(string key, out string str)
    {
		str = string.Empty;

        if (3 != key.Length)
        {
            return false;
        }

        if ('$' != key[0] && '&' != key[0] && '%' != key[0])
        {
            return false;
        }

        DateTime now = DateTime.Now;

        switch (key[1])
        {
			case 'm':	if ('a' != key[2])	{ return false; }	str = s_vMonthEN[now.Month-1];	break;
			case 'w':	if ('a' != key[2])	{ return false; }	str = s_vWeekEN[(int)now.DayOfWeek];	break;
			case 'J':
			case 'j':
				if ('J' != key[1])
				{
					ConvWareki(now, out str);
				}
				else
				{
					str = now.ToString("yyyy/M/d");
				}

				switch (key[2])
				{
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9': break;
					default: return false;
				}
				break;

			default: return false;
		}

		return true;
    }

    //	文字列置き換え（縮尺時間）
    private bool ConvKeyType5(string key, out string str)
    {
		str = string.Empty;

        if (3 != key.Length)
        {
            return false;
        }

        if ('%' != key[0])
        {
            return false;
        }

		int iSclTate = 1;
        string strSclYoko = "1";
        
        if ('S' == key[1] || 's' == key[1])
        {
            int iSclTmp = 1;
            double dbScale = DrawContext.WriteScale;
            if (dbScale < 1 && 0 < dbScale)
            {
                iSclTmp = (int)Math.Round(1 / dbScale * 10);
				}
				else
				{
				iSclTate = (int)(dbScale <= 0 ? 1 : dbScale);
            }

            if (1 < iSclTmp)
            {
                if (iSclTmp % 10 != 0)
                {
                    strSclYoko = (iSclTmp/10).ToString() + "." + (iSclTmp%10).ToString();
                }
                else
                {
                    strSclYoko = (iSclTmp/10).ToString();
                }
            }
        }

        switch(key[1])
		{
			//	所用時間分
			case 'm':
				switch(key[2])
				{
					//	所用時間（左側）
					case '1':
						{
							str = DrawContext.Memo;
							int i = str.IndexOf('\n');
							// A newline at index 0 counts as no split, so "m1" returns the whole
							// memo and "m2" returns empty.
							if (0 < i)
							{
								str = str.Substring(0, i).TrimEnd();
							}
						}
						break;
					//	所用時間（右側）
					case '2':
						{
							str = DrawContext.Memo;
							int i = str.IndexOf('\n');
							if (0 < i)
							{
								str = str.Substring(i + 1).TrimEnd();
							}
							else
							{
								str = string.Empty;
							}
						}
						break;
					//	所用時間（改行なし）
					case 'm':
						str = DrawContext.Memo;
						str = str.Replace('\r', ' ');
						str = str.Replace('\n', ' ');
						break;

					default: return false;
				}
				break;

			//	縮尺分子分母
			case 'S':
				switch(key[2])
				{
					case 'P':
					case 'S':
					case 's':
						str = strSclYoko + "/" + iSclTate;
						break;

					default: return false;
				}
				break;

			//	縮尺分子
			case 's':
				switch(key[2])
				{
					case 'P':
					case 'p':
					case 's':
						str = strSclYoko;
						break;

					default: return false;
				}
				break;

			default: return false;
		}

		return true;
    }

	//	文字列変換
	private bool ConvValue(char key, out string str, int value)
	{
		str = string.Empty;

		switch(key)
		{
			case '$':	str = (value < 10 ? $"{value} " : $"{value}");	break;
			case '&':
			case '_':	str = $"{value,2}";								break;			//	２桁揃え（スペース）
			case '%':
			case '=':	str = $"{value:D2}";							break;			//	ゼロフィット

			default:	return false;
		}

		return true;
	}

    //	午前・午後
    private void ConvAMPM(DateTime time, out string str, bool bJPN)
    {
        if (bJPN)
        {
            str = time.Hour < 12 ? "前" : "後";
            return;
        }

        str = time.Hour < 12 ? "AM" : "PM";
    }

    //	和年算出
    private void ConvWareki(DateTime time, out string wstr) 
    {
        wstr = string.Empty;
        
        int year  = time.Year;
        int month = time.Month;
        int day   = time.Day;

		/*
		元号	期間	変数をわかりやすく言い換えた記述
		明治	1868年（明治元年）～1912年（明治45年）	明治1年～明治45年　ただし、明治6年1月3日前は0年～45年
		大正	1912年（大正元年）～1926年（大正15年）	大正1年～大正15年
		昭和	1926年（昭和元年）～1989年（昭和64年）	昭和1年～昭和64年
		平成	1989年（平成元年）～2019年（平成31年）	平成1年～平成31年
		令和	2019年（令和元年）～	令和1年～
		*/	  
        int kCount = g_gengo.Length;
        int kIndex = 0;

        int i = year * 10000 + month * 100 + day;
        for (kIndex = 0; kIndex < kCount; kIndex++)
        {
            if (i >= g_gengo[kIndex].start)
            {
                break;
            }
        }

        if (kIndex < kCount)
        {
            int wYear = year - g_gengo[kIndex].start / 10000 + 1;
            if (1 == wYear) {
                wstr = $"{g_gengo[kIndex].name}元年{month,2}月{day,2}日";
            }
            else {
                wstr = $"{g_gengo[kIndex].name}{wYear}年{month,2}月{day,2}日";
            }
        }
        else {
            wstr = time.ToString("yyyy/MM/dd");
        }
    }

	/// <summary>
	/// Returns only the era year by the same lookup, or -1 when the date precedes every era.
	/// </summary>
	private int ConvWareki(DateTime time)
	{
		int year  = time.Year;
		int month = time.Month;
		int day   = time.Day;

		/*
		元号	期間	変数をわかりやすく言い換えた記述
		明治	1868年（明治元年）～1912年（明治45年）	明治1年～明治45年　ただし、明治6年1月3日前は0年～45年
		大正	1912年（大正元年）～1926年（大正15年）	大正1年～大正15年
		昭和	1926年（昭和元年）～1989年（昭和64年）	昭和1年～昭和64年
		平成	1989年（平成元年）～2019年（平成31年）	平成1年～平成31年
		令和	2019年（令和元年）～	令和1年～
		*/	  
		int kCount = g_gengo.Length;
		int kIndex = 0;

		int i = year * 10000 + month * 100 + day;
		for (kIndex = 0 ; kIndex < kCount ; kIndex++)
		{
			if (i >= g_gengo[kIndex].start)
			{
				break;
			}
		}

		if (kIndex < kCount)
		{
            return year - g_gengo[kIndex].start / 10000 + 1;
		}

        return -1;
    }

	private struct GENGO
    {
        public int start;
        public string? name;
    }

    /// <summary>
    /// Flushes the working record as a new list entry unless its text is empty. It then resets the
    /// text, special, sizes and Kankaku to the source values, so one-piece specials do not spill
    /// into later text. Style flags, pen color and font are left as they are and carry over to the
    /// next piece.
    /// </summary>
    private void AddString(ModifyData tmp, ModifyData str)
    {
        if (string.IsNullOrEmpty(tmp.m.Text))
        {
            return;
        }

        m_vString.Add(new ModifyData(tmp));
        tmp.d.special = SPECIALSTR.NONE;
        tmp.m.Text = string.Empty;
        tmp.m.SizeW = str.m.SizeW;
        tmp.m.SizeH = str.m.SizeH;
        tmp.m.Kankaku = str.m.Kankaku;
    }
}
