/*
 * Menu button handlers load the scene named in leveltoload or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public string leveltoload;
    public void StartGame()
    {
        SceneManager.LoadScene(leveltoload);
    }
    public void ExitGame()
    {
        Application.Quit();
    }
}
