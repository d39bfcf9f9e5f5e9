/*
 * Playgame loads the "poll" scene asynchronously; Quitgame closes the player, which has no effect
 * in the Editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mainmenu : MonoBehaviour
{
    public void Playgame()
    {
        SceneManager.LoadSceneAsync("poll");
    }
    public void Quitgame()
    {
        Application.Quit();
    }
}
