// placeholder: filled by the issue "Boss levels: BossController"
using UnityEngine;

public class BossController : MonoBehaviour {

    private static BossController m_Instance;

    public static BossController Instance
    {
        get { return m_Instance; }
    }

    void Awake() {
        m_Instance = this;
    }

    public void CreateBoss(int type, int life) {
    }

    public void CutBossBlood(int score) {
    }

    public bool isBossLiveState() {
        return true;
    }

    public void SlideOutBoss() {
    }

    public void ShowBossHeartEffect() {
    }
}
