// Stand-in of OpenAI's HTTP API, not OpenAI's service: a loopback server for the example and the
// tests that computes each answer from the request, since this machine cannot reach the real API.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using StbImageWriteSharp;

namespace OpenAIServer
{
    public static class StandIn
    {
        /// <summary>Starts the server on a free loopback port; returns its base address.</summary>
        public static string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    _ = Task.Run(() => Answer(context));
                }
            });
            return $"http://127.0.0.1:{port}/v1";
        }

        private static void Answer(HttpListenerContext context)
        {
            var request = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
            var (status, answer) = context.Request.Url.AbsolutePath switch
            {
                "/v1/chat/completions" => (200, Chat(request)),
                "/v1/images/generations" => Images(request),
                _ => (404, Error("Unknown path.")),
            };
            var body = Encoding.UTF8.GetBytes(answer.ToString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }

        /// <summary>A first line naming the first message's last word, then "N. word" for each word of the last.</summary>
        private static JObject Chat(JObject request)
        {
            var messages = request["messages"].Select(message => ((string)message["content"]).Split(' ', '\n', '\t')).ToList();
            var words = messages.Last().Where(word => word.Length > 0).Select((word, i) => $"{i + 1}. {word}");
            var content = string.Join("\n", words.Prepend("Topic: " + messages[0].Last().TrimEnd('.')));
            var message = new JObject { ["role"] = "assistant", ["content"] = content };
            return new JObject { ["object"] = "chat.completion", ["choices"] = new JArray(new JObject { ["index"] = 0, ["message"] = message }) };
        }

        /// <summary>For each picture asked, a PNG of the asked size in one colour computed from the prompt.</summary>
        private static (int, JObject) Images(JObject request)
        {
            var prompt = (string)request["prompt"] ?? "";
            if (prompt.Length == 0 || prompt.Length > 1000) return (400, Error("The prompt must be 1 to 1000 characters long."));
            var size = ((string)request["size"] ?? "1024x1024").Split('x').Select(int.Parse).ToArray();
            var colour = BitConverter.GetBytes(prompt.Aggregate(17, (hash, c) => hash * 31 + c));
            var pixels = Enumerable.Range(0, size[0] * size[1] * 3).Select(i => colour[i % 3]).ToArray();
            using var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, size[0], size[1], ColorComponents.RedGreenBlue, png);
            var b64 = Convert.ToBase64String(png.ToArray());
            var data = Enumerable.Range(0, (int?)request["n"] ?? 1).Select(_ => new JObject { ["b64_json"] = b64 });
            return (200, new JObject { ["created"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["data"] = new JArray(data) });
        }

        private static JObject Error(string message)
        {
            return new JObject { ["error"] = new JObject { ["message"] = message, ["type"] = "invalid_request_error" } };
        }
    }
}
