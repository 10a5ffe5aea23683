/*
 * Prepares the gym scene when the MonoBehaviour starts. It first resets the customer and equipment
 * lists, then runs the offline countdown and scene load. Next it attaches a click handler to every
 * UI button, clearing each button's script listeners beforehand. It seeds the ad timers and camera
 * effects, may show the offline reward, fades in from black, and shows or hides features by the
 * stored "TotalLevel1" level. The handlers share state through saveData, PlayerPrefs tutorial
 * flags and the isDoubling/isDoubleShowing flags, and most of them replay the same short scale
 * pulse on the clicked button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class GymSceneManager : MonoBehaviour
{
    private void Start()
    {
        // Each Start builds fresh, empty collections, so nothing from an earlier run is kept;
        // these assignments come before every other call in the method.
        equipmentGameObjectList = new List<GameObject>();
        // The new-customer countdown value starts equal to the configured gap instead of zero.
        newComeCustomerRandom = newComeCustomerGap;
        queueCustomerList = new List<CustomerController>();
        gymCustomerList = new List<CustomerController>();
        outGymCustomerList = new List<CustomerController>();
        emptyEquipmentList = new List<int>();

        OffLineTimeCountDown();
        LoadScene();

        // Setup buttons
        LevelUpButton.onClick.RemoveAllListeners();
        // Every button is wired with RemoveAllListeners followed by AddListener. In UnityEvent,
        // RemoveAllListeners clears only listeners added from script, so this keeps Start from
        // stacking duplicate handlers while leaving Inspector-assigned listeners in place.
        LevelUpButton.onClick.AddListener(ClickLevelUpButton);

        TicketButton.onClick.RemoveAllListeners();
        TicketButton.onClick.AddListener(ClickTicketButton);
        // Assigning an instantiated copy of the Image material gives this button its own material
        // instance, so later changes to its material properties do not spread to other images that
        // share the asset. The Speed and Equipment buttons below do the same.
        TicketButton.GetComponent<Image>().material = UnityEngine.Object.Instantiate(TicketButton.GetComponent<Image>().material);

        SpeedButton.onClick.RemoveAllListeners();
        SpeedButton.onClick.AddListener(ClickSpeedButton);
        SpeedButton.GetComponent<Image>().material = UnityEngine.Object.Instantiate(SpeedButton.GetComponent<Image>().material);

        EquipmentButton.onClick.RemoveAllListeners();
        EquipmentButton.onClick.AddListener(ClickEquipmentButton);
        EquipmentButton.GetComponent<Image>().material = UnityEngine.Object.Instantiate(EquipmentButton.GetComponent<Image>().material);

        NewComeFrequencyButton.onClick.RemoveAllListeners();
        NewComeFrequencyButton.onClick.AddListener(ClickNewComeFrequencyButton);
        WaitLineCapacityButton.onClick.RemoveAllListeners();
        WaitLineCapacityButton.onClick.AddListener(ClickWaitLineCapacityButton);
        EnergyDrinkButton.onClick.RemoveAllListeners();
        EnergyDrinkButton.onClick.AddListener(ClickEnergyDrinkButton);
        AirConditionButton.onClick.RemoveAllListeners();
        AirConditionButton.onClick.AddListener(ClickAirConditionButton);
        BathRoomButton.onClick.RemoveAllListeners();
        BathRoomButton.onClick.AddListener(ClickBathRoomButton);

        ShopPanelGameObject.SetActive(false);
        OpenFitnessPanelButton.onClick.RemoveAllListeners();
        // This button and ShopButton both open shop panel index 3 and then refresh button states;
        // only ShopButton also plays the pulse.
        OpenFitnessPanelButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            OpenShopPanel(3);
            RefreshButtonStatus();
        });
        ShopButton.onClick.RemoveAllListeners();
        ShopButton.onClick.AddListener(() =>
        {
            // The pulse pattern: DOKill stops any sequence still running on this button, and scale
            // is reset to 1 so an interrupted pulse cannot leave it stuck at something like 1.05.
            // The new sequence scales to 1.1 over 0.1 s and back to 1 over 0.1 s, which is 0.2 s
            // in total.
            ShopButton.DOKill();
            ShopButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(ShopButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(ShopButton.transform.DOScale(1f, 0.1f));
            // Binding the sequence to the button as its target is what lets the DOKill call on the
            // next click find and stop it, because the individual DOScale tweens target the
            // transform.
            sq.SetTarget(ShopButton);
            SoundManager.Instance.PlaySFX_Click();
            OpenShopPanel(3);
            RefreshButtonStatus();
        });
        CloseFitnessPanelButton.onClick.RemoveAllListeners();
        CloseFitnessPanelButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Close();
            ShopPanelGameObject.SetActive(false);
        });

        LevelUpPanelGameObject.SetActive(false);
        LevelUpADButton.onClick.RemoveAllListeners();
        LevelUpADButton.onClick.AddListener(ClickLevelUpADButton);
        LevelUpCollectButton.onClick.RemoveAllListeners();
        LevelUpCollectButton.onClick.AddListener(ClickLevelUpCollectButton);
        CloseLevelUpPanelButton.onClick.RemoveAllListeners();
        // Closing the level-up panel runs the same handler as Collect, so dismissing it still
        // collects the level-up reward.
        CloseLevelUpPanelButton.onClick.AddListener(() => { ClickLevelUpCollectButton(); });
        ADDoubleProcessImage.fillAmount = 0f;
        // Only the old listeners are removed here; the floating-ad handler is attached further
        // down, after the double-bonus button is also cleared.
        ADFloatingButton.onClick.RemoveAllListeners();
        OpenSettingPanelButton.onClick.RemoveAllListeners();
        OpenSettingPanelButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            SettingPanelGameObject.SetActive(true);
            OpenSettingPanelButton.DOKill();
            OpenSettingPanelButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(OpenSettingPanelButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(OpenSettingPanelButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(OpenSettingPanelButton);
            // The toggle sprites are refreshed from saveData each time the panel opens, so they
            // always show the saved state.
            SoundOnOffButton.GetComponent<Image>().sprite = (saveData.IsSoundActive ? SoundActiveSprite : SoundInactiveSprite);
            ShakeOnOffButton.GetComponent<Image>().sprite = (saveData.IsShakeActive ? ShakeActiveSprite : ShakeInactiveSprite);
        });
        CloseSettingPanelButton.onClick.RemoveAllListeners();
        CloseSettingPanelButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Close();
            SettingPanelGameObject.SetActive(false);
        });
        SoundOnOffButton.onClick.RemoveAllListeners();
        SoundOnOffButton.onClick.AddListener(() =>
        {
            SoundOnOffButton.DOKill();
            SoundOnOffButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(SoundOnOffButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(SoundOnOffButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(SoundOnOffButton);
            SoundManager.Instance.PlaySFX_Click();
            // The click sound is requested before the state changes. When sound is turned off, the
            // click is issued before MuteAllSound; when sound is turned on, it is issued while
            // still muted.
            if (saveData.IsSoundActive)
            {
                SoundManager.Instance.MuteAllSound();
                saveData.IsSoundActive = false;
                SoundOnOffButton.GetComponent<Image>().sprite = SoundInactiveSprite;
            }
            else
            {
                SoundManager.Instance.OpenAllSound();
                saveData.IsSoundActive = true;
                SoundOnOffButton.GetComponent<Image>().sprite = SoundActiveSprite;
            }
            // The choice is saved right away instead of waiting for scene exit.
            saveData.Save();
        });
        ShakeOnOffButton.onClick.RemoveAllListeners();
        ShakeOnOffButton.onClick.AddListener(() =>
        {
            ShakeOnOffButton.DOKill();
            ShakeOnOffButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(ShakeOnOffButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(ShakeOnOffButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(ShakeOnOffButton);
            SoundManager.Instance.PlaySFX_Click();
            // Works the same way as the sound toggle, but only flips the saved flag and sprite;
            // there is no audio side effect.
            if (saveData.IsShakeActive)
            {
                saveData.IsShakeActive = false;
                ShakeOnOffButton.GetComponent<Image>().sprite = ShakeInactiveSprite;
            }
            else
            {
                saveData.IsShakeActive = true;
                ShakeOnOffButton.GetComponent<Image>().sprite = ShakeActiveSprite;
            }
            saveData.Save();
        });

        ADDoubleBonusButton.onClick.RemoveAllListeners();
        ADFloatingButton.onClick.AddListener(() =>
        {
            // The analytics event is sent after the request to show the floating-bonus ad.
            TGSDKManager.ShowAD(TGSDKManager.RANDOM_FLOAT);
            CounterManager.SendEvent(CounterEventType.ADButtonClick_FloatBonus);
        });
        // The double-bonus offer waits a fixed first delay. The floating-bonus delay is the base
        // gap scaled by a random factor from 0.7 to 1.3; for example, a base of 100 gives a delay
        // between 70 and 130.
        NextADDoubleBonusGapTime = ConstDefine.DoubleBonusFirstADOccurTime;
        NextADFloatingBonusGapTime = ConstDefine.FloatingBonusADGapTime * UnityEngine.Random.Range(0.7f, 1.3f);

        // Sound init
        if (!saveData.IsSoundActive) SoundManager.Instance.MuteAllSound();

        // Effects
        doubleSpeedEffectController = MainCamera.GetComponents<CameraFilterPack_Drawing_Manga_Flash_Color>()[0];
        // MainCamera must carry at least two of these filter components, or the [1] index throws.
        // Both start disabled and are switched on elsewhere.
        doubleSpeedEffectController2 = MainCamera.GetComponents<CameraFilterPack_Drawing_Manga_Flash_Color>()[1];
        doubleSpeedEffectController.enabled = false;
        doubleSpeedEffectController2.enabled = false;

        OffLineRewardCloseButton.onClick.RemoveAllListeners();
        // Closing the offline popup still collects the offline reward, so dismissing it does not
        // forfeit the earnings.
        OffLineRewardCloseButton.onClick.AddListener(() =>
        {
            OffLineRewardPopUpGameObject.SetActive(false);
            ClickOffLineCollectButton();
        });
        OffLineMulti3Button.onClick.RemoveAllListeners();
        OffLineMulti3Button.onClick.AddListener(() =>
        {
            // The click is logged before the triple-reward ad is requested, so it is counted even
            // if the ad then fails to show.
            CounterManager.SendEvent(CounterEventType.ADButtonClick_OffLineMulti3);
            OffLineMulti3Button.DOKill();
            OffLineMulti3Button.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(OffLineMulti3Button.transform.DOScale(1.1f, 0.1f));
            sq.Append(OffLineMulti3Button.transform.DOScale(1f, 0.1f));
            sq.SetTarget(OffLineMulti3Button);
            TGSDKManager.ShowAD(TGSDKManager.OFFLINE_REWARD_MULTI3);
        });
        OffLineCollectButton.onClick.RemoveAllListeners();
        OffLineCollectButton.onClick.AddListener(ClickOffLineCollectButton);

        WorldSelectionPanelGameObject.SetActive(false);
        OpenWorldSelectionPanelButton.onClick.RemoveAllListeners();
        OpenWorldSelectionPanelButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            OpenWorldSelectionPanelButton.DOKill();
            OpenWorldSelectionPanelButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(OpenWorldSelectionPanelButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(OpenWorldSelectionPanelButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(OpenWorldSelectionPanelButton);
            WorldSelectionPanelGameObject.SetActive(true);
            // Each tutorial step hides the mask only the first time the panel opens in world 1 at
            // the exact level (6 or 20). Setting the PlayerPrefs flag makes sure the step fires
            // only once.
            if (CurrentWorldIndex == 1 && saveData.TotalLevel == 6 && PlayerPrefs.GetInt(ConstDefine.FTUE_LV6, 0) == 0)
            {
                FTUEMaskPanelController.HideMask();
                PlayerPrefs.SetInt(ConstDefine.FTUE_LV6, 1);
            }
            if (CurrentWorldIndex == 1 && saveData.TotalLevel == 20 && PlayerPrefs.GetInt(ConstDefine.FTUE_LV20, 0) == 0)
            {
                FTUEMaskPanelController.HideMask();
                PlayerPrefs.SetInt(ConstDefine.FTUE_LV20, 1);
            }
            // Opening the panel clears its red dot; the dot is also cleared at the end of Start.
            WorldSelectionRedPointGameObject.SetActive(false);
        });
        CloseWorldSelectionPanelButton.onClick.RemoveAllListeners();
        CloseWorldSelectionPanelButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Close();
            WorldSelectionPanelGameObject.SetActive(false);
        });

        AchievementPanelGameObject.SetActive(false);
        AchievementPanelButton.onClick.RemoveAllListeners();
        AchievementPanelButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            AchievementPanelButton.DOKill();
            AchievementPanelButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(AchievementPanelButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(AchievementPanelButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(AchievementPanelButton);
            AchievementPanelGameObject.SetActive(true);
        });

        // The offline reward panel opens only if it has not already been shown and the check for
        // world index 0 passes.
        if (!alreadyShowOffLineReward && CheckNeedShowOffLineRewardByWorld(0))
        {
            ShowOfflineRewardPanel();
        }
        // The UI and button states are refreshed after all handlers are attached and any offline
        // reward panel is shown.
        RefreshUI();
        RefreshButtonStatus();

        // Opens the double-bonus confirm panel. The first time, it also clears the double-buff
        // tutorial mask. It then shows exactly one of the three centre graphics with its localized
        // title and description, chosen by currentDoubleADType; any other value leaves the panel
        // as it was.
        ADDoubleBonusButton.onClick.AddListener(() =>
        {
            RewardConfirmPanelGameObject.SetActive(true);
            if (PlayerPrefs.GetInt(ConstDefine.FTUE_DoubleBuff, 0) == 0)
            {
                PlayerPrefs.SetInt(ConstDefine.FTUE_DoubleBuff, 1);
                FTUEMaskPanelController.HideMask();
            }
            switch (currentDoubleADType)
            {
                case ADType.DoubleExp:
                    DoubleExpCenterGameObject.SetActive(true);
                    DoubleGoldCenterGameObject.SetActive(false);
                    DoubleSpeedCenterGameObject.SetActive(false);
                    RewardPanelTitleText.text = I2.Loc.LocalizationManager.GetTranslation("DoubleExp");
                    RewardDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("DoubleExpDescription");
                    break;
                case ADType.DoubleGold:
                    DoubleExpCenterGameObject.SetActive(false);
                    DoubleGoldCenterGameObject.SetActive(true);
                    DoubleSpeedCenterGameObject.SetActive(false);
                    RewardPanelTitleText.text = I2.Loc.LocalizationManager.GetTranslation("DoubleGold");
                    RewardDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("DoubleGoldDescription");
                    break;
                case ADType.DoubleSpeed:
                    DoubleExpCenterGameObject.SetActive(false);
                    DoubleGoldCenterGameObject.SetActive(false);
                    DoubleSpeedCenterGameObject.SetActive(true);
                    RewardPanelTitleText.text = I2.Loc.LocalizationManager.GetTranslation("DoubleSpeed");
                    RewardDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("DoubleSpeedDescription");
                    break;
            }
            RewardConfirmBackLightGameObject.transform.DOKill();
            // A loop count of -1 repeats forever, and Incremental adds another 360 degrees on each
            // 4-second loop, so the back light keeps spinning at a steady rate.
            RewardConfirmBackLightGameObject.transform.DORotate(new Vector3(0f, 0f, 360f), 4f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(DG.Tweening.Ease.Linear).SetTarget(RewardConfirmBackLightGameObject.transform);
            // The two objects are always opposite. While FirstDoubleBonusADClick is true, the
            // version without an ad is shown, because the first grant is free.
            RewardPanelIncludeADObject.SetActive(!saveData.FirstDoubleBonusADClick);
            RewardPanelExcludeADObject.SetActive(saveData.FirstDoubleBonusADClick);
        });
        RewardPanelCancelButton.onClick.RemoveAllListeners();
        RewardPanelCancelButton.onClick.AddListener(() =>
        {
            // Cancelling turns off all three doubling flags, resets the progress fill and hides
            // the offer button, so the offer goes away until it is raised again. The close button
            // below does the same and also plays the close sound.
            RewardConfirmPanelGameObject.SetActive(false);
            ADDoubleProcessImage.fillAmount = 0f;
            isDoublingExp = false;
            isDoublingGold = false;
            isDoublingSpeed = false;
            isDoubleShowing = false;
            ADDoubleBonusButton.gameObject.SetActive(false);
            ADMultiTwoGameObject.SetActive(false);
        });
        CloseRewardConfirmPanelButton.onClick.RemoveAllListeners();
        CloseRewardConfirmPanelButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Close();
            RewardConfirmPanelGameObject.SetActive(false);
            ADDoubleProcessImage.fillAmount = 0f;
            isDoublingExp = false;
            isDoublingGold = false;
            isDoublingSpeed = false;
            isDoubleShowing = false;
            ADDoubleBonusButton.gameObject.SetActive(false);
            ADMultiTwoGameObject.SetActive(false);
        });
        RewardPanelWatchADButton.onClick.RemoveAllListeners();
        // Logs the click by type. If FirstDoubleBonusADClick is still true, the flag is cleared
        // and saved before the effect starts, so the free grant happens once. Otherwise the
        // matching ad is shown.
        RewardPanelWatchADButton.onClick.AddListener(() =>
        {
            RewardConfirmPanelGameObject.SetActive(false);
            switch (currentDoubleADType)
            {
                case ADType.DoubleGold:
                    CounterManager.SendEvent(CounterEventType.ADButtonClick_DoubleGold);
                    break;
                case ADType.DoubleExp:
                    CounterManager.SendEvent(CounterEventType.ADButtonClick_DoubleExp);
                    break;
                case ADType.DoubleSpeed:
                    CounterManager.SendEvent(CounterEventType.ADButtonClick_DoubleSpeed);
                    break;
            }
            if (saveData.FirstDoubleBonusADClick)
            {
                saveData.FirstDoubleBonusADClick = false;
                saveData.Save();
                switch (currentDoubleADType)
                {
                    case ADType.DoubleGold:
                        // The free first grant calls StartDoublingEffect directly with the current
                        // type and skips the ad.
                        Instance.StartDoublingEffect(ADType.DoubleGold);
                        break;
                    case ADType.DoubleExp:
                        Instance.StartDoublingEffect(ADType.DoubleExp);
                        break;
                    case ADType.DoubleSpeed:
                        Instance.StartDoublingEffect(ADType.DoubleSpeed);
                        break;
                }
            }
            else
            {
                switch (currentDoubleADType)
                {
                    case ADType.DoubleExp:
                        TGSDKManager.ShowAD(TGSDKManager.DOUBLE_EXP);
                        break;
                    case ADType.DoubleGold:
                        TGSDKManager.ShowAD(TGSDKManager.DOUBLE_GOLD);
                        break;
                    case ADType.DoubleSpeed:
                        TGSDKManager.ShowAD(TGSDKManager.DOUBLE_SPEED);
                        break;
                }
            }
        });

        // World mask animation at start
        ChangeWorldMaskImage.gameObject.SetActive(true);
        // The mask starts as opaque black and fades to transparent over 0.5 s. SetUpdate(true)
        // runs both the fade and its callback on unscaled time, so they finish even when
        // Time.timeScale is 0.
        ChangeWorldIconImage.gameObject.SetActive(false);
        ChangeWorldMaskImage.color = new Color(0f, 0f, 0f, 1f);
        var showWorldSq = DG.Tweening.DOTween.Sequence();
        showWorldSq.Append(ChangeWorldMaskImage.DOColor(new Color(0f, 0f, 0f, 0f), 0.5f).SetEase(DG.Tweening.Ease.Linear).SetUpdate(true));
        showWorldSq.AppendCallback(() =>
        {
            ChangeWorldMaskImage.gameObject.SetActive(false);
            // The welcome tutorial needs an unset welcome flag, world 1, zero or fewer tickets and
            // a stored TotalLevel1 of 1. GetInt with no default returns 0 for a missing key, so a
            // missing key skips the tutorial. When it is dismissed, a finger points at the
            // equipment button and a gold effect of 50 plays at the coin icon.
            if (PlayerPrefs.GetInt(ConstDefine.FTUE_Welcome, 0) == 0 && CurrentWorldIndex == 1 && saveData.CurrentTicketCount <= 0f && PlayerPrefs.GetInt("TotalLevel1") == 1)
            {
                FTUEMaskPanelController.SetData(FTUEType.ShowWelcome, I2.Loc.LocalizationManager.GetTranslation("FTUE_Welcome"), 0f, null, delegate
                {
                    FTUEMaskPanelController.HideMask();
                    FTUEMaskPanelController.SetData(FTUEType.Finger, I2.Loc.LocalizationManager.GetTranslation("FTUE_NewEquipment"), 0f, EquipmentButton.GetComponent<RectTransform>(), null);
                    ShowAddGoldEffectAtPosition(FTUEMaskPanelController.CoinIconGameObject.transform.position, 50f);
                });
            }
        }).SetUpdate(true);

        // A login event is sent on every scene start.
        CounterManager.SendEvent(CounterEventType.LogIn);

        // Bottom tabs
        ManagerTabButton.onClick.RemoveAllListeners();
        // The three tab buttons share the pulse pattern and then hand off to their own tab
        // handlers.
        ManagerTabButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            ManagerTabButton.DOKill();
            ManagerTabButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(ManagerTabButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(ManagerTabButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(ManagerTabButton);
            ClickManagerTabButton();
        });
        CustomerTabButton.onClick.RemoveAllListeners();
        CustomerTabButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            CustomerTabButton.DOKill();
            CustomerTabButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(CustomerTabButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(CustomerTabButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(CustomerTabButton);
            ClickCustomerTabButton();
        });
        ClubTabButton.onClick.RemoveAllListeners();
        ClubTabButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            ClubTabButton.DOKill();
            ClubTabButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(ClubTabButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(ClubTabButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(ClubTabButton);
            ClickClubTabButton();
        });
        GemPlusButton.onClick.RemoveAllListeners();
        GemPlusButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            GemPlusButton.DOKill();
            GemPlusButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(GemPlusButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(GemPlusButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(GemPlusButton);
            // Restarts the endless back-light spin on the gem panel before showing it, then lets
            // CheckGemPlusPopupButton update the panel's button.
            GemPlusBackLightGameObject.transform.DOKill();
            GemPlusBackLightGameObject.transform.DORotate(new Vector3(0f, 0f, 360f), 4f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(DG.Tweening.Ease.Linear).SetTarget(GemPlusBackLightGameObject.transform);
            GemPlusPanelGameObject.SetActive(true);
            CheckGemPlusPopupButton();
        });
        GemPlusADButton.onClick.RemoveAllListeners();
        GemPlusADButton.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySFX_Click();
            GemPlusADButton.DOKill();
            GemPlusADButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(GemPlusADButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(GemPlusADButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(GemPlusADButton);
            CounterManager.SendEvent(CounterEventType.ADButtonClick_GemPlus);
            // The click is always logged, but the ad is shown only when CouldShowAD reports it is
            // available.
            if (TGSDKManager.CouldShowAD(TGSDKManager.GEM_PLUS)) TGSDKManager.ShowAD(TGSDKManager.GEM_PLUS);
        });
        GemPlusCloseButton.onClick.RemoveAllListeners();
        GemPlusCloseButton.onClick.AddListener(() => { GemPlusPanelGameObject.SetActive(false); });
        ManagerButton.onClick.RemoveAllListeners();
        ManagerButton.onClick.AddListener(() =>
        {
            // Unlike the other pulsing buttons, this one plays no click sound before calling
            // ClickManagerButton.
            ManagerButton.DOKill();
            ManagerButton.transform.localScale = Vector3.one;
            var sq = DG.Tweening.DOTween.Sequence();
            sq.Append(ManagerButton.transform.DOScale(1.1f, 0.1f));
            sq.Append(ManagerButton.transform.DOScale(1f, 0.1f));
            sq.SetTarget(ManagerButton);
            ClickManagerButton();
        });
        // The gem and rating panels start hidden, after their handlers are attached.
        GemPlusPanelGameObject.SetActive(false);
        RatingPanelGameObject.SetActive(false);
        RatingPanelYesButton.onClick.RemoveAllListeners();
        RatingPanelYesButton.onClick.AddListener(() =>
        {
            RatingPanelGameObject.SetActive(false);
            GameReview.GoodGameGuide();
        });
        RatingPanelNoButton.onClick.RemoveAllListeners();
        RatingPanelNoButton.onClick.AddListener(() => { RatingPanelGameObject.SetActive(false); });
        RatingPanelCloseButton.onClick.RemoveAllListeners();
        RatingPanelCloseButton.onClick.AddListener(() => { RatingPanelGameObject.SetActive(false); });
        // Both red dots use a default of 1, so they show on the first run before the keys exist.
        CheckInRedPointGameObject.SetActive(PlayerPrefs.GetInt("NewDay", 1) == 1);
        TurnTableRedPointGameObject.SetActive(PlayerPrefs.GetInt("NewDayForTurnTable", 1) == 1);
        SetCheatInitialCustomers();
        SwimBackButton.onClick.RemoveAllListeners();
        SwimBackButton.onClick.AddListener(() => { StartBackToGym(); });
        SwimUIGroupGameObject.SetActive(false);
        GymUIGroupGameObject.SetActive(true);
        // Features unlock by the stored level, defaulting to 1: below 3, gems, shop, turntable and
        // check-in are hidden; below 4, the swimming pool is locked; below 6, achievements and the
        // main task panel are hidden. For example, at level 4 the shop is shown and the pool is
        // open, but achievements stay hidden.
        if (PlayerPrefs.GetInt("TotalLevel1", 1) < 3)
        {
            GemPlusButton.gameObject.SetActive(false);
            ShopButton.gameObject.SetActive(false);
            TurnTableButtonGameObject.SetActive(false);
            CheckInButtonGameObject.SetActive(false);
        }
        else
        {
            GemPlusButton.gameObject.SetActive(true);
            ShopButton.gameObject.SetActive(true);
            TurnTableButtonGameObject.SetActive(true);
            CheckInButtonGameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("TotalLevel1", 1) < 4)
        {
            // While locked, the countdown text is hidden and the progress fill is empty under the
            // lock icon.
            swimmingPoolIsOpen = false;
            SwimOpenTimeCountDownText.gameObject.SetActive(false);
            SwimProcessImage.fillAmount = 0f;
            SwimLockGameObject.SetActive(true);
        }
        else
        {
            swimmingPoolIsOpen = true;
            SwimOpenTimeCountDownText.gameObject.SetActive(true);
            SwimLockGameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("TotalLevel1", 1) < 6)
        {
            AchievementPanelButton.gameObject.SetActive(false);
            MainTaskPanelController.gameObject.SetActive(false);
        }
        else
        {
            AchievementPanelButton.gameObject.SetActive(true);
            MainTaskPanelController.gameObject.SetActive(true);
        }
        SwimCountDownGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        SwimCountDownGameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Tapping the countdown opens the pool only when the countdown has reached zero and
            // the pool is unlocked; otherwise the tap does nothing.
            if (swimTimeToNextOpen <= 0f && swimmingPoolIsOpen) OpenSwimmingPool();
        });
        // These red dots start cleared on every Start.
        WorldSelectionRedPointGameObject.SetActive(false);
        ShopButtonRedPointGameObject.SetActive(false);
        ClubRedPointGameObject.SetActive(false);
        // Main task and achievement status is updated last, after the level gate above has set
        // whether those panels are active.
        UpdateMainTaskAndAchievementStatus();
    }
}
