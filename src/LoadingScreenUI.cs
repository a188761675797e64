/*
 * Drives a loading screen that survives the scene change. LoadLevel only stores the index;
 * LoadScreenFadedIn starts the asynchronous load, and the object stays until LoadLevelComplete
 * destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScreenUI : MonoBehaviour
{

    public Slider ProgressBar;

    private Animator mAnim;
    private int mLevel;

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        mAnim = GetComponent<Animator>();
        ProgressBar.value = 0;
    }

    public void LoadLevel(int number)
    {
        mLevel = number;
    }

    public void LoadScreenFadedIn()
    {
        StartCoroutine(LoadLevelInternal());
    }

    public void LoadLevelComplete()
    {
        Destroy(gameObject);
    }

    IEnumerator LoadLevelInternal()
    {
        AsyncOperation asy = Application.LoadLevelAsync(mLevel);
        // With activation held back, Unity stops reported progress at 0.9 until activation is
        // allowed, which is what ends the loop below.
        asy.allowSceneActivation = false;

        while (asy.progress < 0.9f)
        {
            // Eases toward progress plus 0.1, so 0.9 reads as a full bar; the step is
            // Time.deltaTime, so a full sweep takes about one second.
            ProgressBar.value = Mathf.MoveTowards(ProgressBar.value, asy.progress + 0.1f, Time.deltaTime*2f/2f); 
            yield return null;
        }

        asy.allowSceneActivation = true;
        ProgressBar.value = 1;
        yield return null;

        // "Next" is triggered one frame after activation is allowed.
        mAnim.SetTrigger("Next");



    }
    

}
