/*
 * Menu button handlers. The two start methods store Mode (1 hard, 0 easy) in PlayerPrefs, which
 * GameController reads on load, before opening the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public void StartHard()
    {
        PlayerPrefs.SetInt("Mode", 1);
        SceneManager.LoadScene("Game");
    }

    public void StartEasy()
    {
        PlayerPrefs.SetInt("Mode", 0);
        SceneManager.LoadScene("Game");
    }

    public void Options()
    {
        SceneManager.LoadScene("Options");
    }

    public void Credits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void Quit()
    {
        Application.Quit();
    }

}
