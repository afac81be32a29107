/// <summary>
/// One level: its settings from document/level and the player's saved progress.
/// </summary>
public class LevelInfo
{
    public int type;
    public int step;
    public int level_time;
    public int star1;
    public int star2;
    public int star3;
    public int help_one_num;
    public int help_two_num;
    public int help_thr_num;
    public int boss_type;
    public int boss_life;
    public SHOP_PROP_TYPE rewardType;
    public int rewardNum;

    //1:已开启
    public int open;
    //0..3
    public int star;
    //1:三星奖励已领取
    public int getReward;

    /// <summary>
    /// Fields: type, step, time, star1, star2, star3, the three help counts, boss type, boss life,
    /// reward type, reward count.
    /// </summary>
    public LevelInfo(string content)
    {
        string[] arr = content.Split(',');
        type = int.Parse(arr[0]);
        step = int.Parse(arr[1]);
        level_time = int.Parse(arr[2]);
        star1 = int.Parse(arr[3]);
        star2 = int.Parse(arr[4]);
        star3 = int.Parse(arr[5]);
        help_one_num = int.Parse(arr[6]);
        help_two_num = int.Parse(arr[7]);
        help_thr_num = int.Parse(arr[8]);
        boss_type = int.Parse(arr[9]);
        boss_life = int.Parse(arr[10]);
        rewardType = (SHOP_PROP_TYPE)int.Parse(arr[11]);
        rewardNum = int.Parse(arr[12]);
    }
}
