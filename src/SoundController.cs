using UnityEngine;

/// <summary>
/// Internal to this assembly; numbering runs from zero in declaration order, ignoring blank lines.
/// </summary>
internal enum SlideType
{
    SLIDE_SHOW_ALL_TYPE,        //移动类型显示全部类型
    SLIDE_OLD_FASTEST_TYPE,     //滑动类型-最快速类型
    SLIDE_OLD_QUICK_TYPE,       //滑动类型-快速类型
    SLIDE_OLD_CONSTANT_TYPE,    //滑动类型-常速类型
    SLIDE_OLD_SLOWLY_TYPE,      //滑动类型-慢速类型

    SLIDE_NEW_QUICK_UP_TYPE,    //滑动类型-极速向上类型
    SLIDE_NEW_QUICK_DOWN_TYPE,  //滑动类型-极速向下类型

    SLIDE_NEW_MID_STOP_TYPE,    //滑动类型-中间停止类型

    SLIDE_PROP_CRUSH_TYPE,      //滑动类型-道具粉碎类型
    SLIDE_PROP_SNOW_TYPE,       //滑动类型-道具冰冻类型

    SLIDE_EFFECT_DISAPPEAR_TYPE,//滑动类型-特效消失类型

    SLIDE_LIMIT_TOPPANEL_UP_TYPE,   //滑动类型-限制顶层面板向上类型
    SLIDE_BOSS2_DOWN_SLIDE_TYPE,    //滑动类型-boss2向下滑动类型

    SLIDE_STOP_SLIDE_TYPE,          //滑动类型-停止滑动类型
    SLIDE_STOP_TUITION_TYPE,        //滑动类型-停止引导类型
}

public enum SoundType
{
    /// <summary>
    /// As value 0, this is the default for any unset SoundType.
    /// </summary>
    EMPTY_SOUND_TYPE,

    PUBBLE_FIRE_TYPE,   //泡泡燃烧类型

    FIRE_SOUND_TYPE,    //火焰燃烧类型
    CRUSH_SOUND_TYPE,   //道具粉碎类型
    SNOW_SOUND_TYPE,    //雪花类型

    THUNDER_SOUND_TYPE,     //闪电类型

    WARNING_SOUND_TYPE,     //警告类型
}
