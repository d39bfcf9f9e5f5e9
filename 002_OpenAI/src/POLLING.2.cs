/*
 * Notfunny destroys this component, not its GameObject, while any touch is active.
 */
using UnityEngine;

public class POLLING : MonoBehaviour
{
    public void Notfunny()
    {
        if (Input.touchCount >0)
        {
            Destroy(this);
        }
    }
}
