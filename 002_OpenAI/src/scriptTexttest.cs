using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The text fields and bubble objects are paired by name: bubbleText with bubble, bubbleTitleTxt
/// with bubbleTitle.
/// </summary>
public class scriptTexttest : MonoBehaviour
{
    //Speech Bubble
    //actual Text;
    public Text bubbleText;
    public Text bubbleTitleTxt;
    //Speech bubbles
    public GameObject bubble;
    public GameObject bubbleTitle;


}
