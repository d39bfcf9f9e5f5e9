/*
 * Declares a UI Toolkit Button and Label field and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class Uicontroller : MonoBehaviour
{
    public Button startButton;
    public Label messageText;
}
