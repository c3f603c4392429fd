// Stand-in for the Yomob TGSDK ad service (namespace Together), written for this project: ads are ready once
// preloaded; ShowAd reports "ad: SCENE" to the host and, for a scene registered as rewarded, calls
// AdRewardSuccessCallback as a watched video does. A full-screen ad calls nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        private static readonly HashSet<string> rewardScenes = new HashSet<string>();
        private static bool ready;

        public static Action<string> AdRewardSuccessCallback;

        public static void Initialize(string appId, string channelId)
        {
        }

        public static void PreloadAd() => ready = true;

        public static bool CouldShowAd(string sceneId) => ready;

        // The start marks its rewarded video scene with this.
        public static void RegisterRewardScene(string sceneId) => rewardScenes.Add(sceneId);

        public static void ShowAd(string sceneId)
        {
            Host.Report("ad: " + sceneId);
            if (rewardScenes.Contains(sceneId))
            {
                AdRewardSuccessCallback?.Invoke(sceneId);
            }
        }

        // Host.Reset: no ads ready, no callback, no rewarded scenes.
        internal static void Reset()
        {
            rewardScenes.Clear();
            ready = false;
            AdRewardSuccessCallback = null;
        }
    }
}
