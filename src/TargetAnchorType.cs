/// <summary>
/// 目标锚点类型
/// </summary>
public enum TargetAnchorType
{
    /// <summary>
    /// Value 0, so an unassigned anchor field defaults to bottom.
    /// </summary>
    UI_BOTTOM_TYPE,     //UI底部类型
    UI_TOP_TYPE,        //UI顶部类型
    UI_CENTER_TYPE,     //UI中心类型
}
