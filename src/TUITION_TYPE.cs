/// <summary>
/// 功能引导类型
/// </summary>
public enum TUITION_TYPE
{
    /// <summary>
    /// Value 0, so an unset TUITION_TYPE equals this member; each value follows declaration order,
    /// so inserting one shifts all later ones.
    /// </summary>
    TUITION_POWER_TYPE,         //引导能量球类型
    TUITION_BASE_TYPE,          //引导基础类型

    TUITION_HELP_TYPE,          //引导帮助按键类型
    TUITION_EXCHANGE_TYPE,      //引导调换按键类型

    TUITION_GET_RAIN_TYPE,      //引导获得彩虹炸弹类型
    TUITION_USE_RAIN_TYPE,      //引导使用彩虹炸弹类型

    TUITION_TIME_TYPE,          //引导时间按键类型
    TUITION_GET_SHOOT_TYPE,     //引导获得射击按键类型
    TUITION_HELP_SHOOT_TYPE,    //引导帮助-射击按键类型

    TUITION_DOWN_TYPE,      //引导向下类型
    TUITION_GET_FIRE_TYPE,  //引导获得火焰指引类型
    TUITION_USE_FIRE_TYPE,  //引导使用火焰指引类型

    TUITION_BOSS_TYPE,         //引导boss类型
    TUITION_GET_KILL_TUTOR_TYPE,//引导获得独狼按键类型

    TUITION_DOWN_STEP_TYPE,     //引导向下滑动类型
    TUITION_GET_CROSS_TYPE,     //引导获得十字架类型
    TUITION_USE_CROSS_TYPE,     //引导使用十字架类型
}
