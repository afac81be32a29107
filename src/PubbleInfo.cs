/*
 * Holds bubble layout data. PubbleInfo reads one cell as a color number with an optional dye
 * index, PubbleRowInfo keys each non-empty cell by its column, and PubblePageInfo collects rows
 * under row indices that the caller passes in.
 */
using System.Collections.Generic;

public class PubbleInfo
{
    public int dyeColorIndex;

    public PubbleInfo(string itemString)
    {
        string[] tempItems = itemString.Split(',');
        ColorType = (PubbleColorType)int.Parse(tempItems[0]);
        // Without a second field, dyeColorIndex stays 0.
        if (tempItems.Length > 1)
            dyeColorIndex = int.Parse(tempItems[1]);
    }

    public PubbleColorType ColorType { get; set; }
}

public class PubbleRowInfo
{
    private Dictionary<int, PubbleInfo> m_PubbleRowDic = new Dictionary<int, PubbleInfo>();

    public PubbleRowInfo(string[] rowString)
    {
        for (int i = 0; i < rowString.Length; i++)
        {
            string tempItemString = rowString[i];
            // Empty cells are skipped but keep their column numbers, so {"1", "", "2,3"} yields
            // keys 0 and 2.
            if (tempItemString != string.Empty)
            {
                PubbleInfo addPubbleInfo = new PubbleInfo(tempItemString);
                m_PubbleRowDic.Add(i, addPubbleInfo);
            }
        }
    }

    public Dictionary<int, PubbleInfo> PubbleRowDic
    {
        get { return m_PubbleRowDic; }
        set { m_PubbleRowDic = value; }
    }
}

public class PubblePageInfo
{
    public Dictionary<int, PubbleRowInfo> m_PubblePageDic = new Dictionary<int, PubbleRowInfo>();

    public PubblePageInfo()
    {
    }

    public Dictionary<int, PubbleRowInfo> PubblePageDic
    {
        get { return m_PubblePageDic; }
        set { m_PubblePageDic = value; }
    }

    public void PubblePageAddRowInfo(PubbleRowInfo rowInfo, int rowIndex)
    {
        // Dictionary.Add throws if rowIndex was already added.
        m_PubblePageDic.Add(rowIndex, rowInfo);
    }
}
