using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only references; the capture logic lives elsewhere.
/// </summary>
public class CameraController : MonoBehaviour
{
    //Reference to the UI Raw Image that will display the camera feed
    public RawImage displayImage;

    //Reference to the Button that will take the picture
    public Button button;
}
