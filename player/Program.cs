// The host: loads the scene and runs it in the terminal at about 30 frames a second, with the measured
// time of each frame and the keys typed in it. Ctrl+C quits.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

Screen.width = 1280;
Screen.height = 720;
new Scene();
Stopwatch clock = Stopwatch.StartNew();
while (true)
{
    Thread.Sleep(33);
    List<KeyCode> keys = new List<KeyCode>();
    while (Console.KeyAvailable)
        keys.Add((KeyCode)char.ToLower(Console.ReadKey(true).KeyChar));
    float deltaTime = (float)clock.Elapsed.TotalSeconds;
    clock.Restart();
    Engine.Frame(deltaTime, keys.ToArray());
}
