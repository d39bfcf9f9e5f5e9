/*
 * Asks the chat endpoint for ten memory-palace image ideas and turns each numbered line of the
 * reply into a generated image on a canvas. Start reads the InputField text once, awaits the chat
 * reply, hides the CanvasGroup, and passes the reply to ParseImageDescriptions. It then awaits one
 * image request per description, in order. testInput sends a similar chat request for a given
 * string and only logs the reply. Both methods share the single OpenAIApi instance created with
 * the component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OpenAI
{
    public partial class ChatGPT : MonoBehaviour
    {
        public RectTransform canvas;
        [SerializeField] private InputField inputField;
        private OpenAIApi openAI = new OpenAIApi();
        public async void testInput(string input)
        {
            // The topic named in the prompt depends on a case-sensitive Contains test, so input
            // with only a lowercase "holocaust" takes the else branch and gets "Usa".
            string choice;
            if (input.Contains("Holocaust"))
            {
                choice = "holocaust";
            }
            else
            {
                choice = "Usa";
            }
                

            var completionResponse = await openAI.CreateChatCompletionAsync(new CreateChatCompletionRequest()
            {
                Model = "gpt-3.5-turbo-16k",

                Messages = new List<ChatMessage>
                {
                    new ChatMessage()
                    {
                        // The instructions go in an assistant-role message, and the raw input
                        // follows as the user message.
                        Role = "assistant",
                        Content = $"You are helping generate text to transform into images for a memory palace game within a game engine, the player is required to help fill out a memory palace about a given historical event, the images you produce will be shown for questions about the given event, the images produced should be of an iconic style (similar to someone using brush strokes to make a memory palace) to help the player remember a specific event, builiding, person, or time period. I want you to only use the input given and not pull information from any other prompts you have. Create a list of 10 items that may be able to create an iconic image for the player to use in their Memory Palace from the prompt: {choice}",
                    },

                    new ChatMessage() {
                        Role = "user",
                        Content = input
                    }
                },
            });


            // Only the first choice's text is read; here it is logged and not parsed.
            var imageDescriptions = completionResponse.Choices[0].Message.Content;
            Debug.Log(imageDescriptions);
        }


        [SerializeField] private CanvasGroup canvasGroup;
        /// <summary>
        /// Runs once as the component starts, so every prompt below uses whatever text the
        /// InputField holds at that moment.
        /// </summary>
        async void Start()
        {
          var completionResponse = await openAI.CreateChatCompletionAsync(new CreateChatCompletionRequest()
            {
                Model = "gpt-3.5-turbo-16k",

                Messages = new List<ChatMessage>
                {
                    new ChatMessage()
                    {
                        Role = "assistant",
                        Content = $"You are helping generate text to transform into images for a memory palace game, the user is required to fill out a memory palace for a given topic, the images you produce will be shown for questions about the given topic, the images produced should be of an iconic style to help the player remember a specific event, builiding, person, or time period. Create a list of 10 items that may be an image for prompt/word: {inputField.text}",
                    },

                    new ChatMessage() {
                        Role = "user",
                        Content = inputField.text
                    }
                }
            });

            // The CanvasGroup is hidden and stops taking clicks only after the chat reply has
            // arrived, so it stays visible while the request is pending.
            canvasGroup.alpha = 0f;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;

            var imageDescriptions = completionResponse.Choices[0].Message.Content;
            Debug.Log(imageDescriptions);


            // The parser is an iterator, so nothing is split or trimmed until the loop below
            // starts enumerating.
            var parsedDescriptions = ParseImageDescriptions(imageDescriptions);

            foreach (string description in parsedDescriptions)
            {
                Debug.Log("looping");

                // Each image request is awaited before the next description is produced, so images
                // arrive one at a time, in list order.
                var image = await openAI.CreateImage(new CreateImageRequest()
                {
                    Prompt = $"A digital painting of {description}, in the context of the event " + inputField.text,
                    Size = ImageSize.Small
                });



                // A description whose reply has no image data gets no GameObject.
                if (image.Data != null && image.Data.Count > 0)
                {
                    // Create a new GameObject to display the image
                    GameObject imageObject = new GameObject(description);


                    //parent the GameObject so it shows on canvas
                    imageObject.AddComponent<CanvasRenderer>();
                    // Every image is parented to the same canvas and placed at anchored position
                    // zero, so later images draw over earlier ones.
                    imageObject.transform.SetParent(canvas);

                    // Add an Image component to the GameObject and set it to display the downloaded texture
                    Image bigimage = imageObject.AddComponent<Image>();
                    // The sprite spans the whole texture, with its pivot at the bottom-left
                    // corner.
                    bigimage.sprite = Sprite.Create(image.Data[0].Texture, new Rect(0, 0, image.Data[0].Texture.width, image.Data[0].Texture.height), Vector2.zero);

                    // Center the image on the screen
                    bigimage.rectTransform.anchoredPosition = Vector2.zero;
                }
            }

        }
        /// <summary>
        /// Keeps lines that begin with a digit from 1 to 9, strips their leading numbering, and
        /// yields at most ten; a line such as "Here are ten items:" is skipped.
        /// </summary>
        private IEnumerable<string> ParseImageDescriptions(string input)
        {
            // RemoveEmptyEntries drops the blank lines between items.
            var lines = input.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            List<string> finalList = new List<string>();

            foreach (var line in lines)
            {
                if (line.StartsWith("1") || line.StartsWith("2") || line.StartsWith("3") || line.StartsWith("4") || line.StartsWith("5") || line.StartsWith("6") || line.StartsWith("7") || line.StartsWith("8") || line.StartsWith("9") || line.StartsWith("10"))
                {
                    // TrimStart removes any leading run of digits, spaces, dots and dashes, so
                    // "10. Eiffel Tower" becomes "Eiffel Tower". A description that itself begins
                    // with a number loses that number as well.
                    var description = line.TrimStart(new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ' ', '.', '-' });
                    yield return description;
                    finalList.Add(description);
                    // finalList only counts yielded items; after the tenth, any further numbered
                    // lines are ignored.
                    if(finalList.Count == 10)
                    {
                        break;
                    }
                }
            }
        }
    }
}
