// Plays the scene that player/ builds, frame by frame as the host does, and keeps the screen's lines.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The scripts keep statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    public const float Step = 0.05f;
    public readonly List<string> lines = new List<string>();
    public readonly Scene scene;

    public Play()
    {
        Screen.width = 1280;
        Screen.height = 720;
        Engine.Print = lines.Add;
        scene = new Scene();
    }

    public static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    /// <summary>One frame with the keys down, then frames without keys until seconds have passed.</summary>
    public void Run(float seconds, params KeyCode[] keys)
    {
        Engine.Frame(Step, keys);
        for (float t = Step; t < seconds - 0.001f; t += Step)
            Engine.Frame(Step);
    }

    public void Until(Func<bool> done, float seconds = 20)
    {
        for (float t = 0; !done(); t += Step)
        {
            Assert.True(t < seconds, "timed out");
            Engine.Frame(Step);
        }
    }

    /// <summary>From the title to the first round's choice, the seats joined with their keys.</summary>
    public void StartMatch(params KeyCode[] seats)
    {
        Run(7.5f);
        Run(Step, seats);
        Until(() => Game.chooseAction);
    }

    /// <summary>A click on an on-screen button held for one frame.</summary>
    public void Click(string button)
    {
        GUIButton pressed = Game.buttons.Find(b => b.btnName == button);
        pressed.SendMessage("OnMouseDown");
        Run(Step);
        pressed.SendMessage("OnMouseUp");
    }

    public static bool Shown(GameObject obj)
    {
        return obj.live && obj.activeInHierarchy;
    }

    public static string Pose(GameObject obj)
    {
        return obj.renderer.material.mainTexture.name;
    }

    public static float Alpha(GameObject obj)
    {
        return obj.renderer.material.color.a;
    }
}
