using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OnSelect : MonoBehaviour
{
    // Reference to the capture button
    public Button captureButton;

    // Method to handle the click event for the capture button
    public void OnClick()
    {
        // Loads "contextscene" synchronously, replacing the current scene.
        SceneManager.LoadScene("contextscene");
    }
}
