// The start: does the engine's part of launching the game, and no more. It loads the first scene
// (an "ADManager" object with ADManager and a "Splash" object with Splash), steps frames until the
// splash has loaded "MainMenuTemp", creates the menu's MainMenuAds, steps a few more frames, and
// prints what happened.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static string scene = SceneManager.GetActiveScene().name;

    static void Main()
    {
        new GameObject("ADManager").AddComponent<ADManager>();
        new GameObject("Splash").AddComponent<Splash>();
        Console.WriteLine("sound paused during the splash: " + AudioListener.pause);
        for (int i = 0; i < 100 && SceneManager.GetActiveScene().name != "MainMenuTemp"; i++)
            Step();
        new GameObject("MainMenu").AddComponent<MainMenuAds>();
        for (int i = 0; i < 5; i++)
            Step();
        Console.WriteLine("ad status from the SDK: " + ADManager.displayStatus);
        Console.WriteLine("interstitials shown: " + APPTUTTi.SuperSDK.Instance.interstitialsShown);
        Console.WriteLine("sound on: " + !AudioListener.pause);
    }

    static void Step()
    {
        Engine.Frame(0.1f);
        if (SceneManager.GetActiveScene().name != scene)
        {
            scene = SceneManager.GetActiveScene().name;
            Console.WriteLine("at " + Time.time.ToString("0.0") + " s scene loaded: " + scene);
        }
    }
}
