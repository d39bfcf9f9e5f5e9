using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ButtonClickHandler : MonoBehaviour
{
    // Reference to the UI panel that contains the image to display
    public RawImage displayImage;

    // Reference to the capture button
    public Button captureButton;

    void Start()
    {
        captureButton.onClick.AddListener(() => StartCoroutine(OnClick()));
    }

    /// <summary>
    /// Coroutine: it runs only when started with StartCoroutine, and the button stays disabled
    /// afterwards.
    /// </summary>
    IEnumerator OnClick()
    {
        {
            // Prevent the default behavior of the button
            captureButton.interactable = false;

            // Wait for 1 second to allow the coroutine to finish processing
            yield return new WaitForSeconds(1f);

            // Load the image from the file path
            string newImageFilePath = System.IO.Path.Combine(Application.persistentDataPath, "new_image.png");
            // The 1024 size is a placeholder; LoadImage resizes the texture to the PNG's own
            // dimensions.
            Texture2D newImage = new Texture2D(1024, 1024);
            // Throws if new_image.png is absent from persistentDataPath.
            byte[] imageBytes = System.IO.File.ReadAllBytes(newImageFilePath);
            newImage.LoadImage(imageBytes);
            newImage.Apply();
            // Resize the image to fit the display panel
            Rect rect = displayImage.GetComponent<RectTransform>().rect;
            // Sizes come from the panel's rect and are truncated to whole pixels.
            Texture2D scaledImage = new Texture2D((int)rect.width, (int)rect.height);
            for (int y = 0; y < scaledImage.height; y++)
            {
                for (int x = 0; x < scaledImage.width; x++)
                {
                    scaledImage.SetPixel(x, y, newImage.GetPixelBilinear((x + 0.5f) / scaledImage.width, (y + 0.5f) / scaledImage.height));
                }
            }
            scaledImage.Apply();

            // Display the image on the UI panel
            displayImage.texture = scaledImage;
        }
    }

}
