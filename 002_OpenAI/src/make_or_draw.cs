/*
 * Declares two UI Toolkit Button fields and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class make_or_draw : MonoBehaviour
{
    public Button makeMeme;
    public Button drawMeme;
}
