/// <summary>
/// Parses one comma-separated level row into the level, tutorial, ground, prop and boss settings,
/// turning the '|'-separated fields into arrays.
/// </summary>
public class ExtraInfo {
    public int barrIndex;
    public int tutorNum;
    public float[] tutorSpeed;
    public int groundIndex;
    public SHOP_PROP_TYPE[] commentProps;
	
	public string barrTarget;
	
	public int bossShootTime;
	public int bossShootNum;

    /// <summary>
    /// Fields: level index, tutor count, speeds, ground, props, target, boss shoot time, boss shoot
    /// count. Speeds are read with dot decimals whatever the device's culture.
    /// </summary>
    public ExtraInfo(string content)
    {
        string[] contentArr = content.Split(',');

        // Split always returns at least one element, so this check always passes; the row must
        // really hold eight fields or the indexing below throws.
        if (contentArr.Length > 0)
        {
            barrIndex = int.Parse(contentArr[0]);
            tutorNum = int.Parse(contentArr[1]);

            // An empty speed field leaves tutorSpeed null; "1|0.5" gives {1, 0.5}.
            if (contentArr[2] != string.Empty)
            {
                string[] speedArr = contentArr[2].Split('|');

                tutorSpeed = new float[speedArr.Length];

                for (int i = 0; i < speedArr.Length; i++)
                {
                    tutorSpeed[i] = float.Parse(speedArr[i], System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            groundIndex = int.Parse(contentArr[3]);

            // Both an empty field and "0" leave commentProps null; "2|3" gives the props numbered
            // 2 and 3.
            if ((contentArr[4] != string.Empty) && (contentArr[4] != "0"))
            {
                string[] commentPropArr = contentArr[4].Split('|');
                commentProps = new SHOP_PROP_TYPE[commentPropArr.Length];
                for (int i = 0; i < commentPropArr.Length; i++)
                {
                    commentProps[i] = (SHOP_PROP_TYPE)int.Parse(commentPropArr[i]);
                }
            }
			
			// The target is kept as the raw field text.
			barrTarget = contentArr[5];
			bossShootTime = int.Parse(contentArr[6]);
			bossShootNum = int.Parse(contentArr[7]);
        }
    }
}
