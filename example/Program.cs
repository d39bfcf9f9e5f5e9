// Plays Unity's part for each job of shared/JOBS.md: creates the GameObjects a scene would hold,
// fills their inspector fields, calls Start/Update and the button handlers as the scene wires them,
// and prints what the scene then shows.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using OpenAI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Logs scene loads and quits so the button jobs show their effect. It then runs the job named
    /// by the first argument, with the remaining arguments joined by spaces as its input. With no
    /// arguments the job name is empty, which gives the ArgumentException listing every job.
    /// </summary>
    public static void Main(string[] args)
    {
        SceneManager.sceneLoaded += scene => Debug.Log($"scene {scene.name} loaded");
        Application.quitting += () => Debug.Log("application quit");
        // This must come before any job: OpenAIApi reads OPENAI_BASE_URL in its field initializer,
        // so a client built earlier keeps the address it read.
        Jobs.UseOpenAIStandIn();
        Jobs.Run(args.FirstOrDefault() ?? "", string.Join(" ", args.Skip(1)));
    }
}

public static class Jobs
{
    /// <summary>
    /// Each job builds fresh objects and returns its main script for the tests to inspect. The menu
    /// job sends Quitgame only for the input quit, and Playgame for anything else.
    /// </summary>
    public static object Run(string job, string input) => job switch
    {
        "palace" => Palace(input),
        "topic" => Topic(input),
        "drawing" => Drawing(input),
        "meme" => Meme(input),
        "capture" => Capture(input),
        "sprite" => CaptureSprite(input),
        "background" => Background(input),
        "music" => Music(),
        "menu" => Click<mainmenu>(input == "quit" ? "Quitgame" : "Playgame"),
        "poll" => Click<polling>("Playgame"),
        "select" => Click<OnSelect>("OnClick"),
        "touch" => Touch(input),
        "timer" => Timer(input),
        "linkxml" => LinkXml(),
        _ => throw new ArgumentException("jobs: palace, topic, drawing, meme, capture, sprite, background, music, menu, poll, select, touch, timer, linkxml"),
    };

    /// <summary>Points the client at the stand-in of OpenAI's API unless OPENAI_BASE_URL names another.</summary>
    public static void UseOpenAIStandIn()
    {
        if (Environment.GetEnvironmentVariable("OPENAI_BASE_URL") == null)
        {
            // Start returns the server's base address ending in /v1, which is the form OpenAIApi
            // appends its paths to.
            Environment.SetEnvironmentVariable("OPENAI_BASE_URL", OpenAIServer.StandIn.Start());
        }
    }

    /// <summary>
    /// Each call makes a new GameObject, named after the component type unless a name is given.
    /// GameObject here always carries a RectTransform, which the casts to RectTransform below rely
    /// on.
    /// </summary>
    public static T Add<T>(string name = null) where T : Component, new() => new GameObject(name ?? typeof(T).Name).AddComponent<T>();

    /// <summary>Fills an inspector field, private [SerializeField] ones too, as Unity's serializer does.</summary>
    private static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// An InputField on its own GameObject, holding the text a player would have typed.
    /// </summary>
    private static InputField Field(string text)
    {
        var field = Add<InputField>();
        field.text = text;
        return field;
    }

    /// <summary>
    /// Lists what the script placed under the canvas. Every child must carry an Image with a
    /// sprite, or the log line throws.
    /// </summary>
    private static void Show(RectTransform canvas)
    {
        for (var i = 0; i < canvas.childCount; i++)
        {
            var image = canvas.GetChild(i).GetComponent<Image>();
            Debug.Log($"Image \"{image.gameObject.name}\": sprite {image.sprite.texture.width}x{image.sprite.texture.height}");
        }
    }

    public static ChatGPT Palace(string topic)
    {
        var chat = Add<ChatGPT>();
        // The CanvasGroup's own GameObject is named Canvas, and its transform becomes chat.canvas.
        // So the group the script changes and the parent of the pictures are one object.
        var group = Add<CanvasGroup>("Canvas");
        chat.canvas = (RectTransform)group.transform;
        Set(chat, "canvasGroup", group);
        Set(chat, "inputField", Field(topic));
        // Start runs inside UnitySynchronizationContext.Run, so the script's awaited requests
        // finish on this thread before the log below reads the result.
        UnitySynchronizationContext.Run(() => chat.gameObject.SendMessage("Start"));
        Debug.Log($"canvas group: alpha {group.alpha}, interactable {group.interactable}; {chat.canvas.childCount} images");
        Show(chat.canvas);
        return chat;
    }

    public static ChatGPT Topic(string text)
    {
        var chat = Add<ChatGPT>();
        UnitySynchronizationContext.Run(() => chat.testInput(text));
        return chat;
    }

    public static Drawing_Prompt Drawing(string word)
    {
        var drawing = Add<Drawing_Prompt>();
        Set(drawing, "inputField", Field(word));
        UnitySynchronizationContext.Run(() => drawing.gameObject.SendMessage("Start"));
        return drawing;
    }

    public static MEME_GENERATOR Meme(string text)
    {
        var meme = Add<MEME_GENERATOR>();
        // A bare GameObject serves as the canvas; its transform is already a RectTransform, so the
        // cast holds.
        meme.canvas = (RectTransform)new GameObject("Canvas").transform;
        UnitySynchronizationContext.Run(() => meme.testInput(text));
        Debug.Log($"PlayerPrefs \"meme\": {PlayerPrefs.GetString("meme")}");
        Show(meme.canvas);
        return meme;
    }

    /// <summary>Input: the panel's size, as 300x200, then a PNG to save as new_image.png if given.</summary>
    private static Button Panel(string input, Graphic panel)
    {
        var words = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The first word gives width and height: 300x200 becomes 300 and 200, and float.Parse also
        // accepts 120.5x80.
        var size = words[0].Split('x').Select(float.Parse).ToArray();
        panel.rectTransform.sizeDelta = new Vector2(size[0], size[1]);
        var path = Path.Combine(Application.persistentDataPath, "new_image.png");
        // The copy is made only when a second word names a PNG; otherwise new_image.png is left as
        // it is.
        if (words.Length > 1) File.Copy(words[1], path, true);
        Debug.Log($"reading {path}");
        // The button is returned so the caller can assign it to the script before Start runs.
        return Add<Button>("CaptureButton");
    }

    private static void Capture(Component handler, Button button)
    {
        // Start and the click run in one Run call, so the click's async work completes before
        // interactable is logged.
        UnitySynchronizationContext.Run(() =>
        {
            handler.gameObject.SendMessage("Start");
            button.onClick.Invoke();
        });
        Debug.Log($"capture button interactable: {button.interactable}");
    }

    public static ButtonClickHandler Capture(string input)
    {
        var handler = Add<ButtonClickHandler>();
        handler.displayImage = Add<RawImage>("Panel");
        // The assignment stores the new button in captureButton and passes that same button on.
        Capture(handler, handler.captureButton = Panel(input, handler.displayImage));
        var texture = (Texture2D)handler.displayImage.texture;
        Debug.Log($"RawImage texture {texture.width}x{texture.height}, centre {texture.GetPixelBilinear(0.5f, 0.5f)}");
        return handler;
    }

    public static ClickHandler CaptureSprite(string input)
    {
        var handler = Add<ClickHandler>();
        handler.imageToUpdate = Add<Image>("Panel");
        Capture(handler, handler.captureButton = Panel(input, handler.imageToUpdate));
        var texture = handler.imageToUpdate.sprite.texture;
        Debug.Log($"Image sprite {texture.width}x{texture.height}, centre {texture.GetPixelBilinear(0.5f, 0.5f)}");
        return handler;
    }

    /// <summary>Input: the steps, each next or back.</summary>
    public static BackgroundControl_0 Background(string steps)
    {
        var background = Add<BackgroundControl_0>();
        // Four sprites named layer0 to layer3, so the log shows which one NextBG or BackBG moved
        // into slot 0.
        background.Layer_Sprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = $"layer{i}" }).ToArray();
        foreach (var step in steps.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (step == "next") background.NextBG();
            else if (step == "back") background.BackBG();
            else throw new ArgumentException($"unknown step {step}: next or back");
            Debug.Log($"{step}: backgroundNum {background.backgroundNum}, slot 0 {background.Layer_Sprites[0].name}");
        }
        return background;
    }

    public static MusicClass Music()
    {
        var audio = Add<AudioSource>("Music");
        // MusicClass is added to the same GameObject as the AudioSource, whose isPlaying is logged
        // after each call.
        var music = audio.gameObject.AddComponent<MusicClass>();
        music.PlayMusic();
        Debug.Log($"isPlaying {audio.isPlaying}");
        music.StopMusic();
        Debug.Log($"isPlaying {audio.isPlaying}");
        return music;
    }

    private static T Click<T>(string handler) where T : Component, new()
    {
        var script = Add<T>();
        // SendMessage reaches private handlers too; a name the script lacks does nothing.
        script.gameObject.SendMessage(handler);
        return script;
    }

    /// <summary>Input: how many touches are active.</summary>
    public static GameObject Touch(string touches)
    {
        // The touch count is set before the script is added, so Notfunny sees it. The log then
        // tells whether the script removed its own component.
        Input.touchCount = int.Parse(touches);
        var polling = Click<POLLING>("Notfunny").gameObject;
        Debug.Log($"POLLING still on its GameObject: {polling.GetComponent<POLLING>() != null}");
        return polling;
    }

    /// <summary>Input: the seconds left; frames of half a second until the scene is loaded again.</summary>
    public static TIMER Timer(string seconds)
    {
        // The timer scene is loaded before the handler is subscribed, so only a later load ends
        // the loop below. If no reload ever happens, the loop keeps running.
        SceneManager.LoadScene("timer");
        var timer = Add<TIMER>();
        timer.startText = Add<TMP_Text>("StartText");
        timer.timeLeft = float.Parse(seconds);
        // Every Update sees half a second pass.
        Time.deltaTime = 0.5f;
        var reloaded = false;
        Action<Scene> onLoaded = _ => reloaded = true;
        SceneManager.sceneLoaded += onLoaded;
        while (!reloaded)
        {
            timer.gameObject.SendMessage("Update");
            Debug.Log($"text shows {timer.startText.text}");
        }
        SceneManager.sceneLoaded -= onLoaded;
        return timer;
    }

    public static string LinkXml()
    {
        // The report and pipeline data are passed as null; the returned path is then checked for a
        // file on disk.
        var path = new LinkXmlTransferer().GenerateAdditionalLinkXmlFile(null, null);
        Debug.Log($"{path} exists: {File.Exists(path)}");
        return path;
    }
}
