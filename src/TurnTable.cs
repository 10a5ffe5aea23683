/*
 * Drives a prize wheel panel. Opening it fills the six reward labels from
 * ConstDefine.TurnTableRewards, caches the amounts, and shows or polls the ad button. A spin
 * starts from the free button or from CompleteAD. GetReward picks a slice using the cumulative
 * table built in Init, and it also rewires the TurnReward event. When the rotation finishes, that
 * event pays the cached amount and lights the slice's highlight. The PlayerPrefs flag
 * "NewDayForTurnTable" allows one free spin and is cleared after that spin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

/// <summary>
/// 抽奖界面控制
/// </summary>
public class TurnTable : MonoBehaviour
{
    public delegate void TurnRewardDe();
    public event TurnRewardDe TurnReward;

    public GameObject turntableGO;
    public Transform turntable, fg;
    public Button adBtn, starBtn, backBtn;
    public Text freeCountText, starText, ADNotAvailableText, remainTimeText;
    public GameObject[] bounds;

    public Text[] RewardTextList;
    public GameObject FreeButtonGameObject;
    public Button FreeButton;

    /// <summary>
    /// Holds the reward amount for each slice index 0-5 and is rebuilt every time the panel opens.
    /// GetRewardByIndex pays from it, so a spin pays the value that was shown when the panel was
    /// opened.
    /// </summary>
    private Dictionary<int, float> RewardListNumbers = new Dictionary<int, float>();
    private int starPrice;
    private int[] probability;
    /// <summary>
    /// Number of degrees kept clear of each slice's edges when GetReward picks a stop angle.
    /// </summary>
    private int offset = 10;

    private static TurnTable instance;
    public static TurnTable Instance
    {
        get
        {
            return instance;
        }
    }


    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Init();
        turntableGO.SetActive(false);
    }

    private void Init()
    {
        // Holds cumulative percent bounds: slice k wins when the roll is in [probability[k],
        // probability[k+1]). Only the first five ConstDefine.TurnTableProbability entries are
        // read, and the last slice gets whatever is left up to 100. For example, {30,20,20,15,10}
        // gives 0,30,50,70,85,95,100, so the sixth slice gets 5%.
        probability = new int[7];
        probability[0] = 0;
        probability[6] = 100;
        for (int i = 1; i < probability.Length - 1; i++)
        {
            probability[i] = ConstDefine.TurnTableProbability[i - 1] + probability[i - 1];
        }
    }

    public void OnBackBtn()
    {
        turntableGO.SetActive(false);
        turntable.localScale = Vector3.one;
        for (int i = 0; i < bounds.Length; i++)
        {
            bounds[i].SetActive(false);
        }
    }

    public void OnOpenBtn()
    {
        // Stops any running pop animation on this panel before the scale is reset, so a repeated
        // open always starts from size 1.
        DOTween.Kill(this, false);
        transform.localScale = Vector3.one;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1.1f, 0.1f));
        sequence.Append(transform.DOScale(1, 0.1f));
        // Tagging the sequence with this panel lets the Kill call above find it on the next open.
        sequence.SetTarget(this);

        turntableGO.SetActive(true);
        fg.localRotation = Quaternion.Euler(0, 0, 0);
        CheckADButtonStatus();

        //初始化奖励按钮
        if (PlayerPrefs.GetInt("NewDayForTurnTable", 1) == 1)
        {
            ADNotAvailableText.gameObject.SetActive(false);
        }

        FreeButtonGameObject.SetActive(PlayerPrefs.GetInt("NewDayForTurnTable", 1) == 1);

        //设置奖励显示的文本
        RewardListNumbers.Clear();
        // RewardListNumbers is cleared just above because Dictionary.Add would throw on keys left
        // over from a previous opening.
        for (int i = 0; i < 6; i++)
        {
            if(ConstDefine.TurnTableRewards[i][0] == 1)//表示金币按训练一次时的收益率*倍数
            {
                float realReward = GymSceneManager.Instance.CalculateGoldEarnRate(0) * ConstDefine.TurnTableRewards[i][1];
                RewardTextList[i].text = GymSceneManager.Instance.GetNumberStringByValue(realReward);
                RewardListNumbers.Add(i, realReward);
            }
            else//0表示钻石，
            {
                RewardTextList[i].text = GymSceneManager.Instance.GetNumberStringByValue(ConstDefine.TurnTableRewards[i][1]);
                RewardListNumbers.Add(i, ConstDefine.TurnTableRewards[i][1]);
            }
        }

        //统计广告展示次数
        if (adBtn.IsInteractable())
        {
            CounterManager.SendEvent(CounterEventType.ADButtonShow_TurnTable, 0);
        }
    }

    /// <summary>
    /// When no ad is ready, this disables the button and starts two endless tweens, both targeted
    /// at adBtn: a readiness check once per second and a dot animation. Killing adBtn's tweens,
    /// both before starting and once an ad becomes ready, stops the two loops together, so repeated
    /// calls don't stack them.
    /// </summary>
    private void CheckADButtonStatus()
    {
        if (TGSDKManager.CouldShowAD(TGSDKManager.TURN_TABLE))//广告ready
        {
            ADNotAvailableText.gameObject.SetActive(false);
            adBtn.interactable = true;
        }
        else //广告未ready
        {
            ADNotAvailableText.gameObject.SetActive(true);
            adBtn.interactable = false;

            //文字表现
            DOTween.Kill(adBtn, false);
            //每隔1s检查一次广告是否可以展示了，一旦广告可以展示了，就结束
            Sequence checkADOnTurnTableSequence = DOTween.Sequence();
            checkADOnTurnTableSequence.AppendInterval(1f);
            checkADOnTurnTableSequence.AppendCallback(() => {
                if (TGSDKManager.CouldShowAD(TGSDKManager.TURN_TABLE))
                {
                    ADNotAvailableText.gameObject.SetActive(false);
                    adBtn.interactable = true;
                    DOTween.Kill(adBtn, false); //终结当前Sequence
                }

            });
            checkADOnTurnTableSequence.SetLoops(-1);
            checkADOnTurnTableSequence.SetTarget(adBtn);

            //广告未准备展示时，来个小的表现增强体验 : 展示文字 "Ad is not available...~~.." 其中的小圆点会做循环
            ADNotAvailableText.text = LocalizationManager.GetTranslation("AD is not available");
            string currentStr = ADNotAvailableText.text;
            // Every 0.5 s the text drops its last 3, 2, 1, then 0 characters and wraps back to 3.
            // The effect is that the trailing three characters appear one at a time.
            int dotCountToRemove = 3;
            Sequence ADNotAvailableSequence = DOTween.Sequence();
            ADNotAvailableSequence.AppendInterval(0.5f);
            ADNotAvailableSequence.AppendCallback(() =>
            {
                ADNotAvailableText.text = currentStr.Substring(0, currentStr.Length - dotCountToRemove);
                dotCountToRemove--;
                if (dotCountToRemove < 0) dotCountToRemove = 3;
            });
            ADNotAvailableSequence.SetLoops(-1);
            ADNotAvailableSequence.SetTarget(adBtn);
        }

    }

    private bool CheckAdCouldShow()
    {
        return TGSDKManager.CouldShowAD(TGSDKManager.TURN_TABLE);
    }

    /// <summary>
    /// 处理免费抽奖按钮的点击
    /// </summary>
    public void OnFreeButton()
    {
        for (int i = 0; i < bounds.Length; i++)
        {
            bounds[i].SetActive(false);
        }
        CompleteAD();
    }

    /// <summary>
    /// 处理看广告获得抽奖机会的点击
    /// </summary>
    public void OnAdBtn()
    {
        // The click is counted even when no ad is ready. In that case nothing else happens.
        CounterManager.SendEvent(CounterEventType.ADButtonClick_TurnTable, 0);//统计广告按钮点击

        if (CheckAdCouldShow()) //广告可以展示
        {
            for (int i = 0; i < bounds.Length; i++)
            {
                bounds[i].SetActive(false);
            }
            CounterManager.SendEvent(CounterEventType.ADShow_TurnTable, 0); //统计调用广告的次数
            TGSDKManager.ShowAD(TGSDKManager.TURN_TABLE);  //展示广告
        }
    }

    /// <summary>
    /// Locks every button, then spins fg to the angle returned by GetReward. When the spin
    /// finishes, it fires TurnReward to pay out, unlocks the buttons, spends the free spin if one
    /// was available, and rechecks the ad button.
    /// </summary>
    public void CompleteAD()
    {
        //奖励的表现较为复杂，需要单独拿出呈现一下
        FreeButton.interactable = false;
        backBtn.interactable = false;
        starBtn.interactable = false;
        adBtn.interactable = false;

        // GetReward runs here, before the tween starts, because it rewires TurnReward.
        // FastBeyond360 turns through the full negative angle, so the extra laps show over the 3
        // seconds. SetUpdate(true) keeps the spin moving regardless of Time.timeScale.
        fg.DOLocalRotate(new Vector3(0, 0, GetReward()), 3, RotateMode.FastBeyond360).SetUpdate(true).SetEase(Ease.OutCirc).OnComplete(() =>
        {
            //增加积分
            if (TurnReward != null)
            {
                TurnReward();
            }

            backBtn.interactable = true;
            // adBtn is re-enabled here unconditionally. The CheckADButtonStatus call below
            // disables it again if no ad is ready.
            adBtn.interactable = true;
            starBtn.interactable = true;
            FreeButton.interactable = true;

            if (PlayerPrefs.GetInt("NewDayForTurnTable", 1) == 1)
            {
                //意思是对免费抽奖次数进行扣除
                FreeButtonGameObject.SetActive(false);
                PlayerPrefs.SetInt("NewDayForTurnTable", 0);
            }

            //处理广告按钮的显示\隐藏
            CheckADButtonStatus();
            GymSceneManager.Instance.TurnTableRedPointGameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Rolls 0-99 and returns a target z rotation. The angle is random within the chosen slice,
    /// kept offset degrees from both edges, then reduced by 1440 so the wheel makes four extra
    /// turns. For example, slice 1 spans -385 to -331, so the stop falls between -375 and -341, and
    /// subtracting 1440 lands it between -1815 and -1781.
    /// </summary>
    private int GetReward()
    {
        int rand = Random.Range(0, 100);
        if (rand >= probability[0] && rand < probability[1])
        {
            rand = Random.Range(-331 - offset, -385 + offset);
            rand -= 360 * 4;
            // Setting the event to null drops the previous spin's handler, so TurnReward carries
            // only this spin's slice.
            TurnReward = null;
            TurnReward += () =>
            {
                Reward_1();
                bounds[0].SetActive(true);
            };
            return rand;
        }
        if (rand >= probability[1] && rand < probability[2])
        {
            rand = Random.Range(-273 - offset, -331 + offset);
            rand -= 360 * 4;
            TurnReward = null;
            TurnReward += () =>
            {
                Reward_2();
                bounds[1].SetActive(true);
            };
            return rand;
        }
        if (rand >= probability[2] && rand < probability[3])
        {
            rand = Random.Range(-213 - offset, -273 + offset);
            rand -= 360 * 4;
            TurnReward = null;
            TurnReward += () =>
            {
                Reward_3();
                bounds[2].SetActive(true);
            };
            return rand;
        }
        if (rand >= probability[3] && rand < probability[4])
        {
            rand = Random.Range(-145 - offset, -213 + offset);
            rand -= 360 * 4;
            TurnReward = null;
            TurnReward += () =>
            {
                Reward_4();
                bounds[3].SetActive(true);
            };
            return rand;
        }
        if (rand >= probability[4] && rand < probability[5])
        {
            rand = Random.Range(-85 - offset, -145 + offset);
            rand -= 360 * 4;
            TurnReward = null;
            TurnReward += () =>
            {
                Reward_5();
                bounds[4].SetActive(true);
            };
            return rand;
        }
        if (rand >= probability[5] && rand < probability[6])
        {
            rand = Random.Range(-25 - offset, -85 + offset);
            rand -= 360 * 4;
            TurnReward = null;
            TurnReward += () =>
            {
                Reward_6();
                bounds[5].SetActive(true);
            };
            return rand;
        }
        return 0;
    }

    private void UseStar(int count)
    {
    }

    /// <summary>
    /// 原定的奖励最基础计算公示，但后期调整成万为单位，所以逐渐废弃此参数
    /// </summary>
    /// <returns></returns>
    private int GetStarCount()
    {
        return 10;
    }


    private void Reward_1()
    {
        GetRewardByIndex(0);
    }

    private void Reward_2()
    {
        GetRewardByIndex(1);
    }

    private void Reward_3()
    {
        GetRewardByIndex(2);
    }

    private void Reward_4()
    {
        GetRewardByIndex(3);
    }

    private void Reward_5()
    {
        GetRewardByIndex(4);
    }

    private void Reward_6()
    {
        GetRewardByIndex(5);
    }

    /// <summary>
    /// Type 1 rewards show the gold effect and all other types show the gem effect. Both appear at
    /// the slice label's position and use the amount cached by OnOpenBtn.
    /// </summary>
    private void GetRewardByIndex(int pRewardIndex)
    {
        if(ConstDefine.TurnTableRewards[pRewardIndex][0] == 1)
        {
            GymSceneManager.Instance.ShowAddGoldEffectAtPosition(RewardTextList[pRewardIndex].transform.position, RewardListNumbers[pRewardIndex]);
        }
        else
        {
            GymSceneManager.Instance.ShowAddGemEffectAtPosition(RewardTextList[pRewardIndex].transform.position, RewardListNumbers[pRewardIndex]);
        }

        //为转盘奖励数量统计做收集
        PlayerPrefs.SetInt("LuckyWheelCount", PlayerPrefs.GetInt("LuckyWheelCount", 0) + 1);
    }

}
