/*
 * Runs the swimming-pool mini-game's per-frame states, scores a finished race into a persisted
 * rank-and-star ladder, and drives the result popup with its ad-multiplied gem reward. The flow is
 * UpdateSwimmingPool counting down into SwimStartRace, waiting for three finishers, then
 * FinishSwimmingRace, which after a camera move calls ShowSwimRaceResult; closing that popup or
 * completing the ad goes through CompleteSwimAD. Both UpdateSwimmingPool and ShowSwimRaceResult
 * read swimPlayerRank, where -1 means "not finished yet". Also included are the door plate queue
 * counter, layer-masked click selection of scene objects, a fade transition into the pool,
 * keyboard debug shortcuts, and the timer for the doubling bonus.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using I2.Loc;
using TGSDK;
using Image = UnityEngine.UI.Image;
using Button = UnityEngine.UI.Button;
using Toggle = UnityEngine.UI.Toggle;
using Text = UnityEngine.UI.Text;
using evbevik.util;
using evbevik;
using UnityEngine.SceneManagement;
using Vector3 = UnityEngine.Vector3;
using Random = UnityEngine.Random;

public partial class GymSceneManager : MonoBehaviour
{
    #region 门口相关
    //更新门口牌的文字
    void UpdateDoorPlateText()
    {
        // Pads each number to two digits, so 7 customers with capacity 12 reads "07/12"; values of
        // 100 or more are shown unpadded.
        WaitLinePlateText.text =
            (queueCustomerList.Count < 10 ? "0" : "") + queueCustomerList.Count.ToString() + "/" + (queueCustomerCapacity < 10 ? "0" : "") + queueCustomerCapacity.ToString();
    }


    #endregion

    #region 泳池相关

    void UpdateSwimmingPool()
    {
        // Called each frame. Each state moves forward only, so the work inside each branch runs
        // once per race.
        switch (swimmingPoolStatus)
        {
            case SwimmingPoolStatus.CountingDown:
                swimCountDown -= Time.deltaTime;
                // The cast truncates, so the display changes only when the timer crosses a whole
                // second. For example, a drop from 3.02 to 2.99 gives 2 < 3 and shows "2". Between
                // 1 and 0 the integer is 0, so "Start" shows for about the last second.
                if ((int)swimCountDown < swimCountDownInteger)
                {
                    swimCountDownInteger = (int)swimCountDown;
                    if (swimCountDownInteger > 0)
                    {
                        SwimCenterMessageText.text = swimCountDownInteger.ToString();
                    }
                    else
                    {
                        SwimCenterMessageText.text = LocalizationManager.GetTranslation("Start");
                    }
                    // Kills the previous pop tween before restarting from scale 0.1, so the new
                    // number never inherits a half-finished scale.
                    SwimCenterMessageText.transform.DOKill();
                    SwimCenterMessageText.transform.localScale = Vector3.one * 0.1f;
                    SwimCenterMessageText.transform.DOScale(1.5f, 0.95f).SetEase(Ease.OutBack);
                }
                // The same frame that finishes the countdown also switches to Racing through
                // SwimStartRace, so this block does not repeat.
                if (swimCountDown <= 0)
                {
                    SwimCenterMessageText.text = "";
                    SwimCenterMessageText.transform.localScale = Vector3.one;
                    SwimBottomMessageGameObject.SetActive(true);
                    // Tweens are tagged with the GameObject through SetTarget, which lets this
                    // Kill stop an endless pulse left over from an earlier race.
                    DOTween.Kill(SwimBottomMessageGameObject);
                    var s = DOTween.Sequence();
                    s.Append(SwimBottomMessageGameObject.transform.DOScale(Vector3.one * 0.8f, 0.28f).SetEase(Ease.Linear));
                    s.Append(SwimBottomMessageGameObject.transform.DOScale(Vector3.one, 0.28f).SetEase(Ease.Linear));
                    s.SetLoops(-1);
                    s.SetTarget(SwimBottomMessageGameObject);
                    SwimClickAccFullScreenButton.gameObject.SetActive(true);
                    // Clears listeners first so repeated races don't stack several Click calls
                    // onto one tap.
                    SwimClickAccFullScreenButton.onClick.RemoveAllListeners();
                    SwimClickAccFullScreenButton.onClick
                        .AddListener(() => { swimPlayerController.Click(); });
                    SwimStartRace();
                }

                break;
            case SwimmingPoolStatus.Racing:

                // A positive rank means the player has touched the wall, so the "tap to swim"
                // prompt is hidden.
                if (swimPlayerRank > 0)
                {
                    SwimBottomMessageGameObject.SetActive(false);
                }

                // After three finishers the race is decided. A player who has not finished is
                // placed last (4).
                if (swimFinishRaceCount >= 3)
                {
                    if (swimPlayerRank <= 0)
                    {
                        swimPlayerRank = 4;
                        SwimBottomMessageGameObject.SetActive(false);
                    }

                    // Setting End before the delayed call keeps this branch from scheduling
                    // FinishSwimmingRace again on later frames.
                    swimmingPoolStatus = SwimmingPoolStatus.End;
                    var s = DOTween.Sequence();
                    s.AppendInterval(1f);
                    s.AppendCallback(() => { FinishSwimmingRace(); });
                }

                break;
            case SwimmingPoolStatus.End:

                break;
        }
    }


    void ShowSwimRaceResult()
    {
        SwimPriceGivingPopupGameObject.SetActive(true);
        // When the tripling ad is ready, the button is enabled at once. Otherwise a waiting label
        // animates while a one-second poll waits for the ad to become ready.
        if (TGSDKManager.CouldShowAD(TGSDKManager.SWIM_MULTI3))
        {
            SwimPriceGivingADNotAvailableText.gameObject.SetActive(false);
            SwimPriceGivingADButton.interactable = true;
            CounterManager.SendEvent(CounterEventType.ADButtonShow_Swim);
        }
        else
        {
            SwimPriceGivingADNotAvailableText.text = LocalizationManager.GetTranslation("AD is not available");
            // Keeps the full translated text so the animation can trim its tail. The text needs at
            // least three characters, or Substring throws when index is 3.
            var currentStr = SwimPriceGivingADNotAvailableText.GetComponent<Text>().text;
            SwimPriceGivingADNotAvailableText.gameObject.SetActive(true);
            SwimPriceGivingADButton.interactable = false;
            // Removes loops from an earlier showing of the popup. Both new sequences below target
            // the ad button, so one Kill stops them together.
            DOTween.Kill(SwimPriceGivingADButton);
            int index = 3;
            var s = DOTween.Sequence();
            s.AppendInterval(1f);
            s.AppendCallback(() =>
            {
                // Polls every second. When the ad becomes available, this kills both its own loop
                // and the text animation, and enables the button.
                if (TGSDKManager.CouldShowAD(TGSDKManager.SWIM_MULTI3))
                {
                    SwimPriceGivingADNotAvailableText.gameObject.SetActive(false);
                    SwimPriceGivingADButton.interactable = true;
                    CounterManager.SendEvent(CounterEventType.ADButtonShow_Swim);
                    DOTween.Kill(SwimPriceGivingADButton);
                }
            });
            s.SetLoops(-1);
            s.SetTarget(SwimPriceGivingADButton);
            var s2 = DOTween.Sequence();
            s2.AppendInterval(0.5f);
            s2.AppendCallback(() =>
            {
                // Cycles index 3, 2, 1, 0 every half second, so the label drops its last 3, then
                // 2, 1 and 0 characters, then starts over.
                SwimPriceGivingADNotAvailableText.text = currentStr.Substring(0, currentStr.Length - index);
                if (--index < 0)
                {
                    index = 3;
                }
            });
            s2.SetLoops(-1);
            s2.SetTarget(SwimPriceGivingADButton);
        }

        // The close button stays hidden for two seconds, then appears through the delayed
        // callback.
        SwimPriceGivingCloseButton.gameObject.SetActive(false);
        var sa = DOTween.Sequence();
        sa.AppendInterval(2);
        sa.AppendCallback(() => { SwimPriceGivingCloseButton.gameObject.SetActive(true); });
        SwimPriceGivingCloseButton.onClick.RemoveAllListeners();
        // Closing pays the reward at 1x. Elsewhere CompleteSwimAD defaults to true, which triples
        // it.
        SwimPriceGivingCloseButton.onClick.AddListener(() => { CompleteSwimAD(false); });
        SwimPriceGivingADButton.onClick.RemoveAllListeners();
        SwimPriceGivingADButton.onClick.AddListener(() =>
        {
            CounterManager.SendEvent(CounterEventType.ADButtonClick_Swim);
            TGSDKManager.ShowAD(TGSDKManager.SWIM_MULTI3);
        });

        SwimPriceGivingDescriptionText.text = LocalizationManager.GetTranslation("SwimResult" + swimPlayerRank);

        // The rank runs from 1 to 9 and is stored with its star count. Rank 9 is the top tier with
        // no star limit. addStar stays -1 unless a star must be animated.
        int oldRank = PlayerPrefs.GetInt("SwimRank", 1); // 原始段位
        int oldRankSubLevel = PlayerPrefs.GetInt("SwimRankStar", 0); // 段位内的小段位
        int addStar = -1; // 小段位增减数量
        // On a win, a star is added. At rank 9 the count only grows and no star animates. A rank
        // that isn't full gets one more star, with addStar set to the new count. A full rank
        // promotes to the next rank with one star.
        if (swimPlayerRank == 1)
        {
            //角逐出胜负
            if (oldRank == 9)
            {
                //DAO段位
                ++oldRankSubLevel;
            }
            else if (oldRankSubLevel < ConstDefine.SwimRankStarCount[oldRank - 1])
            {
                //该段位星星数量还没满
                oldRankSubLevel++;
                // Example: a three-star rank holding 2 stars becomes 3, and addStar 3 points at
                // the slot that was just filled.
                addStar = oldRankSubLevel;
            }
            else
            {
                //该段位满星，升段
                oldRankSubLevel = 1;
                // A promotion into rank 9 leaves addStar at -1, because that rank draws no star
                // slots.
                oldRank++;
                if (oldRank < 9)
                {
                    addStar = oldRankSubLevel;
                }
            }
        }

        // On a loss, one star is removed. addStar is set to the star being lost, before the
        // decrement, so the animation shrinks that slot.
        if (swimPlayerRank == 4)
        {
            //输了
            if (oldRankSubLevel > 0)
            {
                //满星的到这里就减了。
                if (oldRank < 9)
                {
                    addStar = oldRankSubLevel;
                }

                oldRankSubLevel--;
            }
            else if (oldRank > 1)
            {
                // With no stars left, the player drops one rank and lands one star short of full.
                // Example: falling into a five-star rank gives 4 stars, and addStar 5 marks the
                // fifth slot, which then shrinks. Rank 1 with 0 stars stays unchanged.
                oldRank--;
                oldRankSubLevel = ConstDefine.SwimRankStarCount[oldRank - 1] - 1;
                addStar = oldRankSubLevel + 1;
            }
        }

        PlayerPrefs.SetInt("SwimRank", oldRank);
        PlayerPrefs.SetInt("SwimRankStar", oldRankSubLevel);
        // Packs rank and stars into one analytics value: rank 3 with 2 stars sends 3002.
        CounterManager.SendEvent(CounterEventType.SwimMatchComplete, oldRank * 1000 + oldRankSubLevel);


        //更新右侧段位信息
        CurrentRankImage.sprite = SwimRankImageList[oldRank - 1];
        CurrentRankText.text = LocalizationManager.GetTranslation("SwimGrade" + oldRank.ToString());

        // Update next rank
        MaxRankStarText.gameObject.SetActive(false);
        // At rank 9 all slots are hidden. A single star shows in the centre with the numeric count
        // beside it.
        if (oldRank == 9)
        {
            NextRankImage.gameObject.SetActive(false);
            NextRankText.gameObject.SetActive(false);
            foreach (var emptyStarGO in EmptyStarGameObjectList)
            {
                emptyStarGO.SetActive(false);
            }

            foreach (var starGO in StarGameObjectList)
            {
                starGO.SetActive(false);
            }

            if (oldRankSubLevel != 0)
            {
                StarGameObjectList[0].SetActive(true);
                StarGameObjectList[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 30);
                MaxRankStarText.gameObject.SetActive(true);
                MaxRankStarText.text = oldRankSubLevel.ToString();
            }
        }
        else
        {
            // Three-star ranks use slots 1 to 3 laid out in an arc, and slots 0 and 4 are hidden.
            // Five-star ranks use all five slots. Each slot keeps the filled and empty star at the
            // same position, with only one of the two active.
            if (ConstDefine.SwimRankStarCount[oldRank - 1] == 3)
            {
                EmptyStarGameObjectList[0].SetActive(false);
                EmptyStarGameObjectList[4].SetActive(false);
                StarGameObjectList[0].SetActive(false);
                StarGameObjectList[4].SetActive(false);
                for (int i = 1; i <= 3; i++)
                {
                    var pos = Vector2.zero;
                    StarGameObjectList[i].transform.localScale = Vector3.one;
                    EmptyStarGameObjectList[i].transform.localScale = Vector3.one;
                    switch (i)
                    {
                        case 1:
                            pos = new Vector2(-79, 9);
                            break;
                        case 2:
                            pos = new Vector2(0, 30);
                            break;
                        case 3:
                            pos = new Vector2(79, 9);
                            break;
                    }

                    // Slot i is filled when i is no more than the star count. For example, 2 stars
                    // fill slots 1 and 2 and leave slot 3 empty.
                    if (i <= oldRankSubLevel)
                    {
                        StarGameObjectList[i].SetActive(true);
                        StarGameObjectList[i].GetComponent<RectTransform>().anchoredPosition = pos;
                        EmptyStarGameObjectList[i].SetActive(false);
                        EmptyStarGameObjectList[i].GetComponent<RectTransform>().anchoredPosition = pos;
                    }
                    else
                    {
                        StarGameObjectList[i].SetActive(false);
                        StarGameObjectList[i].GetComponent<RectTransform>().anchoredPosition = pos;
                        EmptyStarGameObjectList[i].SetActive(true);
                        EmptyStarGameObjectList[i].GetComponent<RectTransform>().anchoredPosition = pos;
                    }
                }
            }
            else
            {
                for (int i = 0; i <= 4; i++)
                {
                    var pos = Vector2.zero;
                    StarGameObjectList[i].transform.localScale = Vector3.one;
                    EmptyStarGameObjectList[i].transform.localScale = Vector3.one;
                    switch (i)
                    {
                        case 0:
                            pos = new Vector2(-125, -43);
                            break;
                        case 1:
                            pos = new Vector2(-72, 9);
                            break;
                        case 2:
                            pos = new Vector2(0, 30);
                            break;
                        case 3:
                            pos = new Vector2(72, 9);
                            break;
                        case 4:
                            pos = new Vector2(125, -43);
                            break;
                    }

                    // Here slots are 0-based, so with 3 stars slots 0, 1 and 2 are filled and
                    // slots 3 and 4 are empty.
                    if (i + 1 <= oldRankSubLevel)
                    {
                        StarGameObjectList[i].SetActive(true);
                        StarGameObjectList[i].GetComponent<RectTransform>().anchoredPosition = pos;
                        EmptyStarGameObjectList[i].SetActive(false);
                        EmptyStarGameObjectList[i].GetComponent<RectTransform>().anchoredPosition = pos;
                    }
                    else
                    {
                        StarGameObjectList[i].SetActive(false);
                        StarGameObjectList[i].GetComponent<RectTransform>().anchoredPosition = pos;
                        EmptyStarGameObjectList[i].SetActive(true);
                        EmptyStarGameObjectList[i].GetComponent<RectTransform>().anchoredPosition = pos;
                    }
                }
            }
        }


        int starIndex = 0;//防止数组越界
        if (oldRank < 9)
        {
            // Converts the 1-based star number into a slot index. Three-star layouts start at slot
            // 1, so the index is used as-is. Five-star layouts start at slot 0, so it is reduced
            // by 1.
            if (ConstDefine.SwimRankStarCount[oldRank - 1] == 3)
            {
                starIndex = addStar;
            }
            else
            {
                starIndex = addStar - 1;
            }
        }

        // The win animation. The empty star stays visible under the new star, which appears at the
        // position of the big star and flies into its slot.
        if (swimPlayerRank == 1 && addStar > 0)
        {
            EmptyStarGameObjectList[starIndex].SetActive(true);
            DOTween.Kill(StarGameObjectList[starIndex]);
            var endPosition = StarGameObjectList[starIndex].GetComponent<RectTransform>().anchoredPosition;
            var sourceStarParent = SwimRankStarGameObjectList[0].transform.parent;
            // Briefly moving the big star under the slot's parent makes its anchoredPosition come
            // back in that parent's space. The parent setter keeps world position. That lets the
            // small star start exactly over it. The original parent is then restored.
            SwimRankStarGameObjectList[0].transform.parent = StarGameObjectList[starIndex].transform.parent;
            StarGameObjectList[starIndex].GetComponent<RectTransform>().anchoredPosition =
                SwimRankStarGameObjectList[0].GetComponent<RectTransform>().anchoredPosition;
            SwimRankStarGameObjectList[0].transform.parent = sourceStarParent;
            StarGameObjectList[starIndex].transform.localScale = Vector3.zero;
            var s = DOTween.Sequence();
            // The star pops from scale 0 to 1 over one second. The flight into the slot starts
            // only after that, as a separate tween.
            s.Append(StarGameObjectList[starIndex].transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBack)
                .SetTarget(StarGameObjectList[starIndex]));
            s.AppendCallback(() =>
            {
                StarGameObjectList[starIndex].GetComponent<RectTransform>().DOAnchorPos(endPosition, 1f).SetEase(Ease.InQuad)
                    .SetTarget(StarGameObjectList[starIndex]);
            });
        }

        // The loss animation. The star being lost is forced visible at full size, then after half
        // a second it shrinks to zero. The empty star laid out earlier stays behind in its place.
        if (swimPlayerRank == 4 && addStar > 0)
        {
            DOTween.Kill(StarGameObjectList[starIndex]);
            StarGameObjectList[starIndex].SetActive(true);
            StarGameObjectList[starIndex].transform.localScale = Vector3.one;
            var s = DOTween.Sequence();
            s.AppendInterval(0.5f);
            s.AppendCallback(() =>
            {
                StarGameObjectList[starIndex].transform.DOScale(Vector3.zero, 1f).SetEase(Ease.InBack);
            });
        }

        // The base gems for the finishing place are scaled by the rate for the rank after this
        // race, so a promotion pays at the new rank's rate.
        swimBonusGem = ConstDefine.SwimRewardGemList[swimPlayerRank - 1] * ConstDefine.SwimRankGemRewardRate[oldRank - 1];

        //设置排名。
        for (int i = 0; i < 4; i++)
        {
            // The player's row is outlined and labelled "You". Other rows take the name of the
            // customer holding that place.
            if (i + 1 == swimPlayerRank)
            {
                SwimRankFrameOutLineGameObjectList[i].SetActive(true);
                SwimPlayerNameList[i].text = LocalizationManager.GetTranslation("You");
            }
            else
            {
                SwimRankFrameOutLineGameObjectList[i].SetActive(false);
                foreach (var swimCustomer in swimCustomerList)
                {
                    if (swimCustomer.rank == i + 1)
                    {
                        SwimPlayerNameList[i].text = LocalizationManager.GetTranslation("Customer" + swimCustomer.customerIndex + "Name");
                        break;
                    }
                }
            }

            // Every row shows what that place would pay at the current rank, not just the player's
            // place.
            SwimRankGemChangeTextList[i].text = "+" + (ConstDefine.SwimRewardGemList[i] * ConstDefine.SwimRankGemRewardRate[oldRank - 1]).ToString();
        }
    }

    public void CompleteSwimAD(bool isMulti3 = true)
    {
        // swimBonusGem was set when the results were shown, so this must run after
        // ShowSwimRaceResult. It also restarts the wait before the pool can open again.
        swimReward = swimBonusGem * (isMulti3 ? 3 : 1);
        SwimPriceGivingPopupGameObject.SetActive(false);
        swimTimeToNextOpen = ConstDefine.SwimOpenTimeGap;
        StartBackToGym();
    }

    void FinishSwimmingRace()
    {
        if (swimPlayerRank == 1)
        {
            // Difficulty rises by one on a win and falls by one on a loss, never below 0. Middle
            // places leave it unchanged.
            PlayerPrefs.SetInt("SwimDifficultyLevel", PlayerPrefs.GetInt("SwimDifficultyLevel") + 1);
        }

        if (swimPlayerRank == 4)
        {
            var difficultyLevel = PlayerPrefs.GetInt("SwimDifficultyLevel", 0);
            if (difficultyLevel > 0)
            {
                PlayerPrefs.SetInt("SwimDifficultyLevel", difficultyLevel - 1);
            }
        }

        foreach (var swimController in swimCustomerList)
        {
            // Customers who finished in the top three celebrate. Any other customer is marked 4th
            // and hidden.
            if (swimController.rank > 0 && swimController.rank <= 3)
            {
                swimController.StartCelebration(swimController.rank);
            }
            else
            {
                swimController.rank = 4;
                swimController.gameObject.SetActive(false);
            }
        }

        //Zoom to the contestant's celebration.
        SwimCameraGameObject.SetActive(true);
        MainCamera.gameObject.SetActive(false);
        SwimNeedHideGameObject.SetActive(true);
        // The celebration effect plays only when the player placed in the top three.
        if (swimPlayerRank <= 3)
        {
            SwimCelebrationEffectGameObject.SetActive(true);
        }

        // The result popup appears after the 1.5 second camera move and a 2 second pause, which is
        // about 3.5 seconds after this call.
        SwimCameraGameObject.transform.localPosition = new Vector3(-17.305f, 8.958f, 0.197f + 8.971f);
        var s = DOTween.Sequence();
        s.Append(SwimCameraGameObject.transform.DOLocalMove(new Vector3(-22.52f, 6.45f, 3.56f), 1.5f));
        s.AppendInterval(2);
        s.AppendCallback(ShowSwimRaceResult);
    }

    void SwimStartRace()
    {
        // A rank of -1 marks the player as unfinished. The Racing branch checks for a positive
        // rank, and swimFinishRaceCount restarts at 0 for the three-finisher check.
        swimmingPoolStatus = SwimmingPoolStatus.Racing;
        foreach (var swimController in swimCustomerList)
        {
            swimController.StartRace();
        }

        swimFinishRaceCount = 0;
        swimPlayerRank = -1;
        SwimPlayerSwimLineIndicatorGameObject.SetActive(true);
    }


    #endregion

    #region 透视模型选中

    void UpdateSceneObjectSelection()
    {
        // Clicks pass through to the scene only when no popup panel is open.
        if (popUpPanelCount > 0)
        {
            return;
        }

        // The left click must not be over a UI element. The ray only hits the selection layer,
        // because 1 << layer turns the layer index into a mask. Any collider hit there must carry
        // a SceneSelectionObject.
        Ray ray = MainCamera.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            // Raycast for a specific layer
            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, 1 << sceneSelectionObjectLayer))
            {
                SceneSelectionObjectType currentSelectedObjType = hit.collider.gameObject.GetComponent<SceneSelectionObject>().Type;
                // Tapping the gym plate opens shop tab 3, but only once the stored total level is
                // at least 3.
                if (currentSelectedObjType == SceneSelectionObjectType.GymPlate && PlayerPrefs.GetInt("TotalLevel1", 1) >= 3)
                {
                    OpenShopPanel(3);

                    RefreshButtonStatus();
                }
            }
        }
    }

    #endregion

    void OpenSwimmingPool()
    {
        // Starts with a clear mask, fades it to opaque black over 0.5s while the icon pops in, and
        // switches scenes only once the screen is fully covered.
        ChangeWorldMaskImage.gameObject.SetActive(true);
        ChangeWorldIconImage.gameObject.SetActive(true);
        ChangeWorldMaskImage.color = new Color(0, 0, 0, 0);
        ChangeWorldIconImage.transform.localScale = Vector3.zero;
        ChangeWorldIconImage.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
        var s = DOTween.Sequence();
        s.Append(ChangeWorldMaskImage.DOColor(new Color(0, 0, 0, 1), 0.5f).SetEase(Ease.Linear).SetUpdate(true));
        s.AppendCallback(() => { ChangeToSwimmingPool(); });
        // SetUpdate(true) makes the transition run on unscaled time, so it still plays if
        // Time.timeScale is 0.
        s.SetUpdate(true);
    }

    #region 模拟函数

    /// <summary>
    /// Keyboard shortcuts for testing. Each upgrade key checks its maximum level first and saves
    /// right after upgrading.
    /// </summary>
    void UpdateCheat()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ShowAddGemEffectAtPosition(LevelUpADButton.transform.position, 10);
            // 1
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            // 2
            if (saveData.Gold < 100000000)
            {
                // Below 100,000,000 gold this adds a flat 100,000,000. Above that it adds 10% of
                // the current gold.
                AddGold(100000000);
            }
            else
            {
                AddGold(saveData.Gold * 0.1f);
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            // 3
            if (saveData.TotalLevel < totalLevelMaxLevel)
            {
                UpgradeTotalLevel();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            // 4
            if (saveData.TicketLevel < ticketMaxLevel)
            {
                UpgradeTicketLevel();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            // 5
            if (saveData.SpeedLevel < speedMaxLevel)
            {
                UpgradeSpeedLevel();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            // 6
            if (saveData.EquipmentLevel < equipmentMaxLevel)
            {
                UpgradeEquipment();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            // 7
            AddExp(100);
            saveData.Save();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            // q
            if (saveData.WaitLineCapacityLevel < waitLineCapacityMaxLevel)
            {
                UpgradeWaitLineCapacity();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            // w
            if (saveData.NewComeFrequencyLevel < newComeFrequencyMaxLevel)
            {
                UpgradeNewcomeFrequency();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            if (saveData.EnergyDrinkLevel < energyDrinkMaxLevel)
            {
                UpgradeEnergyDrink();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            // r
            if (saveData.AirConditionLevel < airConditionMaxLevel)
            {
                UpgradeAirCondition();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            // t
            if (saveData.BathRoomLevel < bathRoomMaxLevel)
            {
                UpgradeBathRoom();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            //y
            if (saveData.ManagerLevel < ConstDefine.ManagerUpgradeGemCostList.Length)
            {
                UpgradeManager();
                saveData.Save();
            }
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            // A, S and D open the doubling entrance with 1, 3 and 2 respectively.
            ShowDoubleBonusADEntrance(1);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            ShowDoubleBonusADEntrance(3);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            ShowDoubleBonusADEntrance(2);
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            ClearDoubleEffect();
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            OpenSwimmingPool();
        }


        if (Input.GetKeyDown(KeyCode.Z))
        {
            // Marks every listed tutorial step as done so tutorials no longer show.
            PlayerPrefs.SetInt(ConstDefine.FTUE_Welcome, 1);
            PlayerPrefs.SetInt(ConstDefine.FTUE_ClickAcc, 1);
            PlayerPrefs.SetInt(ConstDefine.FTUE_LevelUp, 1);
            PlayerPrefs.SetInt(ConstDefine.FTUE_DoubleBuff, 1);
            PlayerPrefs.SetInt(ConstDefine.FTUE_LV3, 1);
            PlayerPrefs.SetInt(ConstDefine.FTUE_LV4, 1);
            PlayerPrefs.SetInt(ConstDefine.FTUE_LV5, 1);
            PlayerPrefs.SetInt(ConstDefine.FTUE_LV6, 1);
            PlayerPrefs.SetInt(ConstDefine.FTUE_LV20, 1);
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            // X, C, V, B and N switch to worlds 1 to 5.
            ChangeWorld(1);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            ChangeWorld(2);
        }

        if (Input.GetKeyDown(KeyCode.V))
        {
            ChangeWorld(3);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            ChangeWorld(4);
        }

        if (Input.GetKeyDown(KeyCode.N))
        {
            ChangeWorld(5);
        }
    }


    public void ClearDoubleEffect()
    {
        // Stops all three doubling effects and clears their flags together, so UpdateDoubleBonus
        // returns early from the next frame on. It also hides the timer UI.
        StopDoublingExpEffect();
        StopDoublingGoldEffect();
        StopDoublingSpeedEffect();
        ADDoubleProcessImage.fillAmount = 0;
        isDoublingExp = false;
        isDoublingGold = false;
        isDoublingSpeed = false;
        ADDoubleBonusButton.gameObject.SetActive(false);
        DoubleBonusCountingDownText.gameObject.SetActive(false);
        ADMultiTwoGameObject.SetActive(false);
    }

    void UpdateDoubleBonus()
    {
        // Returns early when no doubling effect is active.
        if (!(isDoublingExp || isDoublingGold || isDoublingSpeed))
        {
            return;
        }

        // All three effects share one countdown. When it reaches zero, every effect stops
        // together.
        ADDoubleBonusSandClock -= Time.deltaTime;
        DoubleBonusCountingDownText.text = GetTimeString(ADDoubleBonusSandClock);
        if (ADDoubleBonusSandClock <= 0)
        {
            StopAlllDoubleEffects();
        }
        else
        {
            // The fill is remaining time over the full duration of the first active effect,
            // checked in the order exp, gold, speed. With 30 seconds left of a 60-second effect,
            // the fill is 0.5.
            if (isDoublingExp)
            {
                ADDoubleProcessImage.fillAmount = ADDoubleBonusSandClock / ConstDefine.DoubleExpEffectLastTime;
            }
            else if (isDoublingGold)
            {
                ADDoubleProcessImage.fillAmount = ADDoubleBonusSandClock / ConstDefine.DoubleGoldEffectLastTime;
            }
            else if (isDoublingSpeed)
            {
                ADDoubleProcessImage.fillAmount = ADDoubleBonusSandClock / ConstDefine.DoubleSpeedEffectLastTime;
            }
        }
    }

    #endregion
}
