/*
 * Exposes one public UI Image field and defines no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageUpdater : MonoBehaviour
{
    public Image imageToUpdate;
}
