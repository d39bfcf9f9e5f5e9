/*
 * Request and answer shapes for the chat and image calls. OpenAIApi writes and reads them with
 * snake_case names and drops null values, so B64Json matches b64_json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace OpenAI
{
    public class ChatMessage
    {
        public string Role { get; set; }
        public string Content { get; set; }
    }

    public class CreateChatCompletionRequest
    {
        public string Model { get; set; }
        public List<ChatMessage> Messages { get; set; }
    }

    public class CreateChatCompletionResponse
    {
        public List<ChatChoice> Choices { get; set; }
    }

    public class ChatChoice
    {
        public ChatMessage Message { get; set; }
    }

    public static class ImageSize
    {
        public const string Small = "256x256";
    }

    public class CreateImageRequest
    {
        public string Prompt { get; set; }
        public string Size { get; set; }
        /// <summary>
        /// This property is get-only with a fixed value, yet it is still written out as
        /// response_format. Every image request therefore asks for base64 that CreateImage can
        /// decode.
        /// </summary>
        public string ResponseFormat { get; } = "b64_json";
    }

    public class CreateImageResponse
    {
        public List<ImageData> Data { get; set; }
    }

    public class ImageData
    {
        public string B64Json { get; set; }
        /// <summary>
        /// Kept out of the JSON; CreateImage fills it in after decoding B64Json.
        /// </summary>
        [JsonIgnore] public Texture2D Texture { get; set; }
    }
}
