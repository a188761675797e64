/*
 * Static helpers that instantiate a loading-screen prefab from Resources and give it the scene
 * index to load. Screen 1 picks the "Messy Magic" variant; 0 and any other value use the default.
 * Loading itself starts only when LoadingScreenUI.LoadScreenFadedIn is called.
 */
using UnityEngine;

public class LoadingScreen
{
    public static void LoadScene(int number)
    {
        LoadScene(number, 0);
    }

    public static void LoadScene(int number, int screen)
    {
        Object prefab;

        switch (screen)
        {
            case 0:
                prefab = Resources.Load<GameObject>("UI/Loading Screen");
                break;
            case 1:
                prefab = Resources.Load<GameObject>("UI/Loading Screen Messy Magic");
                break;
            default:
                prefab = Resources.Load<GameObject>("UI/Loading Screen");
                break;
        }
        
        GameObject temp =  (GameObject) MonoBehaviour.Instantiate(prefab);
        LoadingScreenUI ui = temp.GetComponent<LoadingScreenUI>();

        ui.LoadLevel(number);
    }

}
