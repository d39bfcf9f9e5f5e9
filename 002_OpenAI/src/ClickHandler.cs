using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ClickHandler : MonoBehaviour
{
    public Button captureButton;
    public Image imageToUpdate;

    void Start()
    {
        captureButton.onClick.AddListener(() => StartCoroutine(OnClick()));
    }

    /// <summary>
    /// Same flow as ButtonClickHandler, but it puts the result into an Image as a sprite.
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
            // LoadImage replaces this starting size with the file's real size.
            Texture2D newImage = new Texture2D(1024, 1024);
            byte[] imageBytes = System.IO.File.ReadAllBytes(newImageFilePath);
            newImage.LoadImage(imageBytes);
            newImage.Apply();
            // Resize the image to fit the display panel
            Rect rect = imageToUpdate.GetComponent<RectTransform>().rect;
            // Sizes are cut to whole pixels from the rect; a zero-sized rect gives a zero size.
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
            imageToUpdate.sprite = Sprite.Create(scaledImage, new Rect(0, 0, scaledImage.width, scaledImage.height), new Vector2(0.5f, 0.5f));

        }
    }
}
