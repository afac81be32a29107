public static class ConstantValue
{
    //染色弹珠的图片名, 在 DyeColorImage/ 下, 按染色序号 1..7
    public static readonly string[] DyeColorNames = { "ranse_huang", "ranse_cheng", "ranse_qing", "ranse_zi", "ranse_lan", "ranse_lv", "ranse_hong" };
}
