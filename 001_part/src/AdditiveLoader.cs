/*
 * Loads a named scene additively and reports its progress and completion to the
 * LoadingScreenWaitableObject on the same object. When PlatformConfig.UseAdditiveLoader is false,
 * LoadAsyncAdditiveLevel reports completion at once without loading anything.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(LoadingScreenWaitableObject))]
public class AdditiveLoader : MonoBehaviour
{
    AsyncOperation mAsync = null;

    private string textureLevel;

    void Update()
    {
        if (mAsync != null)
        {
            // Progress runs from 0 to 1 and is scaled to a percentage, so 0.5 is reported as 50.
            this.GetComponent<LoadingScreenWaitableObject>().SetProgress(mAsync.progress * 100);
        }
    }

    IEnumerator loadLevel()
    {
        mAsync = Application.LoadLevelAdditiveAsync(this.textureLevel);
        yield return mAsync;
        this.GetComponent<LoadingScreenWaitableObject>().SetDoneLoaded(true);
    }

    public void LoadAsyncAdditiveLevel(string textureLevel)
    {
        this.textureLevel = textureLevel;

        if (PlatformConfig.UseAdditiveLoader)
        {
            StartCoroutine(loadLevel());
        }
        else
        {
            this.GetComponent<LoadingScreenWaitableObject>().SetDoneLoaded(true);
        }
    }
}
