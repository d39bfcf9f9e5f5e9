/*
 * On start, sends one chat request asking for digital-painting art of the object named in the
 * InputField, then logs the first choice of the reply. The field's text is read once, when Start
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace OpenAI
{
    public partial class Drawing_Prompt : MonoBehaviour
    {
        public RectTransform canvas;
        [SerializeField] private InputField inputField;
        private OpenAIApi openAI = new OpenAIApi();
        async void Start()
        {
            // Start is async void, so Unity does not wait for it; the log appears whenever the
            // request completes.
            var completionResponse = await openAI.CreateChatCompletionAsync(new CreateChatCompletionRequest()
            {
                Model = "gpt-3.5-turbo-16k",

                Messages = new List<ChatMessage>
                {
                    new ChatMessage()
                    {
                        // The InputField text is appended to the assistant-role instructions,
                        // while the user message is a fixed request.
                        Role = "assistant",
                        Content = "You will be the creator of original images based on the user's input/drawn object, art should be in a digital painting style. You should not ask any follow up questions to the user. Only stay on topic and listen to the players word/prompt: " + inputField.text +".",
                    },

                    new ChatMessage() {
                        Role = "user",
                        Content = "Create me art of this drawn object."
                    }
                }
            });

            // Only the first choice is read.
            var imageDescriptions = completionResponse.Choices[0].Message.Content;
            Debug.Log(imageDescriptions);
        }
    }
}
