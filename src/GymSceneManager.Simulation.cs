/*
 * Runs the gym's live simulation as part of GymSceneManager. The timers advance by Time.deltaTime
 * and include the ad offers, the swimming-pool countdown, the tap speed-up and customer arrivals.
 * The pool countdown survives between sessions because SaveSwimTimeLeft stores it with a timestamp
 * on pause or quit, and OffLineTimeCountDown subtracts the elapsed time at the next start.
 * Customers move through three shared lists: queueCustomerList, then gymCustomerList (each holding
 * one slot taken from emptyEquipmentList), then outGymCustomerList until destroyed. The buff flags
 * isDoublingGold, isDoublingExp and isDoublingSpeed scale speeds, arrivals and FinishTrain's gold
 * and exp, which reach the save data through AddGold and AddExp.
 */
using DG.Tweening;
using I2.Loc;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static DBManager;

public partial class GymSceneManager : MonoBehaviour
{
    /// <summary>
    /// Stop hooks run only for buffs that are active. The flags, the ring fill and the buff widgets
    /// are then reset whatever the state, so this also works as a plain reset when no buff is
    /// running.
    /// </summary>
    private void StopAlllDoubleEffects()
    {
        if (isDoublingExp)
        {
            StopDoublingExpEffect();
        }
        if (isDoublingSpeed)
        {
            StopDoublingSpeedEffect();
            // Gym customers show the work-hard effect for the whole speed buff, so it is cleared
            // here together with the buff.
            foreach (CustomerController customerController in gymCustomerList)
            {
                customerController.HideWorkHardEffect();
            }
        }
        if (isDoublingGold)
        {
            StopDoublingGoldEffect();
        }
        ADDoubleProcessImage.fillAmount = 0;

        isDoublingExp = false;
        isDoublingGold = false;
        isDoublingSpeed = false;
        ADDoubleBonusButton.gameObject.SetActive(false);
        DoubleBonusCountingDownText.gameObject.SetActive(false);
        ADMultiTwoGameObject.SetActive(false);
    }
    void OnApplicationPause(bool pIsPause)
    {
        if (pIsPause)
        {
            SaveSwimTimeLeft();
        }
    }

    void OnApplicationQuit()
    {
        SaveSwimTimeLeft();
    }

    // What OffLineTimeCountDown reads back at the next start.
    void SaveSwimTimeLeft()
    {
        // DateTime ticks are stored as a string because PlayerPrefs has no 64-bit integer type;
        // OffLineTimeCountDown parses them back with Convert.ToInt64.
        PlayerPrefs.SetString("OffLineTimeTick", DateTime.Now.Ticks.ToString());
        PlayerPrefs.SetFloat("SwimNextOpenTimeLeft", swimTimeToNextOpen);
    }

    void OffLineTimeCountDown()
    {
        // Nothing happens below the level threshold, so swimTimeToNextOpen keeps whatever value it
        // had.
        if (PlayerPrefs.GetInt("TotalLevel1", 1) >= 4)//裝置集滿第1world開游泳池
        {
            // The first time the pool unlocks it starts a full gap, and the flag is cleared so
            // later starts take the offline path.
            if (PlayerPrefs.GetInt("SwimFirstOpen", 1) == 1)
            {
                PlayerPrefs.SetInt("SwimFirstOpen", 0);
                swimTimeToNextOpen = ConstDefine.SwimOpenTimeGap;
            }
            else
            {
                if (PlayerPrefs.HasKey("OffLineTimeTick") && PlayerPrefs.HasKey("SwimNextOpenTimeLeft"))
                {
                    long offLineTime = Convert.ToInt64(PlayerPrefs.GetString("OffLineTimeTick"));
                    // Ticks are 100 ns units, so dividing by 10,000,000 gives seconds. For
                    // example, 300 s saved and 120 s away leave 180 s, while 400 s away would go
                    // negative and is clamped to 0.
                    float offLineSecond = (DateTime.Now.Ticks - offLineTime) / 10000000f;
                    swimTimeToNextOpen = PlayerPrefs.GetFloat("SwimNextOpenTimeLeft");
                    swimTimeToNextOpen -= offLineSecond;
                    // A value of 0 is not yet "ready": UpdateTimeRelated still counts it down
                    // once, takes it below zero and then calls ShowSwimmingPoolReady.
                    if (swimTimeToNextOpen <= 0)
                    {
                        swimTimeToNextOpen = 0;
                    }
                }
                else
                {
                    // If either key is missing, the countdown restarts from a full gap instead of
                    // guessing the time spent away.
                    swimTimeToNextOpen = ConstDefine.SwimOpenTimeGap;
                }
            }
        }
    }
    void UpdateTimeRelated()
    {
        // The double-bonus timer only advances when no buff is running or being offered and the
        // total level is above 1, so offers never overlap.
        if (!isDoublingExp && !isDoublingGold && !isDoublingSpeed && !isDoubleShowing && saveData.TotalLevel > 1)
        {
            ADDoubleBonusOccurAccumulate += Time.deltaTime;
            // If a popup is open when the gap is reached, the accumulator keeps growing and the
            // offer appears on the first frame with no popups.
            if (ADDoubleBonusOccurAccumulate >= NextADDoubleBonusGapTime && popUpPanelCount == 0)
            {
                // The next gap is randomised to 70%–130% of the base. Reset happens before the
                // show call because ShowDoubleBonusADEntrance may return without showing anything.
                NextADDoubleBonusGapTime = ConstDefine.DoubleBonusADGapTime * UnityEngine.Random.Range(0.7f, 1.3f);
                ADDoubleBonusOccurAccumulate = 0;

                ShowDoubleBonusADEntrance();
            }
        }

        // The floating-bonus timer restarts even when the ad can't be shown and IsFloatShowing
        // stays false, so that attempt waits for the next gap.
        if (!IsFloatShowing)
        {
            ADFlotingBonusAccumulate += Time.deltaTime;
            if (ADFlotingBonusAccumulate >= NextADFloatingBonusGapTime)
            {
                NextADFloatingBonusGapTime = ConstDefine.FloatingBonusADGapTime * UnityEngine.Random.Range(0.7f, 1.3f);
                ADFlotingBonusAccumulate = 0;

                ShowFloatingBonusADEntrance();
            }
        }

        if (swimmingPoolIsOpen)
        {
            // The countdown runs only while the value is non-negative. The frame that takes it
            // below zero fires ShowSwimmingPoolReady exactly once, and later frames skip this
            // block until the value is set again.
            if (swimTimeToNextOpen >= 0)
            {
                swimTimeToNextOpen -= Time.deltaTime;
                SwimOpenTimeCountDownText.gameObject.SetActive(true);
                SwimOpenTimeCountDownText.text = GetTimeString(swimTimeToNextOpen);
                // Progress is the elapsed fraction of the gap. For example, a 600 s gap with 150 s
                // left gives (600-150)/600 = 0.75.
                SwimProcessImage.fillAmount = (ConstDefine.SwimOpenTimeGap - swimTimeToNextOpen) / ConstDefine.SwimOpenTimeGap;
                if (swimTimeToNextOpen < 0)
                {
                    ShowSwimmingPoolReady();
                }
            }
        }
    }

    private void ShowSwimmingPoolReady()
    {
        SwimProcessImage.fillAmount = 1;
        SwimOpenTimeCountDownText.gameObject.SetActive(false);
        // Earlier tweens on the countdown object are killed first so repeated calls don't stack
        // pulses.
        DOTween.Kill(SwimCountDownGameObject);
        SwimCountDownGameObject.transform.localScale = Vector3.one;
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(SwimCountDownGameObject.transform.DOScale(1.2f, 0.2f).SetTarget(SwimCountDownGameObject));
        mySequence.Append(SwimCountDownGameObject.transform.DOScale(1.0f, 0.2f).SetTarget(SwimCountDownGameObject));
        // Both looping sequences, including the material pulse, use SwimCountDownGameObject as
        // their target, so one DOTween.Kill on that object stops both.
        mySequence.SetTarget(SwimCountDownGameObject);
        mySequence.SetLoops(-1);
        if (swimHouseMaterial)
        {
            Sequence mySequence2 = DOTween.Sequence();
            swimHouseMaterial.color = Color.white;
            mySequence2.Append(swimHouseMaterial.DOColor(Color.white * 0.7f, 0.5f).SetTarget(SwimCountDownGameObject));
            mySequence2.Append(swimHouseMaterial.DOColor(Color.white, 0.5f).SetTarget(SwimCountDownGameObject));
            mySequence2.SetTarget(SwimCountDownGameObject);
            mySequence2.SetLoops(-1);
        }
    }

    void ShowFloatingBonusADEntrance()
    {
        // The offered gold is the current earn rate from CalculateGoldEarnRate times a fixed
        // equipment-time factor. It is stored so GiveFloatingBonusReward pays the same amount that
        // was displayed.
        floatingBonusGold = ConstDefine.FloatingBonusGoldEquipTime * CalculateGoldEarnRate(0);
        if (TGSDKManager.CouldShowAD(TGSDKManager.RANDOM_FLOAT))
        {
            IsFloatShowing = true;
            ADFloatingButton.gameObject.SetActive(true);
            // The button's wandering movement is reset on each appearance.
            ADFloatingButton.GetComponent<RandomMoveOnUI>().Reset();
            ADFloatingBonusText.text = GetNumberStringByValue(floatingBonusGold);
            CounterManager.SendEvent(CounterEventType.ADButtonShow_FloatBonus);
        }
    }

    public void GiveFloatingBonusReward()
    {
        IsFloatShowing = false;
        ADFloatingButton.gameObject.SetActive(false);
        // The button's own position is used as the origin of the gold popup, which adds the gold
        // through AddGold.
        ShowAddGoldEffectAtPosition(ADFloatingButton.transform.position, floatingBonusGold);
    }

    /// <summary>
    /// 取得解至第N關所需完成次數
    /// </summary>
    /// <param name="pLevel"></param>
    /// <returns></returns>
    public float GetTrainCompleteCountByLevel(int pLevel)
    {
        float count = 0;
        // Sums upgrade_ticket over rows 1 to pLevel-1. For example, pLevel 3 adds rows 1 and 2,
        // and pLevel 1 or less returns 0.
        for (int i = 1; i < pLevel; i++)
        {
            count += DBManager.TotalLevelTable[i].upgrade_ticket;
        }
        return count;
    }

    /// <summary>
    /// 每個練一次所需時間
    /// </summary>
    /// <param name="pWorldIndex"></param>
    /// <returns></returns>
    public float CalculateTrainCompleteRateByWorld(int pWorldIndex)
    {
        float rate;
        // Levels are read per world from PlayerPrefs instead of saveData. A missing key gives 0,
        // so row 0 of each table is used.
        int equipmentListIndex = PlayerPrefs.GetInt($"EquipmentLevel{pWorldIndex}");
        int speedIndex = PlayerPrefs.GetInt($"SpeedLevel{pWorldIndex}");
        int airIndex = PlayerPrefs.GetInt($"AirConditionLevel{pWorldIndex}");

        // Throughput is equipment count divided by cycle time, raised by the air-conditioning
        // bonus and scaled by 0.65. For example, count 4, time 10 and bonus 0.25 give 0.4 × 1.25 ×
        // 0.65 = 0.325, and the result is 1/0.325 ≈ 3.08.
        rate = ((float)DBManager.EquipmentTable[equipmentListIndex].count / DBManager.SpeedTable[speedIndex].time) * (1 + DBManager.AirConditionTable[airIndex].extra_speed_rate) * 0.65f;
        return 1 / rate;
    }

    /// <summary>
    /// 每分鐘賺的錢
    /// </summary>
    /// <param name="pWorldIndex"></param>
    /// <returns></returns>
    public float CalculateGoldEarnRate(int pWorldIndex)
    {
        // Reads the current levels from saveData only, and uses the same fee formula as
        // FinishTrain.
        float fee = DBManager.TicketTable[saveData.TicketLevel].Fee;
        float extra = DBManager.EnergyDrinkTable[saveData.EnergyDrinkLevel].ExtraFee;
        float sumFee = (fee + extra) * (1 + DBManager.BathRoomTable[saveData.BathRoomLevel].extra_fee_rate);

        float rate;

        // Uses the same throughput formula as CalculateTrainCompleteRateByWorld, but multiplies by
        // the per-visit fee instead of inverting.
        rate = ((float)DBManager.EquipmentTable[saveData.EquipmentLevel].count / DBManager.SpeedTable[saveData.SpeedLevel].time) * (1 + DBManager.AirConditionTable[saveData.AirConditionLevel].extra_speed_rate) * 0.65f;
        return sumFee * rate;
    }

    public void ShowDoubleBonusADEntrance(int pTypeIndex = 0)
    {
        int doubleType;

        // A positive pTypeIndex forces the type, where 1 is gold, 2 is exp and 3 is speed. Zero
        // lets the method choose.
        if (pTypeIndex > 0)
        {
            doubleType = pTypeIndex;
        }
        else
        {
            if (PlayerPrefs.GetInt(ConstDefine.FTUE_DoubleBuff, 0) == 0)//如果ftue「看影片獲得buff」還沒教, 必定是速度加倍
            {
                doubleType = 3;
                // The tutorial finger is only laid over the button when no popup is open, but the
                // speed offer appears either way.
                if (popUpPanelCount == 0)
                {
                    FTUEMaskPanelController.SetData(FTUEType.Finger, LocalizationManager.GetTranslation("FTUE_DoubleBuff"), 0, ADDoubleBonusButton.GetComponent<RectTransform>());
                }
            }
            else
            {
                // Only buff types whose ad can currently be shown are candidates, and one is
                // picked uniformly.
                List<int> availableBuff = new List<int>();
                if (TGSDKManager.CouldShowAD(TGSDKManager.DOUBLE_GOLD))
                {
                    availableBuff.Add(1);
                }
                if (TGSDKManager.CouldShowAD(TGSDKManager.DOUBLE_EXP))
                {
                    availableBuff.Add(2);
                }
                if (TGSDKManager.CouldShowAD(TGSDKManager.DOUBLE_SPEED))
                {
                    availableBuff.Add(3);
                }
                if (availableBuff.Count == 0)
                {
                    // Returning here leaves isDoubleShowing false, so UpdateTimeRelated keeps
                    // timing and tries again after the next gap.
                    return;
                }
                int randomIndex = UnityEngine.Random.Range(0, availableBuff.Count);
                doubleType = availableBuff[randomIndex];
            }

        }

        isDoubleShowing = true;
        ADDoubleBonusButton.interactable = true;
        ADDoubleBonusButton.gameObject.SetActive(true);
        ADDoubleBonusButton.transform.localScale = Vector3.one * 0.8f;
        // Kills any earlier pulse on the button before building a new one so scales don't fight.
        DOTween.Kill(ADDoubleBonusButton);
        Sequence mySequence = DOTween.Sequence();
        // SetUpdate(true) runs these tweens on unscaled time, so the button keeps pulsing even if
        // Time.timeScale is 0.
        mySequence.Append(ADDoubleBonusButton.transform.DOScale(1.2f, 0.35f).SetUpdate(true));
        mySequence.Append(ADDoubleBonusButton.transform.DOScale(0.8f, 0.35f).SetUpdate(true));
        mySequence.SetUpdate(true).SetLoops(-1).SetTarget(ADDoubleBonusButton);

        ADMultiTwoGameObject.SetActive(true);
        ADMultiTwoGameObject.transform.localScale = Vector3.one * 1.2f;
        Sequence mySequence2 = DOTween.Sequence();
        mySequence2.Append(ADMultiTwoGameObject.transform.DOScale(0.8f, 0.35f)).SetUpdate(true);
        mySequence2.Append(ADMultiTwoGameObject.transform.DOScale(1.2f, 0.35f)).SetUpdate(true);
        // The second sequence is also targeted at ADDoubleBonusButton, so
        // DOTween.Kill(ADDoubleBonusButton) in StartDoublingEffect stops both pulses.
        mySequence2.SetUpdate(true).SetLoops(-1).SetTarget(ADDoubleBonusButton);

        switch (doubleType)
        {
            default:
                break;
            case 1:
                currentDoubleADType = ADType.DoubleGold;
                CounterManager.SendEvent(CounterEventType.ADButtonShow_DoubleGold);
                ADDoubleBonusButton.GetComponent<Image>().sprite = ADDoubleGoldIconImage;
                ADDoubleProcessImage.sprite = ADDoubleGoldRingImage;
                break;
            case 2:
                currentDoubleADType = ADType.DoubleExp;
                CounterManager.SendEvent(CounterEventType.ADButtonShow_DoubleExp);
                ADDoubleBonusButton.GetComponent<Image>().sprite = ADDoubleExpIconImage;
                ADDoubleProcessImage.sprite = ADDoubleExpRingImage;
                break;
            case 3:
                currentDoubleADType = ADType.DoubleSpeed;
                CounterManager.SendEvent(CounterEventType.ADButtonShow_DoubleSpeed);
                ADDoubleBonusButton.GetComponent<Image>().sprite = ADDoubleSpeedIconImage;
                ADDoubleProcessImage.sprite = ADDoubleSpeedRingImage;
                break;
        }
    }

    string GetTimeString(float pTime)
    {
        // Rounds up so the display reaches 0:00 only when the time is spent. For example, 125.3 s
        // gives 126, which shows as "2:06", and 59.2 s shows as "1:00".
        int timeSecond = Mathf.CeilToInt(pTime);
        return $"{(timeSecond / 60).ToString()}:{((timeSecond % 60) < 10 ? "0" : "") + (timeSecond % 60).ToString()}";
    }

    public void StartDoublingEffect(ADType pADType)
    {
        // All flags are cleared first, so only one buff can run at a time. Clearing
        // isDoubleShowing also ends the offer state that UpdateTimeRelated checks.
        isDoublingExp = false;
        isDoublingGold = false;
        isDoublingSpeed = false;
        isDoubleShowing = false;
        ADDoubleBonusButton.interactable = false;
        // The looping offer pulses are killed and the scales restored, so the button stays at
        // normal size while the buff runs.
        DOTween.Kill(ADDoubleBonusButton);
        ADDoubleBonusButton.transform.localScale = Vector3.one;
        ADMultiTwoGameObject.transform.localScale = Vector3.one;
        DoubleBonusCountingDownText.gameObject.SetActive(true);
        DoubleBonusCountingDownText.text = GetTimeString(ADDoubleBonusSandClock);
        switch (pADType)
        {
            default:
                break;
            case ADType.DoubleExp:
                isDoublingExp = true;
                ADDoubleBonusSandClock = ConstDefine.DoubleExpEffectLastTime;
                PlayDoublingExpEffect();
                break;
            case ADType.DoubleGold:
                isDoublingGold = true;
                ADDoubleBonusSandClock = ConstDefine.DoubleGoldEffectLastTime;
                PlayDoublingGoldEffect();
                break;
            case ADType.DoubleSpeed:
                isDoublingSpeed = true;
                ADDoubleBonusSandClock = ConstDefine.DoubleSpeedEffectLastTime;
                PlayDoublingSpeedEffect();
                foreach (CustomerController customerController in gymCustomerList)
                {
                    customerController.ShowWorkHardEffect();
                }
                break;
        }

    }

    public void UpdateSpeed()
    {
        // Gym speed is relative to SpeedTable row 1. For example, row 1 time 10 and current time 5
        // with an air bonus of 0.2 give 2 × 1.2 = 2.4, which the tap speed-up and the speed buff
        // can multiply further.
        float tempGymSpeedRate = (DBManager.SpeedTable[1].time / DBManager.SpeedTable[saveData.SpeedLevel].time) * (1 + DBManager.AirConditionTable[saveData.AirConditionLevel].extra_speed_rate) * (isClickSpeedingUp ? ConstDefine.ClickSpeedUpRate : 1);

        tempGymSpeedRate *= (isDoublingSpeed ? 2 : 1);
        foreach (CustomerController customerController in gymCustomerList)
        {
            customerController.SetGymSpeedRate(tempGymSpeedRate);
        }
        float tempOutGymRate = DBManager.NewComeFrequencyTable[1].gap / DBManager.NewComeFrequencyTable[saveData.NewComeFrequencyLevel].gap;
        // Only half of the arrival-frequency gain goes to walking speed. For example, gaps 6 and 3
        // give a ratio of 2, which becomes (2-1)/2+1 = 1.5.
        tempOutGymRate =
            ((tempOutGymRate - 1) / 2) + 1;
        // Queued and leaving customers get the walking rate, while only customers in the gym get
        // the training rate.
        tempOutGymRate *= (isDoublingSpeed ? 2 : 1);
        foreach (CustomerController customerController in queueCustomerList)
        {
            customerController.SetOutGymSpeedRate(tempOutGymRate);
        }
        foreach (CustomerController customerController in outGymCustomerList)
        {
            customerController.SetOutGymSpeedRate(tempOutGymRate);
        }
    }

    public void UpdateClickAccelarate()
    {
        if (isClickSpeedingUp)
        {
            // The expiry timer advances before the popup check below, so a speed-up still ends
            // while a panel is open.
            clickSpeedUpAccumulate += Time.deltaTime;
            if (clickSpeedUpAccumulate >= ConstDefine.ClickSpeedUpTime)
            {
                isClickSpeedingUp = false;
                clickSpeedUpAccumulate = 0f;
                // Speed effects are kept while the speed buff is active, and destroyed only when
                // the tap speed-up ends with no buff.
                if (!isDoublingSpeed)
                {
                    foreach (KeyValuePair<int, GameObject> item in doubleSpeedEffectDic)
                    {
                        Destroy(item.Value);
                    }
                    doubleSpeedEffectDic.Clear();
                }
            }
        }

        if (popUpPanelCount > 0)
        {
            return;
        }
        // Taps that land on UI elements are ignored, so pressing buttons doesn't trigger the
        // speed-up.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            StartClickSpeedUp();
        }

        // Touch is checked only for a single finger at its Began phase, so multi-touch gestures
        // don't count.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    StartClickSpeedUp();
                }
            }
        }
    }

    void StartClickSpeedUp()
    {
        isClickSpeedingUp = true;
        // Each tap restarts the full speed-up window instead of adding to it.
        clickSpeedUpAccumulate = 0f;

        ++clickCount;
        // Only every 50th tap sends an analytics event, after which the counter restarts.
        if (clickCount >= 50)
        {
            clickCount = 0;
            CounterManager.SendEvent(CounterEventType.ClickCount);
        }

        Ray ray = MainCamera.ScreenPointToRay(Input.mousePosition);
        float distance;
        // The tap point is projected from the camera onto clickPlane to place the particle effect
        // in the world.
        clickPlane.Raycast(ray, out distance);
        ClickEffectGameObject.transform.position = ray.GetPoint(distance);
        ClickEffectGameObject.GetComponent<ParticleSystem>().Play();
        if (saveData.IsShakeActive) {}

        foreach (CustomerController customerController in gymCustomerList)
        {
            customerController.ShowWorkHardEffect();
        }
    }

    public void CompleteTrain(CustomerController pCustomerController)
    {
        // The freed equipment index goes back into the pool that FindEmptyEquipmentIndex draws
        // from, and the customer moves to the leaving list.
        gymCustomerList.Remove(pCustomerController);
        emptyEquipmentList.Add(pCustomerController.CurrentEquipmentIndex);
        outGymCustomerList.Add(pCustomerController);
    }

    public void WalkOutComplete(CustomerController pCustomerController)
    {
        outGymCustomerList.Remove(pCustomerController);
        // The whole root is destroyed, which holds the customer model and its motion sprite built
        // in GenerateNewCustomer.
        Destroy(pCustomerController.RootTransform.gameObject);
    }

    void ShowAddGoldEffect(Vector2 pScreenPosition, float pNumber, float pScale = 1f)
    {
        GameObject effectObject = Instantiate(Resources.Load("Prefabs/Effect/AddGoldUIEffect") as GameObject);
        effectObject.transform.SetParent(ScreenEffectPanelTransform, false);
        // Offsets are fractions of screen width, so the popup rises the same proportion at any
        // resolution: it starts 6% up, moves to 14% in 0.7 s and is removed after 1 s.
        effectObject.GetComponent<RectTransform>().position = pScreenPosition + new Vector2(0, Screen.width * 0.06f);
        effectObject.GetComponent<RectTransform>().localScale = Vector3.one * pScale;

        effectObject.GetComponent<Text>().text = "+" + GetNumberStringByValue(pNumber);
        effectObject.GetComponent<RectTransform>().DOMove(pScreenPosition + new Vector2(0, Screen.width * 0.14f), 0.7f);
        Destroy(effectObject, 1f);
    }
    public int GetEquipmentLevelByIndex(int pEquipmentIndex)
    {
        // Up to 24 levels everything is level 1. After that, an equipment's level rises once its
        // position in the current part's NewEquipmentSequence plus 24 (or 48) is below
        // gymEquipmentLevel. For example, at level 30, positions 0–5 are level 2 and position 6
        // onwards stays at 1.
        if (gymEquipmentLevel <= 24)
        {
            return 1;//所有裝置一級
        }
        else if (gymEquipmentLevel <= 48)
        {
            if (Array.IndexOf(ConstDefine.NewEquipmentSequence[CurrentPartIndex], pEquipmentIndex) + 24 < gymEquipmentLevel)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (Array.IndexOf(ConstDefine.NewEquipmentSequence[CurrentPartIndex], pEquipmentIndex) + 48 < gymEquipmentLevel)
            {
                return 3;
            }
            else
            {
                return 2;
            }
        }
    }
    private float GetProfitRateByEquipmentIndex(int pEquipmentIndex)
    {
        // The profit multiplier equals the equipment's level, so a level 3 machine triples the
        // base gold.
        return GetEquipmentLevelByIndex(pEquipmentIndex);
    }
    public void FinishTrain(CustomerController pCustomerController)
    {
        // 基本收入
        float gold = (DBManager.TicketTable[saveData.TicketLevel].Fee + DBManager.EnergyDrinkTable[saveData.EnergyDrinkLevel].ExtraFee) * (1 + DBManager.BathRoomTable[saveData.BathRoomLevel].extra_fee_rate);
        // 倍率
        gold *= (isDoublingGold ? 2 : 1);
        // Gold is the base fee times 2 during the gold buff, times the equipment level, and times
        // the customer's extra gold bonus.
        gold *= GetProfitRateByEquipmentIndex(pCustomerController.CurrentEquipmentIndex);
        gold *= (1f + saveData.GetExtraGoldRate(pCustomerController.CustomerIndex));

        GameObject moneyEffect = Instantiate(Resources.Load("Prefabs/Effect/Money_FX") as GameObject);
        // During the gold buff the burst gets more and larger particles.
        if (isDoublingGold)
        {
            ParticleSystem.MainModule mainModule = moneyEffect.GetComponent<ParticleSystem>().main;
            mainModule.maxParticles = 120;
            mainModule.startSize = mainModule.startSize.constant * 2f;
        }
        moneyEffect.transform.localPosition = pCustomerController.transform.position + new Vector3(0f, 3f, 0f);
        Destroy(moneyEffect, 2f);

        Vector2 screenPosition = MainCamera.WorldToScreenPoint(pCustomerController.transform.position + new Vector3(0, 3f, 0));
        ShowAddGoldEffect(screenPosition, gold, isDoublingGold ? 1.5f : 1);

        float xp = isDoublingExp ? 2 : 1;
        // Exp is scaled by the ratio of the current income and outcome rates and the customer's
        // extra exp bonus, and doubles during the exp buff.
        xp *= currentIncomeRate / currentOutcomeRate;
        xp *= (1f + saveData.GetExtraExpRate(pCustomerController.CustomerIndex));
        AddExp(xp);
        AddGold(gold);

    }
    public void AddExp(float pValue)
    {
        // Exp is stored as CurrentTicketCount, the same unit that GetTrainCompleteCountByLevel
        // sums, and the level and button refresh reacts to the new count.
        saveData.CurrentTicketCount += pValue;
        RefreshTotalLevelStatus();
        RefreshButtonStatus();
    }

    public void AddGem(int pGem)
    {
        saveData.Gem += pGem;
        GemText.text = GetNumberStringByValue(saveData.Gem);
        SoundManager.Instance.PlaySFX_AddGold();
        saveData.Save();
    }

    public void CostGem(int pGem)
    {
        // No balance check is made here, so callers must make sure enough gems exist before
        // calling.
        saveData.Gem -= pGem;
        GemText.text = GetNumberStringByValue(saveData.Gem);

        saveData.Save();

        RefreshManagerPanel();
    }

    public void AddGold(float pGold)
    {

        saveData.Gold += pGold;

        GoldText.text = GetNumberStringByValue(saveData.Gold);
        SoundManager.Instance.PlaySFX_AddGold();
        // Buttons are refreshed because affordability may have changed, and the save happens on
        // each gold change.
        RefreshButtonStatus();

        saveData.Save();
    }

    public void CostGold(float pGold)
    {
        saveData.Gold -= pGold;
        GoldText.text = GetNumberStringByValue(saveData.Gold);

        RefreshButtonStatus();

        saveData.Save();
    }

    void UpdateEnterGym()
    {
        // The loop lets several customers enter in one frame. Each pass needs the front customer
        // within 0.1 of the door and a free gym place.
        while (queueCustomerList.Count > 0 && Vector3.Distance(queueCustomerList[0].RootTransform.localPosition, enterGymPosition) < 0.1f && gymCustomerList.Count < gymCustomerCapacity)
        {
            CustomerController customerController = queueCustomerList[0];

            // FindEmptyEquipmentIndex needs emptyEquipmentList to be non-empty.
            int emptyEquipmentIndex = FindEmptyEquipmentIndex();
            // The slot index is mapped through the current part's layout, then the current world's
            // occurrence queue, to get the equipment type, which sets the customer's route and
            // animation.
            EquipmentType emptyEquipmentType = (EquipmentType)ConstDefine.EquipmentOccurQueue[CurrentWorldIndex - 1][ConstDefine.EquipmentLayout[CurrentPartIndex][emptyEquipmentIndex]];
            customerController.RunToEquipment(emptyEquipmentIndex, emptyEquipmentType);
            emptyEquipmentList.Remove(emptyEquipmentIndex);
            gymCustomerList.Add(customerController);
            queueCustomerList.RemoveAt(0);
            UpdateDoorPlateText();
        }

    }

    int FindEmptyEquipmentIndex()
    {
        // Picks a free slot uniformly at random and does not remove it; the caller removes it.
        return emptyEquipmentList[UnityEngine.Random.Range(0, emptyEquipmentList.Count)];
    }

    int GetNewCustomerIndex()
    {
        currentCustomerIndexList.Clear();
        // Unlocked customer types are those with a level above 0, numbered from 1. At least one
        // must be unlocked or the pick below fails.
        for (int i = 1; i <= ConstDefine.CustomerTable.Count; i++)
        {
            if (saveData.GetCustomerLevel(i) > 0)
            {
                currentCustomerIndexList.Add(i);
            }
        }
        return currentCustomerIndexList[UnityEngine.Random.Range(0, currentCustomerIndexList.Count)];
    }
    int[] GetUnduplicateCustomerIndexList(int pCount)
    {
        int[] customerIndexList = new int[pCount];

        currentCustomerIndexList.Clear();
        for (int i = 1; i <= ConstDefine.CustomerTable.Count; i++)
        {
            if (saveData.GetCustomerLevel(i) > 0)
            {
                currentCustomerIndexList.Add(i);
            }
        }

        // Draws without replacement from the unlocked types. Asking for more than are unlocked
        // returns null; for example, 3 unlocked with pCount 4 returns null, and pCount 0 returns
        // an empty array.
        for (int i = 0; i < pCount; i++)
        {
            if (currentCustomerIndexList.Count == 0)
            {
                return null;
            }
            int currentListIndex = UnityEngine.Random.Range(0, currentCustomerIndexList.Count);
            customerIndexList[i] = currentCustomerIndexList[currentListIndex];
            currentCustomerIndexList.RemoveAt(currentListIndex);
        }

        return customerIndexList;
    }

    CustomerController GenerateNewCustomer()
    {
        GameObject rootObject = new GameObject("Customer");

        int newCustomerIndex = GetNewCustomerIndex();
        // The prefab path is built from the chosen index, so each unlocked index needs a matching
        // Customer prefab.
        GameObject customerObject = Instantiate(Resources.Load("Prefabs/Customer/Customer" + newCustomerIndex.ToString()) as GameObject);
        CustomerController customerController = customerObject.transform.GetComponent<CustomerController>();
        customerController.CustomerIndex = newCustomerIndex;
        customerObject.transform.SetParent(rootObject.transform, false);
        rootObject.transform.SetParent(CustomerRootTransform, false);

        GameObject customerMotionGameObject = Instantiate(Resources.Load("Prefabs/Effect/Motion")) as GameObject;
        customerMotionGameObject.transform.SetParent(rootObject.transform, false);

        customerController.CustomerMotionTransform = customerMotionGameObject.transform;
        customerController.CustomerMotionTransform.localScale = Vector3.one * 0.5f;
        customerController.CustomerMotionSpriteRenderer = customerMotionGameObject.GetComponent<SpriteRenderer>();
        customerController.CustomerMotionSpriteRenderer.sprite = null;
        // The root, not the model, is what queue checks read and what WalkOutComplete destroys.
        customerController.RootTransform = rootObject.transform;
        customerController.ShowWaitMotion();

        return customerController;
    }
    void AddNewComeCustomer(bool pStartFromDoor)
    {
        CustomerController customerController = GenerateNewCustomer();
        Vector3 destination;

        if (pStartFromDoor)
        {
            //從門口直接湧入
            if (queueCustomerList.Count == 0)
            {
                // With an empty queue, the customer comes 1.5 units left of the door and walks
                // straight in.
                destination = enterGymPosition + new Vector3(-1.5f, 0, 0);
                customerController.RunPath(new List<Vector3> { destination, enterGymPosition });
            }
            else
            {
                Vector3 startPosition;
                //如果地圖拉寬世界拉寛一點
                startPosition = (CurrentWorldIndex == 5 ? waitLineCornerPosition_world5 : waitLineCornerPosition);

                Vector3 lastQueuePosition = queueCustomerList[queueCustomerList.Count - 1].RootTransform.localPosition;
                // If the last queued customer is still at least one body size beyond the corner in
                // x, the newcomer stands 3.4 units behind along that row. Otherwise the line has
                // wrapped, and the newcomer goes 3.4 units further along z in the corner's column
                // and reaches the door through the corner.
                if (lastQueuePosition.x - ConstDefine.CustomerBodySize >= startPosition.x)
                {
                    destination = lastQueuePosition + new Vector3(-3.4f, 0, 0);
                    customerController.RunPath(new List<Vector3> { destination, enterGymPosition });
                }
                else
                {
                    destination = new Vector3(startPosition.x, 0, lastQueuePosition.z - 3.4f);
                    customerController.RunPath(new List<Vector3> { destination, startPosition, enterGymPosition });
                }
            }

        }
        else
        {
            Vector3 startPosition;
            //地圖拉寬世界拉寛一點
            startPosition = (CurrentWorldIndex == 5 ? newComeStartPosition_world5 : newComeStartPosition);

            // The newcomer goes to the start point when the queue is empty or its last member is
            // more than a body size past it in z. Otherwise it stands one body size behind the
            // last member.
            if (queueCustomerList.Count == 0 || queueCustomerList[queueCustomerList.Count - 1].RootTransform.localPosition.z > startPosition.z + ConstDefine.CustomerBodySize)
            {
                destination = startPosition;
            }
            else
            {
                destination = queueCustomerList[queueCustomerList.Count - 1].RootTransform.localPosition + new Vector3(0, 0, -ConstDefine.CustomerBodySize);
            }
            customerController.RunPath(GetEnterGymPath(destination));
        }
        // Every new customer is added to the queue regardless of branch, and queue order decides
        // who enters first.
        queueCustomerList.Add(customerController);
    }





    void UpdateNewComeCustomer()
    {
        newComeCustomerAccumulate += Time.deltaTime;
        if (newComeCustomerAccumulate >= newComeCustomerRandom)
        {
            // Subtracting the gap just reached, instead of resetting to zero, carries the overshoot
            // into the next interval.
            newComeCustomerAccumulate -= newComeCustomerRandom;
            // The next arrival comes after 70%–130% of the base gap, and the speed buff halves
            // that, doubling arrivals.
            newComeCustomerRandom = newComeCustomerGap * (UnityEngine.Random.value * 0.6f + 0.7f);
            if (isDoublingSpeed)
            {
                newComeCustomerRandom /= 2;
            }
            // When the queue is full the interval still resets, so that arrival is skipped instead
            // of deferred.
            if (queueCustomerList.Count < queueCustomerCapacity)
            {
                AddNewComeCustomer(false);
            }
            UpdateDoorPlateText();
        }

    }

    bool WaitingLineShouldMoveOn()
    {
        // The line moves when the gym has room, or when the front customer hasn't yet reached the
        // door.
        if (gymCustomerList.Count < gymCustomerCapacity)
        {
            return true;
        }
        if (queueCustomerList.Count > 0 && Vector3.Distance(queueCustomerList[0].RootTransform.localPosition, enterGymPosition) >= 0.1f)
        {
            return true;
        }
        return false;
    }

    void UpdateWaitingLine()
    {
        if (WaitingLineShouldMoveOn())
        {
            foreach (CustomerController customerController in queueCustomerList)
            {
                customerController.WalkInWaitingLine();
            }
        }
        else
        {
            foreach (CustomerController customerController in queueCustomerList)
            {
                customerController.StandInWaitingLine();
            }
            // While the line is held, the first gap wider than a body size lets everyone behind it
            // keep walking to close it. For example, with 4 queued and a gap after the 2nd, the
            // 3rd and 4th walk.
            for (int i = 0; i < queueCustomerList.Count - 1; i++)
            {
                if (Vector3.Distance(queueCustomerList[i].RootTransform.localPosition, queueCustomerList[i + 1].RootTransform.localPosition) > ConstDefine.CustomerBodySize)
                {
                    for (int j = i + 1; j < queueCustomerList.Count; j++)
                    {
                        queueCustomerList[j].WalkInWaitingLine();
                    }
                    break;
                }
            }
        }
    }
}
