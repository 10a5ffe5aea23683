/*
 * Routes rewarded ads. ShowAD checks CustomTTADManager.couldShow, stores the scene string in a
 * static field, starts the reward ad, logs a show event and mutes all sound. When
 * CustomTTADManager raises RewardFinish or RewardNoFinish, the handlers subscribed in Start call
 * OnADClose with that stored scene and the award flag. OnADClose then grants the matching reward,
 * logs an end event, restores sound and counts watched ads. ShowAD must therefore run before the
 * close event, and only one ad's scene is tracked at a time.
 */
using UnityEngine;

public class TGSDKManager : MonoBehaviour
{
    private const string APPID = "YOUR_TGSDK_APP_ID";

    /// <summary>
    /// These scene strings serve both as ShowAD arguments and as case labels in the two switches
    /// below.
    /// </summary>
    public const string LEVEL_UP_MULTI3 = "YOUR_LEVEL_UP_MULTI3_SCENE_ID";
    public const string RANDOM_SKILL_UPGRADE = "YOUR_RANDOM_SKILL_UPGRADE_SCENE_ID";
    public const string DOUBLE_GOLD = "YOUR_DOUBLE_GOLD_SCENE_ID";
    public const string RANDOM_FLOAT = "YOUR_RANDOM_FLOAT_SCENE_ID";
    public const string OFFLINE_REWARD_MULTI3 = "YOUR_OFFLINE_REWARD_MULTI3_SCENE_ID";
    public const string DOUBLE_EXP = "YOUR_DOUBLE_EXP_SCENE_ID";
    public const string DOUBLE_SPEED = "YOUR_DOUBLE_SPEED_SCENE_ID";
    public const string DOUBLE_SIGNIN = "DoubleSignIn";
    public const string TURN_TABLE = "TurnTable";
    public const string GEM_PLUS = "GemPlus";
    public const string SWIM_MULTI3 = "SwimMulti3";

    /// <summary>
    /// ShowAD sets this and the reward callbacks read it. A second ShowAD before the first ad
    /// closes would replace it, and the first close would then be routed as the second scene.
    /// </summary>
    private static string currentSceneStr;

    private void Start()
    {
        // Subscribed once per Start. These lambdas carry no scene of their own and pass an empty
        // ad name, relying on currentSceneStr.
        CustomTTADManager.Instance.RewardFinish += () =>
        {
            OnADClose(currentSceneStr, "", true);
        };
        CustomTTADManager.Instance.RewardNoFinish += () =>
        {
            OnADClose(currentSceneStr, "", false);
        };
    }

    /// <summary>
    /// The scene argument is not used; availability comes only from the ad manager's couldShow
    /// flag.
    /// </summary>
    public static bool CouldShowAD(string pScene)
    {
        return CustomTTADManager.Instance.couldShow;
    }
    /// <summary>
    /// 展示广告
    /// </summary>
    /// <param name="pScene">广告类型</param>
    public static bool ShowAD(string pScene)
    {
        // Returns false before touching currentSceneStr or sound, so a refused ad leaves both as
        // they were.
        if (!CouldShowAD(pScene))
            return false;
        currentSceneStr = pScene;
        CustomTTADManager.Instance.AutoShowReward();
        // Logs the show event with value 0 for each listed scene. A scene without a case here,
        // such as RANDOM_SKILL_UPGRADE, logs nothing.
        switch (pScene)
        {
            case TGSDKManager.SWIM_MULTI3:
                CounterManager.SendEvent(CounterEventType.ADShow_Swim, 0);
                break;
            case TGSDKManager.DOUBLE_EXP:
                CounterManager.SendEvent(CounterEventType.ADShow_DoubleExp, 0);
                break;
            case TGSDKManager.DOUBLE_GOLD:
                CounterManager.SendEvent(CounterEventType.ADShow_DoubleGold, 0);
                break;
            case TGSDKManager.DOUBLE_SIGNIN:
                CounterManager.SendEvent(CounterEventType.ADShow_DoubleSign, 0);
                break;
            case TGSDKManager.DOUBLE_SPEED:
                CounterManager.SendEvent(CounterEventType.ADShow_DoubleSpeed, 0);
                break;
            case TGSDKManager.RANDOM_FLOAT:
                CounterManager.SendEvent(CounterEventType.ADShow_FloatBonus, 0);
                break;
            case TGSDKManager.GEM_PLUS:
                CounterManager.SendEvent(CounterEventType.ADShow_GemPlus, 0);
                break;
            case TGSDKManager.LEVEL_UP_MULTI3:
                CounterManager.SendEvent(CounterEventType.ADShow_LevelUpMulti3, 0);
                break;
            case TGSDKManager.OFFLINE_REWARD_MULTI3:
                CounterManager.SendEvent(CounterEventType.ADShow_OffLineMulti3, 0);
                break;
            case TGSDKManager.TURN_TABLE:
                CounterManager.SendEvent(CounterEventType.ADShow_TurnTable, 0);
                break;
        }
        //播放广告时静音
        SoundManager.Instance.MuteAllSound();
        return true;
    }

    public static void OnADShowSuccess(string pScene, string pName)
    {
    }

    /// <summary>
    /// Restores audio only when the saved sound setting is on, so a player who chose mute stays
    /// muted after the failure.
    /// </summary>
    public static void OnADShowFailed(string pScene, string pName, string pError)
    {
        Debug.Log(pError);
        if (GymSceneManager.Instance.saveData.IsSoundActive)
            SoundManager.Instance.OpenAllSound();
    }

    public static void OnADClose(string pScene, string pName, bool pAward)
    {
        // Each case grants its reward only when pAward is true, but logs the end event either way,
        // with 1 for rewarded and 0 for not.
        switch (pScene)
        {
            case TGSDKManager.SWIM_MULTI3:
                if (pAward)
                {
                    GymSceneManager.Instance.CompleteSwimAD(true);
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_Swim, (pAward ? 1 : 0));
                break;
            case TGSDKManager.LEVEL_UP_MULTI3:
                if (pAward)
                {
                    GymSceneManager.Instance.CompleteLevelUpMulti3();
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_LevelUpMulti3, (pAward ? 1 : 0));
                break;
            case TGSDKManager.DOUBLE_GOLD:
                if (pAward)
                {
                    GymSceneManager.Instance.StartDoublingEffect(ADType.DoubleGold);
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_DoubleGold, (pAward ? 1 : 0));
                break;
            case TGSDKManager.DOUBLE_EXP:
                if (pAward)
                {
                    GymSceneManager.Instance.StartDoublingEffect(ADType.DoubleExp);
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_DoubleExp, (pAward ? 1 : 0));
                break;
            case TGSDKManager.DOUBLE_SPEED:
                if (pAward)
                {
                    GymSceneManager.Instance.StartDoublingEffect(ADType.DoubleSpeed);
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_DoubleSpeed, (pAward ? 1 : 0));
                break;
            case TGSDKManager.RANDOM_FLOAT:
                if (pAward)
                {
                    GymSceneManager.Instance.GiveFloatingBonusReward();
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_FloatBonus, (pAward ? 1 : 0));
                break;
            case TGSDKManager.OFFLINE_REWARD_MULTI3:
                if (pAward)
                {
                    GymSceneManager.Instance.CompleteOffLineMulti3();
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_OffLineMulti3, (pAward ? 1 : 0));
                break;
            case TGSDKManager.DOUBLE_SIGNIN:
                if (pAward)
                {
                    CheckIn.Instance.OnCompleteAD();
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_DoubleSign, (pAward ? 1 : 0));
                break;
            case TGSDKManager.TURN_TABLE:
                if (pAward)
                {
                    TurnTable.Instance.CompleteAD();
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_TurnTable, (pAward ? 1 : 0));
                break;
            case TGSDKManager.GEM_PLUS:
                if (pAward)
                {
                    GymSceneManager.Instance.GetGemPlusReward();
                }
                CounterManager.SendEvent(CounterEventType.ADShowEnd_GemPlus, (pAward ? 1 : 0));
                break;
            default:
                // An unknown scene logs an error here but still runs the sound, ad count and task
                // update steps below.
                Debug.LogError("未知场景类型");
                break;
        }
        // Undoes the mute from ShowAD unless the saved sound setting is off.
        if (GymSceneManager.Instance.saveData.IsSoundActive)
            SoundManager.Instance.OpenAllSound();
        // WatchADCount in PlayerPrefs grows only on rewarded closes, so a count of 4 becomes 5.
        if (pAward)
            PlayerPrefs.SetInt("WatchADCount", PlayerPrefs.GetInt("WatchADCount", 0) + 1);
        // Runs on every close, rewarded or not, after WatchADCount has been updated.
        GymSceneManager.Instance.UpdateMainTaskAndAchievementStatus();
    }

    public static void OnADClick(string pScene, string pName)
    {
    }
}
