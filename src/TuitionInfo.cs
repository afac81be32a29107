/*
 * Holds one tutorial step parsed from a line of nine comma-separated fields: type, situation and
 * level index; then three "|"-separated lists (texts, player commands, bubble colours); then prop
 * type, prop count and prop icon name.
 */
using UnityEngine;

/// <summary>
/// 引导信息
/// </summary>
public class TuitionInfo {
    public TUITION_TYPE tuitionType;                //引导种类
    public SHOW_SITUATE_TYPE tuitionSituate;        //引导场合
    public int tuitionBarrIndex;                   //引导关卡Index
    public string[] tuitionShowDescs;               //引导进来显示的文本
    public string[] tuitionOrderNames;              //玩家输入命令
    public PubbleColorType[] tuitionBubbleTypes;    //引导时产生的气泡类型

    //奖励前
    public SHOP_PROP_TYPE tuitionPropType;          //道具引导道具类型
    public int tuitionPropNum;                      //个数
    public string tuitionPropIcon;

    public TuitionInfo(string content) {
        // Texts cannot contain commas, since the whole line is split on commas first. A line with
        // fewer than nine fields throws when indexed, and a non-numeric number field throws in
        // int.Parse.
        string[] tmpStrArr = content.Split(',');
        this.tuitionType = (TUITION_TYPE)int.Parse(tmpStrArr[0]);
        this.tuitionSituate = (SHOW_SITUATE_TYPE)int.Parse(tmpStrArr[1]);
        this.tuitionBarrIndex = int.Parse(tmpStrArr[2]);
        // An empty list field leaves its array null rather than empty; TuitionManager checks the
        // bubble array for null before using it.
        if (tmpStrArr[3] != string.Empty) {
            string[] inStrArr = tmpStrArr[3].Split('|');
            this.tuitionShowDescs = new string[inStrArr.Length];
            for (int i = 0; i < inStrArr.Length; i++) {
                // Example: the field "a|b" gives tuitionShowDescs = {"a", "b"}.
                this.tuitionShowDescs[i] = inStrArr[i];
            }
        }
        if (tmpStrArr[4] != string.Empty) {
            string[] inStrArr = tmpStrArr[4].Split('|');
            this.tuitionOrderNames = new string[inStrArr.Length];
            for (int i = 0; i < inStrArr.Length; i++) {
                this.tuitionOrderNames[i] = inStrArr[i];
            }
        }
        if (tmpStrArr[5] != string.Empty) {
            string[] inStrArr = tmpStrArr[5].Split('|');
            this.tuitionBubbleTypes = new PubbleColorType[inStrArr.Length];
            for (int i = 0; i < inStrArr.Length; i++) {
                // Each bubble entry is an integer cast to the colour enum, so "2|0" gives two
                // colours in that order.
                this.tuitionBubbleTypes[i] = (PubbleColorType)int.Parse(inStrArr[i]);
            }
        
        }

        this.tuitionPropType = (SHOP_PROP_TYPE)int.Parse(tmpStrArr[6]);
        this.tuitionPropNum = int.Parse(tmpStrArr[7]);
        this.tuitionPropIcon = tmpStrArr[8];
    }

}
