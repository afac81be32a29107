// placeholder: filled by the issue "Shooting, winning and losing: StrikeObject, DrawLinePoint and EmitterController"
using UnityEngine;

public class EmitterController : MonoBehaviour {

    private static EmitterController m_Instance;

    public static EmitterController Instance
    {
        get { return m_Instance; }
    }

    void Awake() {
        m_Instance = this;
    }

    public void PlayShootAnimation() {
    }

    public void PlayFailAnimation() {
    }

    public void PlayWinAnimation() {
    }

    public void ReliveAction() {
    }
}
