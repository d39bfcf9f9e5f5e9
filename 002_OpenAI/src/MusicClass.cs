/*
 * Starts and stops the AudioSource on this same GameObject, logging a message after each call.
 */
using UnityEngine;

public class MusicClass : MonoBehaviour
{
    public void PlayMusic()
    {
        GetComponent<AudioSource>().Play();
        Debug.Log("audio playing");
    }
    public void StopMusic() 
    {
        GetComponent<AudioSource>().Stop();
        Debug.Log("we don stopped");
    }
}
