/*
 * Loads a scene asynchronously by name and keeps the operation in a static field, so the static
 * ChangeScene can later allow it to activate; before any load, ChangeScene does nothing.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour
{
    private static AsyncOperation async = null;


    void Start()
    {
	
    }
    public void LoadingNextScene(string levelStr)
    {
        StartCoroutine(AsyncLoadingNextScene(levelStr)); 
    }

    IEnumerator AsyncLoadingNextScene(string scenename)
    {
        async = Application.LoadLevelAsync(scenename);     
        yield return async;       
    }

    public static void ChangeScene()
    {
        if (async != null)
        {
            async.allowSceneActivation = true;
        }
    }
}
