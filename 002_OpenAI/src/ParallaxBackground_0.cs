/*
 * Holds Inspector settings for camera movement, per-layer speeds and layer objects; it has no
 * behaviour.
 */
using UnityEngine;

public class ParallaxBackground_0 : MonoBehaviour
{
    public bool Camera_Move = true;

    public float Camera_MoveSpeed;


    [Header("Layer Setting")]
    public float[] Layer_Speed;

    public GameObject[] Layer_Objects;
}
