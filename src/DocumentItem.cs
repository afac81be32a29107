/*
 * Fills one explanation entry's icon, name and description from configuration, using the number
 * that follows the first four characters of the object's name.
 */
using UnityEngine;

public class DocumentItem : MonoBehaviour
{

    public UISprite iconSprite;
    public UILabel nameLabel;
    public UILabel descLabel;

    public ExplainItemInfo itemInfo;

    // Use this for initialization
    void Start()
    {
        // A name like "Item3" gives index 3. A shorter name or a non-numeric suffix throws here.
        int index = int.Parse(gameObject.name.Substring(4));

        itemInfo = Configuration.Instance.GetExplainInfoByIndex(index);

        if (itemInfo != null)
        {
            iconSprite.spriteName = itemInfo.iconString;
            nameLabel.text = itemInfo.nameString;
            descLabel.text = itemInfo.descString;
        }
        else {
            // With no info for that index, the entry removes itself.
            Destroy(gameObject);
        }
    }
}
