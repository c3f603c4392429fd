// The start: Unity would load scene 0 from the project; here it is built in code (MainScene) and
// played through the engine stand-in's console host.
using System;
using Together;
using UnityEngine;

public static class Program
{
    public static void Register()
    {
        Host.RegisterScene(0, MainScene.Build);
        // The rewarded video of AdsManager; the other ad scene is the full-screen one.
        TGSDK.RegisterRewardScene("YOUR_REWARD_SCENE_ID");
    }

    public static void Main()
    {
        Register();
        Host.Boot(0);
        Host.Run(Console.In, Console.Out);
    }
}
