/*
 * Playgame loads the "polling" scene asynchronously, and it replaces the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class polling : MonoBehaviour
{
    public void Playgame()
    {
        SceneManager.LoadSceneAsync("polling");
    }
}
