// The start: loads scene 0 and runs frames until Application.Quit or the seconds given (default 10).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
        GameScenes.Register();
        EngineHost.LoadFirstScene();
        EngineHost.RunUntil(() => EngineHost.QuitRequested, seconds);
        Debug.Log("Host: stopped at scene " + Application.loadedLevel + " (" + Application.loadedLevelName + ")");
        return 0;
    }
}
