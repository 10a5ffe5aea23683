// Stand-in for the ByteDance light-game ad and log SDK (namespace ByteDance.Union). A plain
// stand-in: a reward video loads on a later frame, and a shown one plays to its end on later
// frames (show, complete, reward verified, close). The log manager keeps and logs its events.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public class LGBaseConfigAdDTO
    {
        public struct ExpectedImageSize
        {
            public int width, height;
            public ExpectedImageSize(int width, int height) { this.width = width; this.height = height; }
        }
    }

    public class LGRewardVideoAdDTO : LGBaseConfigAdDTO
    {
        internal string codeID, userID, rewardName, extra;
        internal int rewardAmount, orientation;
        internal ExpectedImageSize imageSize;

        public void SetCodeID(string value) { codeID = value; }
        public void SetUserID(string value) { userID = value; }
        public void SetRewardName(string value) { rewardName = value; }
        public void SetRewardAmount(int value) { rewardAmount = value; }
        public void SetExtra(string value) { extra = value; }
        public void SetExpectedImageSize(ExpectedImageSize value) { imageSize = value; }
        public void SetVideoPlayOrientation(int value) { orientation = value; }
    }

    public interface ILGRewardAdInteractionCallback
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
        void OnSkippedVideo();
    }

    public class LGRewardVideoAd
    {
        /// <summary>How long a shown ad plays, in unscaled seconds.</summary>
        public const float PlaySeconds = 1f;
        private static int playing;

        static LGRewardVideoAd() { Engine.Resetting += () => playing = 0; }

        /// <summary>Stand-in member: whether a shown ad covers the screen (from its show until its close).</summary>
        public static bool Playing { get { return playing > 0; } }
        private readonly LGRewardVideoAdDTO dto;
        private ILGRewardAdInteractionCallback callback;

        internal LGRewardVideoAd(LGRewardVideoAdDTO dto) { this.dto = dto; }

        public void SetInteractionCallback(ILGRewardAdInteractionCallback callback) { this.callback = callback; }

        public void ShowRewardVideoAd()
        {
            ILGRewardAdInteractionCallback shown = callback;
            Debug.Log("[ad] show reward video " + dto.codeID);
            playing++;
            Engine.After(0, () => shown.OnAdShow());
            Engine.After(PlaySeconds, () =>
            {
                playing--;
                shown.OnVideoComplete();
                shown.OnRewardVerify(true, dto.rewardAmount, dto.rewardName);
                shown.OnAdClose();
            });
        }

        public void Dispose() { callback = null; }
    }

    public class LGADManager
    {
        public void LoadRewardVideoAd(LGRewardVideoAdDTO dto, ILGRewardVideoAdCallback callback)
        {
            Debug.Log("[ad] load reward video " + dto.codeID);
            Engine.After(0, () => callback.OnRewardVideoAdLoad(new LGRewardVideoAd(dto)));
        }
    }

    public class LightGameSDK
    {
        public LGADManager GetADManager() { return new LGADManager(); }
    }

    public static class LGLogManager
    {
        public static readonly List<string> Events = new List<string>();

        public static void OnEventV3(string eventName, string paramsJson)
        {
            Events.Add(eventName);
            Debug.Log("[log] " + eventName + " " + paramsJson);
        }

        public static void SetHeaderInfo(Dictionary<string, object> headerInfo)
        {
            Debug.Log("[log] header " + string.Join(", ", headerInfo));
        }
    }

    // Types the SDK's interfaces only name.
    public class LGFullScreenVideoAd { }
    public class LGNativeAd { }
    public class LGDouYinShareResult { }
    public class LGScreenRecordResult { }
    public class LGAIVideoEditorShareResult { }
}
