using UnityEngine;

/// <summary>
/// Steps through Layer_Sprites in a ring; the header says 0 to 3, but the wrap uses the array
/// length.
/// </summary>
public class BackgroundControl_0 : MonoBehaviour
{
    [Header("BackgroundNum 0 -> 3")]
    public int backgroundNum = 0;

    public Sprite[] Layer_Sprites;

    // The sprites as first set, so that slot 0 can show each of them without losing its own.
    private Sprite[] sprites;

    public void NextBG()
    {
        int totalNum = Layer_Sprites.Length;

        backgroundNum++;

        if (backgroundNum >= totalNum)
        {
            backgroundNum = 0;
        }
        // Slot 0 shows the chosen sprite, taken from the sprites as first set.
        sprites ??= (Sprite[])Layer_Sprites.Clone();
        Layer_Sprites[0] = sprites[backgroundNum];

    }
    public void BackBG()
    {
        int totalNum = Layer_Sprites.Length;

        backgroundNum--;

        if (backgroundNum < 0)
        {
            // Stepping back from 0 wraps to the last index, for example 3 when there are four
            // sprites.
            backgroundNum = totalNum - 1;
        }
        sprites ??= (Sprite[])Layer_Sprites.Clone();
        Layer_Sprites[0] = sprites[backgroundNum];

    }
}
