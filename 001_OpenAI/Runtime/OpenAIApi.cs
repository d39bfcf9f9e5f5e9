/*
 * Posts chat and image requests as JSON to the base address and reads each JSON answer back into
 * the response types. Both public calls go through Post. Post writes snake_case names without
 * nulls, adds a bearer header only when a key is set, and deserializes the body whatever the HTTP
 * status. CreateImage then turns each returned base64 picture into a Texture2D.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace OpenAI
{
    /// <summary>
    /// Client of OpenAI's API. The key comes from OPENAI_API_KEY, the base address from
    /// OPENAI_BASE_URL, by default OpenAI's own.
    /// </summary>
    public class OpenAIApi
    {
        /// <summary>
        /// A single client is shared by every instance of the API class.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// Both settings are read when an instance is built, so the variables must be set before
        /// the client is created. The trimmed slash means a base ending in v1/ joined with
        /// /chat/completions gives v1/chat/completions, not v1//chat/completions.
        /// </summary>
        private readonly string apiKey = Environment.GetEnvironmentVariable("OPENAI_API_KEY");
        private readonly string baseUrl = (Environment.GetEnvironmentVariable("OPENAI_BASE_URL") ?? "https://api.openai.com/v1").TrimEnd('/');

        public Task<CreateChatCompletionResponse> CreateChatCompletionAsync(CreateChatCompletionRequest request)
        {
            return Post<CreateChatCompletionResponse>("/chat/completions", request);
        }

        /// <summary>
        /// Asks for the pictures as base64 and decodes each into its Texture. An error answer
        /// gives a response without Data.
        /// </summary>
        public async Task<CreateImageResponse> CreateImage(CreateImageRequest request)
        {
            var response = await Post<CreateImageResponse>("/images/generations", request);
            foreach (var data in response.Data ?? new())
            {
                // The 2x2 size is only a start: LoadImage resizes the texture to the decoded
                // picture.
                data.Texture = new Texture2D(2, 2);
                data.Texture.LoadImage(Convert.FromBase64String(data.B64Json));
            }
            return response;
        }

        private async Task<T> Post<T>(string path, object request)
        {
            using var message = new HttpRequestMessage(HttpMethod.Post, baseUrl + path)
            {
                Content = new StringContent(JsonConvert.SerializeObject(request, settings), Encoding.UTF8, "application/json")
            };
            if (!string.IsNullOrEmpty(apiKey)) message.Headers.Add("Authorization", "Bearer " + apiKey);
            using var response = await client.SendAsync(message);
            // The status code is not read. An error body is parsed as T as well, and the fields it
            // lacks stay null.
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), settings);
        }
    }
}
