/*
 * Sets the Animator bool "PlayScale" once, after more than perTimes intervals of 0.3 s have passed
 * since Start; for example, perTimes 3 fires after 0.9 s, and then counting stops.
 */
using UnityEngine;

public class LoadingScale : MonoBehaviour
{
    float delayAllTime;
    float countTime;
    float perTime = 0.3f;
    public int perTimes = 1;
    bool continueCount = true;

    void Start () {
       delayAllTime = perTime * perTimes;
    }
    
    
    void Update ()
    {
        if (continueCount)
        {
            countTime += Time.deltaTime;
            if (countTime > delayAllTime)
            {
               GetComponent<Animator>().SetBool("PlayScale", true);
               continueCount = false;
            }
        }
    }
}
