/*
 * Loads one rewarded video ad at a time through LightGameSDK and reports how each viewing ended.
 * Awake starts a load, and the load callback stores the ad, while a failed load retries a limited
 * number of times. AutoShowReward plays the stored ad. OnVideoComplete sets AdComplete, and
 * OnAdClose calls ExRewardFinish, which raises RewardFinish and CheckButton for a completed view
 * or RewardNoFinish otherwise. ExRewardFinish then disposes the ad and starts the next load. The
 * class also stores an A/B test group and returns the slot string.
 */
using ByteDance.Union;
using System;
using UnityEngine;

public class CustomTTADManager : MyMonoSingletons<CustomTTADManager>
{
    [HideInInspector]
    public bool couldShow = false;
    [HideInInspector]
    public bool AdComplete = false;
    private string SlotID = "YOUR_REWARD_AD_SLOT_ID";
    private LGRewardVideoAd rewardAd;

    public delegate void CheckButtonDe();
    public delegate void RewardFinishDe();
    public delegate void RewardNoFinishDe();

    public event RewardFinishDe RewardFinish;
    public event CheckButtonDe CheckButton;
    public event RewardNoFinishDe RewardNoFinish;

    [HideInInspector]
    public int loadedNumber;
    void Awake()
    {
        LoadRewardVideo();
    }

    public void AutoShowReward()
    {
        // Showing needs a stored ad, and one exists only between OnRewardVideoAdLoad and the
        // disposal in ExRewardFinish.
        if (rewardAd == null)
        {
            Debug.LogError("请先加载广告");
            return;
        }
        // A fresh interaction callback is attached for each show and routes completion and close
        // back into this manager.
        rewardAd.SetInteractionCallback(new InteractionCallback(this));
        rewardAd.ShowRewardVideoAd();
    }

    public void ExRewardFinish()
    {
        // Only OnVideoComplete sets AdComplete, so an ad closed before its video completes takes
        // the RewardNoFinish branch.
        if (AdComplete)
        {
            if (RewardFinish != null)
                RewardFinish();
            if (CheckButton != null)
                CheckButton();
        }
        else
        {
            if (RewardNoFinish != null)
                RewardNoFinish();
        }
        // Settled: the next ad must play to its end again before it pays.
        AdComplete = false;
        // couldShow is cleared only here together with the disposed ad, so it stays false until
        // the reload below succeeds.
        if (rewardAd != null)
        {
            rewardAd.Dispose();
            rewardAd = null;
            couldShow = false;
        }
        LoadRewardVideo();
    }

    #region 加载广告
    public void LoadRewardVideo()
    {
        // Every load attempt, retries included, counts as one ADRequest, and both load callbacks
        // send ADSend.
        CounterManager.SendEvent(CounterEventType.ADRequest, 0);
        var sdk = new LightGameSDK();
        var adManager = sdk.GetADManager();
        var adDto = new LGRewardVideoAdDTO();
        adDto.SetCodeID(SlotID);
        adDto.SetUserID("user123");
        adDto.SetRewardName("金币");
        adDto.SetRewardAmount(3);
        adDto.SetExtra("media_extra");
        adDto.SetExpectedImageSize(new LGBaseConfigAdDTO.ExpectedImageSize(1080, 1920));
        adDto.SetVideoPlayOrientation(1);
        // With no ad manager nothing is requested and no callback runs, so rewardAd stays null.
        if (adManager != null)
        {
            adManager.LoadRewardVideoAd(adDto, new LGRewardVideoAdCallback(this));
        }
    }

    private class LGRewardVideoAdCallback : ILGRewardVideoAdCallback
    {
        private CustomTTADManager customTTADManager;

        public LGRewardVideoAdCallback(CustomTTADManager customTTADManager)
        {
            this.customTTADManager = customTTADManager;
        }

        public void OnError(int code, string message)
        {
            SpecificCounter.adCode = code + "";
            Debug.LogError("OnRewardError: " + message);
            // Counts 0, 1 and 2 each retry and increment, giving three retries after the first
            // failure. At 3 the counter resets to 0 without retrying, so a later load again gets
            // three retries.
            if (MyMonoSingletons<CustomTTADManager>.Instance.loadedNumber < 3)
            {
                MyMonoSingletons<CustomTTADManager>.Instance.LoadRewardVideo();
                MyMonoSingletons<CustomTTADManager>.Instance.loadedNumber++;

            }
            else
            {
                MyMonoSingletons<CustomTTADManager>.Instance.loadedNumber = 0;
            }
            CounterManager.SendEvent(CounterEventType.ADSend, 0);
        }
        public void OnRewardVideoAdLoad(LGRewardVideoAd ad)
        {
            SpecificCounter.adCode = "";
            customTTADManager.rewardAd = ad;
            // A loaded ad marks couldShow; ExRewardFinish clears it once the ad is used.
            MyMonoSingletons<CustomTTADManager>.Instance.NotifyAdLoaded();
            // A successful load also resets the retry count.
            MyMonoSingletons<CustomTTADManager>.Instance.loadedNumber = 0;
            CounterManager.SendEvent(CounterEventType.ADSend, 0);//双倍领取广告-填充数
        }
    }

    public void NotifyComplete(bool isComplete = true)
    {
        AdComplete = isComplete;
    }

    public void NotifyAdLoaded(bool isLoaded = true)
    {
        couldShow = isLoaded;
    }
    #endregion

    #region 广告交互
    private class InteractionCallback : ILGRewardAdInteractionCallback
    {
        private CustomTTADManager customTTADManager;

        public InteractionCallback(CustomTTADManager customTTADManager)
        {
            this.customTTADManager = customTTADManager;
        }

        public void OnAdClose()
        {
            Debug.Log("rewardVideoAd close");
            MyMonoSingletons<CustomTTADManager>.Instance.ExRewardFinish();
        }

        public void OnAdShow()
        {
        }

        public void OnAdVideoBarClick()
        {
        }

        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            Debug.Log("verify:" + rewardVerify + " amount:" + rewardAmount + " name:" + rewardName);
        }

        public void OnSkippedVideo()
        {
        }

        public void OnVideoComplete()
        {
            Debug.Log("rewardVideoAd complete");
            //开启领取按钮
            MyMonoSingletons<CustomTTADManager>.Instance.NotifyComplete(true);
        }

        public void OnVideoError()
        {
        }
    }
    #endregion

    #region AB测试
    public void SetNewData(String v)
    {
        Debug.Log("ABTest   value : " + v);
        bool isGroupB = "B".Equals(v);
        // Returns early once the saved value differs from the default, so a group stored as a
        // non-default value is never overwritten by later calls.
        if (PlayerPrefs.GetInt("IsNewData", ConstDefine.DefaultIsNewData) != ConstDefine.DefaultIsNewData)
            return;
        ConstDefine.isNewData = isGroupB;
        PlayerPrefs.SetInt("IsNewData", isGroupB ? 1 : 0);
        // Skipped when no GymSceneManager instance exists; otherwise its max levels are refreshed
        // to match the new group.
        if (GymSceneManager.Instance)
        {
            GymSceneManager.Instance.RefreshMaxLevels();
        }
    }
    #endregion

    #region SlotID
    /// <summary>
    /// Returns the same slot string that LoadRewardVideo sends.
    /// </summary>
    public static string GetCodeID()
    {
        return "YOUR_REWARD_AD_SLOT_ID";
    }
    #endregion
}
