/*
 * Runs each job through the same Jobs methods the example uses, then checks the objects they
 * return, the static state they change or the console lines they print. Tests run one at a time
 * because they share process-wide state: Console.Out swapped by Logged, PlayerPrefs, the active
 * scene, Application.quitting, and new_image.png under persistentDataPath. The static constructor
 * points OpenAIApi at the loopback server before any test runs a job.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using OpenAI;
using StbImageWriteSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of shared/JOBS.md as the example host runs it, against the stand-in of OpenAI's API.</summary>
public class JobTests
{
    static JobTests() => Jobs.UseOpenAIStandIn();

    /// <summary>
    /// Swaps Console.Out for a buffer around the job and restores it in finally, even when the job
    /// throws. Debug.Log writes to the console, so the buffer holds every log line.
    /// </summary>
    private static string Logged(Action job)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { job(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    private static List<Image> Images(RectTransform canvas) =>
        Enumerable.Range(0, canvas.childCount).Select(i => canvas.GetChild(i).GetComponent<Image>()).ToList();

    [Fact]
    public void PalaceHidesTheCanvasGroupAndShowsAPictureForEachNumberedLine()
    {
        var canvas = Jobs.Palace("Roman Empire").canvas;
        var group = canvas.GetComponent<CanvasGroup>();
        Assert.Equal((0f, false, false), (group.alpha, group.interactable, group.blocksRaycasts));
        var images = Images(canvas);
        // There is one picture per numbered line of the chat reply, named after that line. Each is
        // 256x256 because the loopback server draws the size it is asked for.
        Assert.Equal(new[] { "Roman", "Empire" }, images.Select(image => image.gameObject.name));
        Assert.All(images, image => Assert.Equal((256, 256), (image.sprite.texture.width, image.sprite.texture.height)));
    }

    [Fact]
    public void PalaceKeepsTenNumberedLinesAtMostStrippedOfTheirNumbers()
    {
        var parse = typeof(ChatGPT).GetMethod("ParseImageDescriptions", BindingFlags.Instance | BindingFlags.NonPublic);
        var reply = "Ten items:\n1. Wall\nA note\n3. - Flag\n" + string.Join("\n", Enumerable.Range(4, 12).Select(n => $"{n}. Item{n}"));
        var descriptions = ((IEnumerable<string>)parse.Invoke(Jobs.Add<ChatGPT>(), new object[] { reply })).ToList();
        Assert.Equal(new[] { "Wall", "Flag", "Item4" }, descriptions.Take(3));
        Assert.Equal(10, descriptions.Count);
    }

    /// <summary>
    /// The loopback server opens its reply with the last word of the first message sent. So the
    /// Topic line shows which prompt the script chose: holocaust for the capitalised text, Usa for
    /// the lower-case one.
    /// </summary>
    [Theory]
    [InlineData("The Holocaust in Europe", "Topic: holocaust\n1. The\n")]
    [InlineData("the holocaust", "Topic: Usa\n1. the\n")]
    public void TopicLogsTheReplyToHolocaustOnlyForATextHoldingIt(string text, string reply) =>
        Assert.Contains(reply, Logged(() => Jobs.Topic(text)));

    [Fact]
    public void DrawingLogsTheReplyForTheWord() =>
        Assert.Contains("Topic: castle\n1. Create\n", Logged(() => Jobs.Drawing("castle")));

    [Fact]
    public void MemeKeepsItsCaptionAndShowsThePicture()
    {
        var canvas = Jobs.Meme("cats at work").canvas;
        Assert.StartsWith("Topic: work\n1. Create", PlayerPrefs.GetString("meme"));
        Assert.Equal("imageobj", Images(canvas).Single().gameObject.name);
    }

    [Fact]
    public void MemeWhosePictureIsRefusedKeepsItsCaptionWithNoImage()
    {
        // With 600 characters, the picture request gets the loopback server's 400 answer, which it
        // gives only for empty prompts or ones over 1000 characters. No image is added, but the
        // caption is still kept.
        var text = new string('a', 600);
        Assert.Equal(0, Jobs.Meme(text).canvas.childCount);
        Assert.StartsWith("Topic: " + text, PlayerPrefs.GetString("meme"));
    }

    private static void SaveNewImage()
    {
        using var file = File.Create(Path.Combine(Application.persistentDataPath, "new_image.png"));
        // A 64x48 RGB PNG of grey 204. It reads back as 204/255 = 0.8 per channel, with alpha 1.0
        // since the file has no alpha channel.
        new ImageWriter().WritePng(Enumerable.Repeat((byte)204, 64 * 48 * 3).ToArray(), 64, 48, ColorComponents.RedGreenBlue, file);
    }

    /// <summary>The saved PNG's grey, opaque, not the blank pixels of a resized texture.</summary>
    private static void AssertShowsTheSavedPng(Texture2D texture)
    {
        var pixel = texture.GetPixelBilinear(0.5f, 0.5f);
        Assert.Equal((0.8, 1.0), (Math.Round(pixel.r, 3), Math.Round(pixel.a, 3)));
    }

    [Fact]
    public void CaptureShowsTheSavedPngAsATextureOfThePanelsSize()
    {
        SaveNewImage();
        var handler = Jobs.Capture("300x200");
        Assert.False(handler.captureButton.interactable);
        // The texture takes the panel's 300x200, not the PNG's 64x48.
        Assert.Equal((300, 200), (handler.displayImage.texture.width, handler.displayImage.texture.height));
        AssertShowsTheSavedPng((Texture2D)handler.displayImage.texture);
    }

    [Fact]
    public void SpriteShowsTheSavedPngAsASpriteOfThePanelsSize()
    {
        SaveNewImage();
        var handler = Jobs.CaptureSprite("120.5x80");
        Assert.False(handler.captureButton.interactable);
        // A panel 120.5 wide gives a sprite texture 120 wide.
        Assert.Equal((120, 80), (handler.imageToUpdate.sprite.texture.width, handler.imageToUpdate.sprite.texture.height));
        AssertShowsTheSavedPng(handler.imageToUpdate.sprite.texture);
    }

    [Fact]
    public void BackgroundWrapsBothWays()
    {
        var back = Jobs.Background("back");
        // From the start, one back wraps to the last of four layers, 3, and four nexts come full
        // circle to 0.
        Assert.Equal((3, "layer3"), (back.backgroundNum, back.Layer_Sprites[0].name));
        var next = Jobs.Background("next next next next");
        Assert.Equal((0, "layer0"), (next.backgroundNum, next.Layer_Sprites[0].name));
    }

    [Fact]
    public void MusicPlaysThenStops() =>
        Assert.Contains("audio playing\nisPlaying True\nwe don stopped\nisPlaying False", Logged(() => Jobs.Music()));

    [Theory]
    [InlineData("menu", "play", "poll")]
    [InlineData("poll", "", "polling")]
    [InlineData("select", "", "contextscene")]
    public void ButtonsLoadTheirScene(string job, string input, string scene)
    {
        Jobs.Run(job, input);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuQuitQuitsTheApplication()
    {
        var quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Jobs.Run("menu", "quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    /// <summary>
    /// With no active touch POLLING stays on its GameObject; one touch removes it.
    /// </summary>
    [Theory]
    [InlineData("0", true)]
    [InlineData("1", false)]
    public void TouchRemovesPollingOnlyWhileATouchIsActive(string touches, bool kept) =>
        Assert.Equal(kept, Jobs.Touch(touches).GetComponent<POLLING>() != null);

    [Fact]
    public void TimerShowsTheTimeLeftEachFrameThenReloadsTheScene()
    {
        var loads = 0;
        Action<Scene> onLoaded = _ => loads++;
        SceneManager.sceneLoaded += onLoaded;
        // Steps of 0.5 from 1 show 0.5, 0 and -0.5. The two loads are the timer scene the job
        // loads first and the script's reload.
        var log = Logged(() => Jobs.Timer("1"));
        SceneManager.sceneLoaded -= onLoaded;
        Assert.Contains("text shows 0.5\n0\ntext shows 0\n-0.5\ntext shows -0.5\n", log);
        Assert.Equal(2, loads);
    }

    [Fact]
    public void LinkXmlIsTheRuntimesPreservationFile()
    {
        var path = Jobs.LinkXml();
        // The returned path is the link.xml beside the OpenAI runtime, which preserves that whole
        // assembly.
        Assert.EndsWith(Path.Combine("001_OpenAI", "Runtime", "link.xml"), path);
        Assert.Contains("<assembly fullname=\"OpenAI\" preserve=\"all\" />", File.ReadAllText(path));
    }
}
