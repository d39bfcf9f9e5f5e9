using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only stores the target Image, set in the inspector.
/// </summary>
public class DynamicImageUpdater : MonoBehaviour
{
    // The UI Image component to apply the new image to
    public Image imageToUpdate;
}
