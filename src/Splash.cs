/*
 * On first launch, pauses audio and loads MainMenuTemp after 2 seconds, unpausing audio only when
 * the saved audioStatus is 0 or absent. Because isShow is static, later visits go straight to the
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    static bool isShow;
    void Awake()
    {
        if (!isShow)
        {
            AudioListener.pause = true;
            Invoke("Begin", 2f);
        }
        else {
            SceneManager.LoadScene("MainMenuTemp");
        }
    }
    private void Begin()
    {
        isShow = true;

        if (PlayerPrefs.GetInt("audioStatus", 0) == 0)
            AudioListener.pause = false;
        else
            AudioListener.pause = true;

        SceneManager.LoadScene("MainMenuTemp");
    }
}
