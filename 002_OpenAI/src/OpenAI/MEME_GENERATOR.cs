/*
 * Turns a prompt string into a meme. testInput first asks the chat endpoint for a caption, then
 * asks the image endpoint for a small image built from the same prompt. The caption is stored in
 * PlayerPrefs under "meme" and saved, and any returned image is placed on the assigned canvas. The
 * requests run one after the other, and the caption is stored only after the image request
 * completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OpenAI
{
    public partial class MEME_GENERATOR : MonoBehaviour
    {
        public RectTransform canvas;
        private OpenAIApi openAI = new OpenAIApi();
        public async void testInput(string input)
        {
                Debug.Log(input);

            // The input appears in both messages: it is appended to the assistant-role
            // instructions and embedded in the user request.
            var completionResponse = await openAI.CreateChatCompletionAsync(new CreateChatCompletionRequest()
            {
                Model = "gpt-3.5-turbo-16k",

                Messages = new List<ChatMessage>
                {
                    new ChatMessage()
                    {
                        Role = "assistant",
                        Content = "You will be the creator of original text based on the user's prompt, which will then be used to generate text and an image for a meme. You should not ask any follow up questions to the user. Only stay on topic and listen to the players word/prompt " + input,
                    },

                    new ChatMessage() {
                        Role = "user",
                        Content = "Create me an image wiith text caption, only write the text caption without describing the image for this event " + input + " in the meme style"
                    }
                }
            });

            var caption = completionResponse.Choices[0].Message.Content;
            Debug.Log(caption + "THIS IS A TEST FOR THE MEME");

            // The image prompt is built from the input alone, not from the caption. For input
            // "cats" it reads "catsCreate me an image wiith text captioncats in the meme style".
            var image = await openAI.CreateImage(new CreateImageRequest()
            {
                Prompt = input + "Create me an image wiith text caption" + input + " in the meme style",
                Size = ImageSize.Small
            });

            // Save writes the stored preferences to disk right away instead of waiting for the
            // application to quit.
            PlayerPrefs.SetString("meme", caption);
            PlayerPrefs.Save();

            // With no image data the caption is still saved, but nothing is added to the canvas.
            if (image.Data != null && image.Data.Count > 0)
            {
                // Create a new GameObject to display the image
                GameObject imageObject = new GameObject("imageobj");

                //parent the GameObject so it shows on canvas
                imageObject.AddComponent<CanvasRenderer>();
                imageObject.transform.SetParent(canvas);

                // Add an Image component to the GameObject and set it to display the downloaded texture
                Image bigimage = imageObject.AddComponent<Image>();
                // The sprite spans the whole texture with its pivot at the bottom-left corner, and
                // the next line places it at anchored position zero.
                bigimage.sprite = Sprite.Create(image.Data[0].Texture, new Rect(0, 0, image.Data[0].Texture.width, image.Data[0].Texture.height), Vector2.zero);

                // Center the image on the screen
                bigimage.rectTransform.anchoredPosition = Vector2.zero;

            }
        }
    }
}
