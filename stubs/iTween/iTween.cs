// Stand-in for the iTween tween script. MoveTo moves the object to the target over the given time;
// PunchScale and FadeTo change nothing. Each tween is a component that removes itself at its end.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 from;
    private Vector3 to;
    private bool moves;
    private float time;
    private float elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = Launch(target, time);
        tween.moves = true;
        tween.from = target.transform.position;
        tween.to = position;
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, time);
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        Launch(target, time);
    }

    private static iTween Launch(GameObject target, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.time = time;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0 ? System.Math.Min(elapsed / time, 1f) : 1f;
        if (moves) transform.position = from + (to - from) * t;
        if (t >= 1f) Destroy(this);
    }
}
