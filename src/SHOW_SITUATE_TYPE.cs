/// <summary>
/// Values count from zero in declaration order; inserting one renumbers later members.
/// </summary>
public enum SHOW_SITUATE_TYPE
{
    SHOW_LEVEL_SCENE_TYPE,  //显示关卡场景类型
    SHOW_PLAY_BEGIN_TYPE,   //显示开局类型
    SHOW_CHECK_WIN_TYPE,    //显示检测胜利类型
}
