/*
 * Holds one public circle prefab reference and defines no methods.
 */
using UnityEngine;

public class touch_haptics : MonoBehaviour
{
    public GameObject circlePrefab;
}
