using UnityEngine;
using TMPro; 
using UnityEngine.SceneManagement;

/// <summary>
/// Counts down from timeLeft in seconds and reloads the active scene once it drops below zero.
/// </summary>
public class TIMER : MonoBehaviour
{

   

    public TMP_Text startText; //text once the game hits the timer
    public float timeLeft = 90;

    // Update is called once per frame
    void Update()
    {
        if (timeLeft >= 0)
        {
            timeLeft -= Time.deltaTime; //look at time frame
           Debug.Log(timeLeft); //logs the time in the console
            // The raw float is shown without rounding, for example 89.98333.
            startText.text = "" + timeLeft; //sets the it to a string's number value
            
        }
        else if(timeLeft < 0)
        {
            // Reloading sets timeLeft back to its serialized value, so the countdown loops.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        }
       
    }
}
