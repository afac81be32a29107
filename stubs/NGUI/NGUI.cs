// Stand-in for the NGUI UI library: widgets that keep the values the game sets on them, and the
// click listener. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = new Color(1f, 1f, 1f);
    public int depth { get; set; }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount { get; set; } = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
    public float value { get; set; }
}

public class UISlider : UIProgressBar
{
}

public class UIButton : MonoBehaviour
{
    public string normalSprite { get; set; }
}

public class UIButtonScale : MonoBehaviour
{
}

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
}

public class TweenAlpha : UITweener
{
}

public class TweenPosition : UITweener
{
}

/// <summary>Runs onClick when its object receives the OnClick message.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}
