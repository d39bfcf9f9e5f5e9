/*
 * Holds public references to a line point, a canvas and a circle prefab; nothing more.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputManager : MonoBehaviour
{
    public GameObject linePoint;
    public RectTransform canvas;
    public GameObject circlePrefab;
}
