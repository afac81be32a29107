// Stand-in for the NGUI UI library: widgets that keep the values the game sets on them, and the
// click listener. Nothing is drawn.
using System.Collections.Generic;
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
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float current;

    // A new value tells the onChange listeners, as dragging the slider does.
    public float value
    {
        get { return current; }
        set
        {
            if (current == value) return;
            current = value;
            foreach (EventDelegate listener in onChange.ToArray()) listener.Execute();
        }
    }
}

// A listener as a scene stores it: the script and the name of its method.
[System.Serializable]
public class EventDelegate
{
    MonoBehaviour target;
    string methodName;

    EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute() { target.GetType().GetMethod(methodName).Invoke(target, null); }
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
