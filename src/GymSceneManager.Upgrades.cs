/*
 * Partial GymSceneManager code that handles the upgrade buttons and the world switch. Each Click
 * handler reads the price for the current level from its DBManager table, returns if gold is
 * short, plays a button pulse and click sound, then calls the matching public Upgrade method,
 * CostGold and a CounterManager event, in that order. Each Upgrade method raises one saveData
 * level, refreshes derived fields and UI, then calls UpdateMainTaskAndAchievementStatus so task
 * and achievement markers follow every level change. SwitchWorld fades a black mask in before
 * ChangeWorld, and ChangeToSwimmingPool tears down the gym and fades the mask back out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using I2.Loc;

public partial class GymSceneManager : MonoBehaviour {
    //刷新顶部升级面板
    private void ClickLevelUpButton() {
        // The panel only opens once the ticket count reaches upgrade_ticket for the current
        // TotalLevel; no tickets are taken here.
        if (saveData.CurrentTicketCount < DBManager.TotalLevelTable[saveData.TotalLevel].upgrade_ticket)
            return;

        SoundManager.Instance.PlaySFX_Click();

        // The level-up first-time hint is cleared once, and the flag stops it being hidden again
        // on later clicks.
        if (PlayerPrefs.GetInt(ConstDefine.FTUE_LevelUp, 0) == 0) {
            PlayerPrefs.SetInt(ConstDefine.FTUE_LevelUp, 1);
            FTUEMaskPanelController.HideMask();
        }

        LevelUpPanelGameObject.SetActive(true);
        // The shown gold bonus is read from the row for the current TotalLevel.
        LevelUpGoldText.text = "+" + GetNumberStringByValue(DBManager.TotalLevelTable[saveData.TotalLevel].Bonus);

        //启动背光的动画
        BackLightGameObject.transform.DOKill();
        // DOKill first stops a rotation left from an earlier opening, so the loops don't stack;
        // Incremental with 360 degrees every 4 seconds gives an endless, even spin.
        BackLightGameObject.transform.DORotate(new Vector3(0, 0, 360), 4.0f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);

        //刷新广告按钮状态
        if (TGSDKManager.CouldShowAD(LevelUpMulti3ADPlacementId) || saveData.FirstLevelUpADClick) {
            LevelUpADDisableTextGameObject.SetActive(false);
            LevelUpADButton.interactable = true;

            //添加广告按钮展示打点
            CounterManager.SendEvent(CounterEventType.ADButtonShow_LevelUpMulti3, 0);
        } else {
            LevelUpADDisableTextGameObject.SetActive(true);
            LevelUpADButton.interactable = false;

            //添加定时侦测广告是否准备好了
            LevelUpADButton.DOKill();
            Sequence checkSequence = DOTween.Sequence();
            checkSequence.AppendInterval(1f);
            // Polls every second. When an ad becomes ready, DOKill on the button stops this poll
            // and the dot animation too, since both share the button as target.
            checkSequence.AppendCallback(() => {
                if (TGSDKManager.CouldShowAD(LevelUpMulti3ADPlacementId)) {
                    LevelUpADDisableTextGameObject.SetActive(false);
                    LevelUpADButton.interactable = true;
                    LevelUpADButton.DOKill();
                }
            });
            checkSequence.SetLoops(-1);
            checkSequence.SetTarget(LevelUpADButton);

            //添加等待动画
            LevelUpADDisableTextGameObject.GetComponent<Text>().text = LocalizationManager.GetTranslation("AD is not available");
            // The text is captured once after translation, so each tick trims from the full string
            // and not from its own earlier output.
            string currentStr = LevelUpADDisableTextGameObject.GetComponent<Text>().text;
            int dotCount = 3;

            Sequence loadingSequence = DOTween.Sequence();
            loadingSequence.AppendInterval(0.5f);
            loadingSequence.AppendCallback(() => {
                // dotCount runs 3, 2, 1, 0 and then wraps to 3, so a string of length L shows L-3,
                // L-2, L-1, then L characters, a 2 second cycle at 0.5 seconds a tick. The
                // translation must be at least 3 characters long for Substring.
                LevelUpADDisableTextGameObject.GetComponent<Text>().text = currentStr.Substring(0, currentStr.Length - dotCount);
                if (--dotCount < 0)
                    dotCount = 3;
            });
            loadingSequence.SetLoops(-1);
            loadingSequence.SetTarget(LevelUpADButton);
        }

        // The two objects are mutually exclusive. Which one shows depends only on
        // FirstLevelUpADClick.
        LevelUpIncludeADObject.SetActive(!saveData.FirstLevelUpADClick);
        LevelUpExcludeADObject.SetActive(saveData.FirstLevelUpADClick);
    }

    private void ClickTicketButton() {
        // The price comes from the current level's row, read before UpgradeTicketLevel raises the
        // level. The check uses less-than, so gold equal to the cost is enough.
        float cost = DBManager.TicketTable[saveData.TicketLevel].Upgrade;

        if (saveData.Gold < cost) {
            return;
        }
        //抖动效果
        DOTween.Kill(TicketButton);
        TicketButton.transform.localScale = Vector3.one;

        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(TicketButton.transform.DOScale(1.1f, 0.1f));
        pulseSequence.Append(TicketButton.transform.DOScale(1.0f, 0.1f));

        pulseSequence.SetTarget(TicketButton);

        SoundManager.Instance.PlaySFX_Click();

        // The upgrade runs before CostGold, so the counter event below records the new level, not
        // the one paid for.
        UpgradeTicketLevel();

        CostGold(cost);

        CounterManager.SendEvent(CounterEventType.TicketUpgrade, saveData.TicketLevel);
    }

    /// <summary>
    /// Public so it can raise the level without spending gold.
    /// </summary>
    public void UpgradeTicketLevel() {
        saveData.TicketLevel++;

        RefreshTicketStatus();

        UpdateMainTaskAndAchievementStatus();
    }

    private void ClickSpeedButton() {
        // Same flow as ClickTicketButton, using the speed table and level.
        float cost = DBManager.SpeedTable[saveData.SpeedLevel].Upgrade;

        if (saveData.Gold < cost) {
            return;
        }
        //抖动效果
        DOTween.Kill(SpeedButton);
        SpeedButton.transform.localScale = Vector3.one;

        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(SpeedButton.transform.DOScale(1.1f, 0.1f));
        pulseSequence.Append(SpeedButton.transform.DOScale(1.0f, 0.1f));

        pulseSequence.SetTarget(SpeedButton);

        SoundManager.Instance.PlaySFX_Click();

        UpgradeSpeedLevel();

        CostGold(cost);

        CounterManager.SendEvent(CounterEventType.SpeedUpgrade, saveData.SpeedLevel);
    }

    public void UpgradeSpeedLevel() {
        saveData.SpeedLevel++;

        RefreshSpeedStatus();

        UpdateMainTaskAndAchievementStatus();
    }

    /// <summary>
    /// The level goes up first so that count is read from the new row. Capacity is count capped at
    /// 24, and values past 24 become upgrades of slots that already exist.
    /// </summary>
    public void UpgradeEquipment() {
        saveData.EquipmentLevel++;
        int lastEquipmentLevel = gymEquipmentLevel;
        gymEquipmentLevel = DBManager.EquipmentTable[saveData.EquipmentLevel].count;
        gymCustomerCapacity = gymEquipmentLevel > 24 ? 24 : gymEquipmentLevel;

        // When capacity lands exactly on 7, 13 or 19, the whole scene moves to part 1, 2 or 3 and
        // the per-item animation below is skipped. A capped capacity of 24 never matches, so every
        // later upgrade takes the default path.
        switch (gymCustomerCapacity) {
            case 7:
                SwitchToNewPart(1);
                SoundManager.Instance.PlaySFX_SwitchToNewPart();
                break;
            case 13:
                SoundManager.Instance.PlaySFX_SwitchToNewPart();
                SwitchToNewPart(2);
                break;
            case 19:
                SoundManager.Instance.PlaySFX_SwitchToNewPart();
                SwitchToNewPart(3);
                break;
            default:
                //此时为新增加
                for (int i = lastEquipmentLevel; i < gymEquipmentLevel; ++i) {
                    if (i < 24) {
                        // Below 24, index i picks the next slot from the current part's placement
                        // order. It is put in emptyEquipmentList as free and scaled up from zero
                        // with a bounce.
                        int gameObjectIndex = ConstDefine.NewEquipmentSequence[CurrentPartIndex][i];
                        emptyEquipmentList.Add(gameObjectIndex);
                        equipmentGameObjectList[gameObjectIndex].SetActive(true);
                        Vector3 targetScale = equipmentGameObjectList[gameObjectIndex].transform.localScale;
                        equipmentGameObjectList[gameObjectIndex].transform.localScale = Vector3.zero;
                        equipmentGameObjectList[gameObjectIndex].transform.DOScale(targetScale, 0.5f).SetEase(Ease.OutBounce);

                        //新生粒子
                        GameObject newEquipment = Instantiate(Resources.Load("Prefabs/Effect/equipment_newborn_1")) as GameObject;
                        newEquipment.transform.position = equipmentGameObjectList[gameObjectIndex].transform.position;
                        Destroy(newEquipment, 3);

                        GameObject newEquipment2 = Instantiate(Resources.Load("Prefabs/Effect/equipment_newborn_2")) as GameObject;
                        newEquipment2.transform.position = equipmentGameObjectList[gameObjectIndex].transform.position;
                        Destroy(newEquipment2, 3);
                    } else {
                        // From 24 up, slots are reused in the same order: i = 24 gives slot 0 at
                        // level 2, and i = 30 gives slot 6 at level 30 / 24 + 1 = 2.
                        int gameObjectIndex = ConstDefine.NewEquipmentSequence[CurrentPartIndex][i % 24];

                        ReplaceEquipmentWithHighLevel(gameObjectIndex, i / 24 + 1);

                        //放大特效
                        Vector3 targetScale = equipmentGameObjectList[gameObjectIndex].transform.localScale;
                        equipmentGameObjectList[gameObjectIndex].transform.localScale = Vector3.zero;
                        equipmentGameObjectList[gameObjectIndex].transform.DOScale(targetScale, 0.5f).SetEase(Ease.OutBounce);

                        //升级粒子
                        GameObject upgradeEquipment = Instantiate(Resources.Load("Prefabs/Effect/equipment_upgrade_1")) as GameObject;
                        upgradeEquipment.transform.position = equipmentGameObjectList[gameObjectIndex].transform.position;
                        Destroy(upgradeEquipment, 3);

                        GameObject upgradeEquipment2 = Instantiate(Resources.Load("Prefabs/Effect/equipment_upgrade_2")) as GameObject;
                        upgradeEquipment2.transform.position = equipmentGameObjectList[gameObjectIndex].transform.position;
                        Destroy(upgradeEquipment2, 3);
                    }

                    // One appear sound plays for each added unit, so a jump of several units plays
                    // it several times.
                    SoundManager.Instance.PlaySFX_EquipmentAppear();
                }
                break;
        }

        // UI refresh and task checks run on every path, including a part switch.
        RefreshEquipmentStatus();

        UpdateMainTaskAndAchievementStatus();
    }

    private void ClickEquipmentButton() {
        float cost = DBManager.EquipmentTable[saveData.EquipmentLevel].Upgrade;

        if (saveData.Gold < cost) {
            return;
        }
        //抖动效果
        DOTween.Kill(EquipmentButton);
        EquipmentButton.transform.localScale = Vector3.one;

        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(EquipmentButton.transform.DOScale(1.1f, 0.1f));
        pulseSequence.Append(EquipmentButton.transform.DOScale(1.0f, 0.1f));
        pulseSequence.SetTarget(EquipmentButton);

        SoundManager.Instance.PlaySFX_Click();

        // First equipment purchase: this clears the welcome hint, and 3 seconds later the
        // click-acceleration hint may follow.
        if (PlayerPrefs.GetInt(ConstDefine.FTUE_Welcome, 0) == 0) {
            FTUEMaskPanelController.HideMask();

            PlayerPrefs.SetInt(ConstDefine.FTUE_Welcome, 1);
            Sequence FTUEClickAccSequence = DOTween.Sequence();
            FTUEClickAccSequence.AppendInterval(3);
            FTUEClickAccSequence.AppendCallback(() => {
                // The hint shows only if no popup is open at that moment and it has never shown.
                // If either check fails it is skipped, with no retry.
                if (popUpPanelCount == 0 && PlayerPrefs.GetInt(ConstDefine.FTUE_ClickAcc, 0) == 0) {
                    FTUEMaskPanelController.SetData(FTUEType.ShowClickAcc, LocalizationManager.GetTranslation("FTUE_ClickAcc"), 0.3f);
                    PlayerPrefs.SetInt(ConstDefine.FTUE_ClickAcc, 1);
                }
            });
        }

        // The upgrade runs before CostGold and the event, as in the other handlers.
        UpgradeEquipment();

        CostGold(cost);

        CounterManager.SendEvent(CounterEventType.EquipmentUpgrade, saveData.EquipmentLevel);
    }

    private void ClickNewComeFrequencyButton() {
        // Same flow, but the click sound plays before the pulse here.
        float cost = DBManager.NewComeFrequencyTable[saveData.NewComeFrequencyLevel].Upgrade;

        if (saveData.Gold < cost) {
            return;
        }
        SoundManager.Instance.PlaySFX_Click();

        //抖动效果
        DOTween.Kill(NewComeFrequencyButton);
        NewComeFrequencyButton.transform.localScale = Vector3.one;
        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(NewComeFrequencyButton.transform.DOScale(1.1f, 0.1f));
        pulseSequence.Append(NewComeFrequencyButton.transform.DOScale(1.0f, 0.1f));
        pulseSequence.SetTarget(NewComeFrequencyButton);

        UpgradeNewcomeFrequency();

        CostGold(cost);

        CounterManager.SendEvent(CounterEventType.NewComeFrequencyUpgrade, saveData.NewComeFrequencyLevel);
    }

    public void UpgradeNewcomeFrequency() {
        saveData.NewComeFrequencyLevel++;
        // newComeCustomerGap is read from the new level's row, so the next spawn gap matches the
        // level just bought.
        newComeCustomerGap = DBManager.NewComeFrequencyTable[saveData.NewComeFrequencyLevel].gap;

        RefreshNewComeFrequencyStatus();

        UpdateMainTaskAndAchievementStatus();
    }

    private void ClickWaitLineCapacityButton() {
        float cost = DBManager.WaitLineCapacityTable[saveData.WaitLineCapacityLevel].Upgrade;

        if (saveData.Gold < cost) {
            return;
        }
        SoundManager.Instance.PlaySFX_Click();

        //抖动效果
        DOTween.Kill(WaitLineCapacityButton);
        WaitLineCapacityButton.transform.localScale = Vector3.one;
        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(WaitLineCapacityButton.transform.DOScale(1.1f, 0.1f));
        pulseSequence.Append(WaitLineCapacityButton.transform.DOScale(1.0f, 0.1f));
        pulseSequence.SetTarget(WaitLineCapacityButton);

        UpgradeWaitLineCapacity();

        CostGold(cost);

        CounterManager.SendEvent(CounterEventType.WaitLineCapacityUpgrade, saveData.WaitLineCapacityLevel);
    }

    public void UpgradeWaitLineCapacity() {
        saveData.WaitLineCapacityLevel++;
        // queueCustomerCapacity comes from the new level's row. The door plate is updated too, so
        // the shown queue limit matches.
        queueCustomerCapacity = DBManager.WaitLineCapacityTable[saveData.WaitLineCapacityLevel].count;

        RefreshWaitLineCapacityStatus();

        UpdateDoorPlateText();

        UpdateMainTaskAndAchievementStatus();
    }

    private void ClickEnergyDrinkButton() {
        float cost = DBManager.EnergyDrinkTable[saveData.EnergyDrinkLevel].Upgrade;

        if (saveData.Gold < cost) {
            return;
        }
        SoundManager.Instance.PlaySFX_Click();

        //抖动效果
        DOTween.Kill(EnergyDrinkButton);
        EnergyDrinkButton.transform.localScale = Vector3.one;
        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(EnergyDrinkButton.transform.DOScale(1.1f, 0.1f));
        pulseSequence.Append(EnergyDrinkButton.transform.DOScale(1.0f, 0.1f));
        pulseSequence.SetTarget(EnergyDrinkButton);

        UpgradeEnergyDrink();

        CostGold(cost);

        CounterManager.SendEvent(CounterEventType.EneryDrinkUpgarde, saveData.EnergyDrinkLevel);
    }

    public void UpgradeEnergyDrink() {
        // Level 0 means not yet bought, so the drink object is first shown on the upgrade from 0
        // to 1. Air conditioning and bathroom below follow the same pattern.
        if (saveData.EnergyDrinkLevel == 0) {
            energyDrinkGameObject.SetActive(true);
        }

        saveData.EnergyDrinkLevel++;

        RefreshEnergyDrinkStatus();

        UpdateMainTaskAndAchievementStatus();
    }

    private void ClickAirConditionButton() {
        float cost = DBManager.AirConditionTable[saveData.AirConditionLevel].Upgrade;

        if (saveData.Gold < cost) {
            return;
        }
        SoundManager.Instance.PlaySFX_Click();

        //抖动效果
        DOTween.Kill(AirConditionButton);
        AirConditionButton.transform.localScale = Vector3.one;
        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(AirConditionButton.transform.DOScale(1.1f, 0.1f));
        pulseSequence.Append(AirConditionButton.transform.DOScale(1.0f, 0.1f));
        pulseSequence.SetTarget(AirConditionButton);

        UpgradeAirCondition();

        CostGold(cost);

        CounterManager.SendEvent(CounterEventType.AirConditionUpgarde, saveData.AirConditionLevel);
    }

    public void UpgradeAirCondition() {
        if (saveData.AirConditionLevel == 0) {
            airConditionerGameObject.SetActive(true);
        }

        saveData.AirConditionLevel++;

        RefreshAirConditionStatus();

        UpdateMainTaskAndAchievementStatus();
    }

    private void ClickBathRoomButton() {
        float cost = DBManager.BathRoomTable[saveData.BathRoomLevel].Upgrade;

        if (saveData.Gold < cost) {
            return;
        }
        SoundManager.Instance.PlaySFX_Click();

        //抖动效果
        DOTween.Kill(BathRoomButton);
        BathRoomButton.transform.localScale = Vector3.one;
        Sequence pulseSequence = DOTween.Sequence();
        pulseSequence.Append(BathRoomButton.transform.DOScale(1.1f, 0.1f));
        pulseSequence.Append(BathRoomButton.transform.DOScale(1.0f, 0.1f));
        pulseSequence.SetTarget(BathRoomButton);

        UpgradeBathRoom();

        CostGold(cost);

        CounterManager.SendEvent(CounterEventType.BathRoomUpgarde, saveData.BathRoomLevel);
    }

    public void UpgradeBathRoom() {
        if (saveData.BathRoomLevel == 0) {
            bathRoomGameObject.SetActive(true);
        }

        saveData.BathRoomLevel++;

        RefreshBathRoomStatus();

        UpdateMainTaskAndAchievementStatus();
    }

    public void UpdateMainTaskAndAchievementStatus() {
        MainTaskPanelController.RefreshPanel();
        // The red point shows exactly when CheckAchievementComplete returns true and hides
        // otherwise.
        AchievementRedPointGameObject.SetActive(saveData.CheckAchievementComplete());
    }

    /// <summary>
    /// SetUpdate(true) makes these tweens ignore Time.timeScale, so the transition still plays if
    /// the game is paused or slowed.
    /// </summary>
    public void SwitchWorld(int pNewWorldIndex) {
        ChangeWorldMaskImage.gameObject.SetActive(true);
        ChangeWorldIconImage.gameObject.SetActive(true);
        ChangeWorldMaskImage.color = new Color(0, 0, 0, 0);
        // The icon pops in from zero while the mask goes from clear to black over 0.5 seconds.
        // ChangeWorld is only called once the screen is fully black.
        ChangeWorldIconImage.transform.localScale = Vector3.zero;
        ChangeWorldIconImage.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
        Sequence toUISequence = DOTween.Sequence();
        toUISequence.Append(ChangeWorldMaskImage.DOColor(new Color(0, 0, 0, 1), 0.5f).SetEase(Ease.Linear).SetUpdate(true));
        toUISequence.AppendCallback(() => ChangeWorld(pNewWorldIndex));
        toUISequence.SetUpdate(true);
    }

    private void ChangeToSwimmingPool() {
        // The time when the current world was left is saved as ticks under a key suffixed with
        // CurrentWorldIndex, and Save writes it to disk at once.
        PlayerPrefs.SetString("OffLineTimeTick" + CurrentWorldIndex.ToString(), DateTime.Now.Ticks.ToString());
        PlayerPrefs.Save();
        // The gym is torn down before the pool is set up: old world cleared, car system stopped,
        // gym UI and manager hidden, isGymRunning cleared, and the queue plate's parent hidden.
        ClearOldWorld();
        StopCarSystem();
        GymUIGroupGameObject.SetActive(false);
        isGymRunning = false;
        SwimUIGroupGameObject.SetActive(true);
        ManagerManGameObject.SetActive(false);
        WaitLinePlateText.transform.parent.gameObject.SetActive(false);
        InitialSwimmingPool();
        //切换画面
        Sequence toMainSequence = DOTween.Sequence();
        // The 0.35 second wait lets the mask stay black briefly. The icon then shrinks and the
        // mask fades out over 0.2 seconds, and both are deactivated at the end.
        toMainSequence.AppendInterval(0.35f);
        toMainSequence.AppendCallback(() => { ChangeWorldIconImage.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetUpdate(true); });
        toMainSequence.Append(ChangeWorldMaskImage.DOColor(new Color(0, 0, 0, 0), 0.2f).SetEase(Ease.Linear).SetUpdate(true));
        toMainSequence.AppendCallback(() => { ChangeWorldMaskImage.gameObject.SetActive(false); ChangeWorldIconImage.gameObject.SetActive(false); });
        toMainSequence.SetUpdate(true);
    }
}
