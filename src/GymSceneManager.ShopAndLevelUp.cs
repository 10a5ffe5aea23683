/*
 * Handles the in-game shop (manager, customer and club tabs), the total-level-up flow and several
 * screen effects: ambient cars, doubling effects, and flying coin or gem icons. Clicks spend gems
 * or tickets from `saveData`, then refresh the UI built from the same save fields, so each handler
 * changes the save first and then re-reads it. A level-up deducts tickets and starts a gold fly-in
 * animation that credits the gold only when it ends. It then raises the total level, which may
 * unlock world-1 features, show one-time FTUE prompts, save, and refresh dependent facilities.
 * Tweens are grouped by DOTween target transforms, so a single `DOKill` on that transform stops
 * every tween in the group.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public partial class GymSceneManager : MonoBehaviour
{
	/// <summary>
	/// Ad placement passed to `TGSDKManager.ShowAD` when the player asks for the tripled level-up
	/// reward.
	/// </summary>
	private const string LevelUpMulti3ADPlacementId = TGSDKManager.LEVEL_UP_MULTI3;

	/// <summary>
	/// 点击经理按钮，花费钻石升级经理
	/// </summary>
	private void ClickManagerButton()
	{
		// The cost list is indexed by the current level, so a manager at level N pays entry N.
		// Once the level reaches the list length, clicks do nothing.
		if (saveData.ManagerLevel < ConstDefine.ManagerUpgradeGemCostList.Length)
		{
			int cost = ConstDefine.ManagerUpgradeGemCostList[saveData.ManagerLevel];
			if (saveData.Gem >= cost)
			{
				// The level is raised before the gems are spent. `UpgradeManager` refreshes the
				// panel, and `CostGem` then takes the gems.
				UpgradeManager();
				CostGem(cost);
			}
		}
	}
	
	/// <summary>
	/// 升级经理
	/// </summary>
	public void UpgradeManager()
	{
		saveData.ManagerLevel++;
		// Level 1 is the unlock step, so the manager's scene object first appears here. Later
		// upgrades leave it as it is.
		if (saveData.ManagerLevel == 1)
		{
			ManagerManGameObject.SetActive(true);
		}
		
		CounterManager.SendEvent(CounterEventType.UpgradeManager, saveData.ManagerLevel);

		RefreshManagerPanel();
		UpdateMainTaskAndAchievementStatus();
	}

	/// <summary>
	/// 点击经理按钮
	/// </summary>
	private void ClickManagerTabButton()
	{
		// All three tab handlers apply the same pattern. The chosen tab gets the select sprite and
		// active text colour, and the others are reset, so exactly one tab looks selected.
		ManagerTabButton.GetComponent<Image>().sprite = TabSelectSprite;
		CustomerTabButton.GetComponent<Image>().sprite = TabUnselectSprite;
		ClubTabButton.GetComponent<Image>().sprite = TabUnselectSprite;
		ManagerTabButton.GetComponentInChildren<Text>().color = ShopTabActiveColor;
		CustomerTabButton.GetComponentInChildren<Text>().color = Color.white;
		ClubTabButton.GetComponentInChildren<Text>().color = Color.white;
		
		ManagerTabGameObject.SetActive(true);
		CustomerTabGameObject.SetActive(false);
		ClubTabGameObject.SetActive(false);
		
		// Only the manager tab rebuilds its content on selection, so its cost and description
		// reflect the current gem count.
		RefreshManagerPanel();
	}

	/// <summary>
	/// 点击客户按钮
	/// </summary>
	private void ClickCustomerTabButton()
	{
		ManagerTabButton.GetComponent<Image>().sprite = TabUnselectSprite;
		CustomerTabButton.GetComponent<Image>().sprite = TabSelectSprite;
		ClubTabButton.GetComponent<Image>().sprite = TabUnselectSprite;
		ManagerTabButton.GetComponentInChildren<Text>().color = Color.white;
		CustomerTabButton.GetComponentInChildren<Text>().color = ShopTabActiveColor;
		ClubTabButton.GetComponentInChildren<Text>().color = Color.white;
		
		ManagerTabGameObject.SetActive(false);
		CustomerTabGameObject.SetActive(true);
		ClubTabGameObject.SetActive(false);
	}

	/// <summary>
	/// 刷新经理面板
	/// </summary>
	private void RefreshManagerPanel()
	{
		// The offline time is split into whole hours and remaining minutes for the localized text.
		// For example, 5400 seconds gives 5400 / 3600 = 1 hour and (5400 % 3600) / 60 = 30
		// minutes.
		float maxOfflineTime = saveData.GetMaxOfflineTime();
		ManagerDescriptionText.text = string.Format(
			LocalizationManager.GetTranslation("ManagerDescription"),
			(int) maxOfflineTime / 3600,
			((int) maxOfflineTime % 3600) / 60
		);

		// This branch covers levels that can still be upgraded. Level 0 is handled separately only
		// to show the unlock wording instead of the upgrade wording.
		if (saveData.ManagerLevel > 0 && saveData.ManagerLevel < ConstDefine.ManagerUpgradeGemCostList.Length)
		{
			int cost = ConstDefine.ManagerUpgradeGemCostList[saveData.ManagerLevel];
			ManagerButton.interactable = saveData.Gem >= cost;
			
			ManagerUnlockOrUpgradeText.gameObject.SetActive(true);
			ManagerUnlockOrUpgradeText.text =  LocalizationManager.GetTranslation("UpgradeForManager");
			ManagerMultiText.gameObject.SetActive(true);
			ManagerMultiText.text = cost.ToString();
			ManagerGemGameObject.SetActive(true);
			ManagerMaxLevelGameObject.SetActive(false);
		}
		else if (saveData.ManagerLevel == 0)
		{
			int cost = ConstDefine.ManagerUpgradeGemCostList[saveData.ManagerLevel];
			ManagerButton.interactable = saveData.Gem >= cost;
			
			ManagerUnlockOrUpgradeText.gameObject.SetActive(true);
			ManagerUnlockOrUpgradeText.text =  LocalizationManager.GetTranslation("UnlockForManager");
			ManagerMultiText.gameObject.SetActive(true);
			ManagerMultiText.text = cost.ToString();
			ManagerGemGameObject.SetActive(true);
			ManagerMaxLevelGameObject.SetActive(false);
		}
		else
		{
			ManagerButton.interactable = false;
			
			ManagerUnlockOrUpgradeText.gameObject.SetActive(false);
			ManagerMultiText.gameObject.SetActive(false);
			ManagerGemGameObject.SetActive(false);
			ManagerMaxLevelGameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 点击会所按钮
	/// </summary>
	private void ClickClubTabButton()
	{
		ManagerTabButton.GetComponent<Image>().sprite = TabUnselectSprite;
		CustomerTabButton.GetComponent<Image>().sprite = TabUnselectSprite;
		ClubTabButton.GetComponent<Image>().sprite = TabSelectSprite;
		ManagerTabButton.GetComponentInChildren<Text>().color = Color.white;
		CustomerTabButton.GetComponentInChildren<Text>().color = Color.white;
		ClubTabButton.GetComponentInChildren<Text>().color = ShopTabActiveColor;
		
		ManagerTabGameObject.SetActive(false);
		CustomerTabGameObject.SetActive(false);
		ClubTabGameObject.SetActive(true);
	}
	
	/// <summary>
	/// 打开商店界面
	/// </summary>
	/// <param name="pTabIndex">1：经理，2：客户，3：会所</param>
	private void OpenShopPanel(int pTabIndex)
	{
		ShopPanelGameObject.SetActive(true);
		// Indices 1–3 select a tab. Any other value opens the panel with whichever tab was last
		// shown.
		switch (pTabIndex)
		{
			case 1:
				ClickManagerTabButton();
				break;
			case 2:
				ClickCustomerTabButton();
				break;
			case 3:
				ClickClubTabButton();
				break;
		}
	}

	/// <summary>
	/// 停止小汽车的系统
	/// </summary>
	private void StopCarSystem()
	{
		// Killing tweens on the container stops the looping spawn sequence and every car's move
		// sequence, because all of them use the container as their target.
		CarContainerTransform.DOKill();
		for (int i = 0; i < CarContainerTransform.childCount; i++)
		{
			CarContainerTransform.GetChild(i).DOKill();
			// `Destroy` only takes effect at the end of the frame, so `childCount` stays stable
			// while this loop runs.
			Destroy(CarContainerTransform.GetChild(i).gameObject);
		}

		// Unparents the cars straight away so the container reports no children before the
		// deferred destroys finish.
		CarContainerTransform.DetachChildren();
	}
	
	/// <summary>
	/// 启动小汽车的系统
	/// </summary>
	private void StartCarSystem()
	{
		Sequence sequence = DOTween.Sequence();
		sequence.SetTarget(CarContainerTransform);
		// Each loop waits 5–10 seconds and then spawns one car. With infinite loops this continues
		// until `StopCarSystem` kills the container's tweens.
		sequence.AppendInterval(5 + Random.value * 5);
		sequence.AppendCallback(() =>
		{
			// The integer `Random.Range` excludes its upper bound, so one of the prefabs car1 to
			// car11 is loaded.
			GameObject car = Instantiate(Resources.Load("Prefabs/car/car" + Random.Range(1, 12)) as GameObject);
			car.transform.SetParent(CarContainerTransform, false);
			// Cars have an even chance of each lane. Lane one runs from `carPosition1` to
			// `carPosition2` facing 90°, and lane two from `carPosition3` to `carPosition4` facing
			// 270°. Each car takes 8–12 seconds and then destroys itself.
			if (Random.value < 0.5f)
			{
				car.transform.localPosition = carPosition1;
				car.transform.localRotation = Quaternion.Euler(0, 90, 0);
				
				Sequence sequenceCar = DOTween.Sequence();
				sequenceCar.Append(car.transform.DOLocalMove(carPosition2, 8 + Random.value * 4));
				sequenceCar.AppendCallback(() =>
				{
					Destroy(car);
				});
				sequenceCar.SetTarget(CarContainerTransform);
			}
			else
			{
				car.transform.localPosition = carPosition3;
				car.transform.localRotation = Quaternion.Euler(0, 270, 0);
				
				Sequence sequenceCar = DOTween.Sequence();
				sequenceCar.Append(car.transform.DOLocalMove(carPosition4, 8 + Random.value * 4));
				sequenceCar.AppendCallback(() =>
				{
					Destroy(car);
				});
				sequenceCar.SetTarget(CarContainerTransform);
			}
		});
		sequence.SetLoops(-1);
	}

	private void PlayDoublingExpEffect()
	{
		DoubleExpEffectGameObject.SetActive(true);
	}

	private void StopDoublingExpEffect()
	{
		DoubleExpEffectGameObject.SetActive(false);
	}

	private void PlayDoublingSpeedEffect()
	{
		doubleSpeedEffectController.enabled = true;
		doubleSpeedEffectController2.enabled = true;
	}

	private void StopDoublingSpeedEffect()
	{
		doubleSpeedEffectController.enabled = false;
		doubleSpeedEffectController2.enabled = false;
	}

	private void PlayDoublingGoldEffect()
	{
		Sequence sequence = DOTween.Sequence();
		sequence.AppendCallback(() =>
		{
			// Five coin effects spawn at the start of each loop, followed by a 0.5 s pause. Over 8
			// loops that makes 40 coins across about 4 seconds.
			for (int i = 0; i < 5; i++)
			{
				GameObject instantiateGo = Instantiate(Resources.Load("Prefabs/Effect/CoinOnUI") as GameObject);
				instantiateGo.transform.SetParent(ScreenEffectPanelTransform, false);
			}
		});
		sequence.AppendInterval(0.5f);
		sequence.SetLoops(8);
		// Targeting the effect panel lets `StopDoublingGoldEffect` cancel any spawning that has
		// not happened yet.
		sequence.SetTarget(ScreenEffectPanelTransform);
	}
	
	private void StopDoublingGoldEffect()
	{
		// Kills pending coin spawns first. Coins already on screen are told not to reborn, so they
		// are left to finish their current fall.
		ScreenEffectPanelTransform.DOKill();
		for (int i = 0; i < ScreenEffectPanelTransform.childCount; i++)
		{
			if (ScreenEffectPanelTransform.GetChild(i) && ScreenEffectPanelTransform.GetChild(i).GetComponent<CoinFallingOnUI>())
			{
				ScreenEffectPanelTransform.GetChild(i).GetComponent<CoinFallingOnUI>().NeedReBorn = false;
			}
		}
	}

	private void ClickLevelUpADButton()
	{
		SoundManager.Instance.PlaySFX_Click();
		FTUEMaskPanelController.HideMask();
		EndLevelUpShaking();
		CounterManager.SendEvent(CounterEventType.ADButtonClick_LevelUpMulti3, 0);
		
		// The first level-up ad click grants the tripled reward without showing an ad. The flag is
		// cleared and saved before granting, so this happens only once per save. The ad-end event
		// is still sent.
		if (saveData.FirstLevelUpADClick)
		{
			saveData.FirstLevelUpADClick = false;
			saveData.Save();
			GymSceneManager.Instance.CompleteLevelUpMulti3();
			CounterManager.SendEvent(CounterEventType.ADShowEnd_LevelUpMulti3, 0);
		}
		else
		{
			// Later clicks only request the ad here. No reward is granted in this method.
			TGSDKManager.ShowAD(LevelUpMulti3ADPlacementId);
		}
	}

	public void CompleteLevelUpMulti3()
	{
		EndLevelUpShaking();
		// The bonus comes from the row for the current level, read before `HandleTotalLevelUp`
		// raises the level.
		HandleTotalLevelUp(DBManager.TotalLevelTable[saveData.TotalLevel].Bonus * 3);
	}

	private void ClickLevelUpCollectButton()
	{
		EndLevelUpShaking();
		SoundManager.Instance.PlaySFX_Click();
		// Plain collect grants the table bonus once, compared with three times in
		// `CompleteLevelUpMulti3`.
		HandleTotalLevelUp(DBManager.TotalLevelTable[saveData.TotalLevel].Bonus);
	}

	public void ShowAddGoldEffectAtPosition(Vector3 pStartPosition, float pNumber)
	{
		ShowAddTreasureEffectAtPosition(pStartPosition, 1, pNumber);
	}
	
	public void ShowAddGemEffectAtPosition(Vector3 pStartPosition, float pNumber)
	{
		ShowAddTreasureEffectAtPosition(pStartPosition, 2, pNumber);
	}

	public void ShowAddExpEffectAtPosition(Vector3 pStartPosition, float pValue)
	{
		// 废弃
	}
	
	/// <summary>
	/// `pTreasureType` 1 means gold. Any other value is treated as gem for the icons, the colour
	/// and the credited currency.
	/// </summary>
	private void ShowAddTreasureEffectAtPosition(Vector3 pStartPosition, int pTreasureType, float pNumber)
	{
		// 创建20个金币icon
		Vector2 starView = MainCamera.ScreenToViewportPoint(pStartPosition);
		
		// A screen point becomes a 0–1 viewport point and is then scaled by the canvas size to
		// give an anchored position. For example, viewport (0.5, 0.25) on a 1080×1920 canvas gives
		// (540, 480).
		Vector2 realPosition = new Vector2(CanvasRectTransform.sizeDelta.x * starView.x, CanvasRectTransform.sizeDelta.y * starView.y);

		Vector2 destinationView = MainCamera.ScreenToViewportPoint(
			pTreasureType == 1 ? GoldText.transform.position : GemText.transform.position);
		Vector2 destinationPosition = new Vector2(CanvasRectTransform.sizeDelta.x * destinationView.x,
			CanvasRectTransform.sizeDelta.y * destinationView.y);

		Vector2 iconView = MainCamera.ScreenToViewportPoint(
			pTreasureType == 1 ? HUDGoldIconTransform.position : HUDGemIconTransform.position);
		Vector2 iconPosition = new Vector2(CanvasRectTransform.sizeDelta.x * iconView.x, CanvasRectTransform.sizeDelta.y * iconView.y);
		
		// Twenty icons first burst to a random point within 20% of the canvas width of the start.
		// They then fly to the HUD icon and destroy themselves. `SetUpdate(true)` keeps them
		// moving even when the time scale is zero.
		for (int i = 0; i < 20; i++)
		{
			GameObject productionObject = Instantiate(Resources.Load("Prefabs/Effect/" + (pTreasureType == 1 ? "CoinIcon" : "GemIcon")) as GameObject);
			productionObject.transform.SetParent(ScreenEffectFrontTransform, false);
			RectTransform productionRectTransform = productionObject.GetComponent<RectTransform>();
			productionRectTransform.anchoredPosition = realPosition;

			Sequence sequence = DOTween.Sequence();
			sequence.Append(productionRectTransform
				.DOAnchorPos(realPosition + Random.insideUnitCircle * CanvasRectTransform.sizeDelta.x * 0.2f, Random.Range(0.4f, 0.6f))
				.SetUpdate(true)
				.SetEase(Ease.OutSine));
			sequence.Append(productionRectTransform
				.DOAnchorPos(iconPosition, Random.Range(0.8f, 1.2f))
				.SetUpdate(true)
				.SetEase(Ease.InSine));
			sequence.SetUpdate(true);
			sequence.AppendCallback(() =>
			{
				Destroy(productionObject);
			});
			// Both the icon tweens and the number tween target the HUD gold icon, even for gems.
			// Killing that transform's tweens stops both kinds.
			sequence.SetTarget(HUDGoldIconTransform);
		}

		// 创建数字icon
		GameObject addGoldUIEffect = Instantiate<GameObject>(Resources.Load("Prefabs/Effect/AddTreasureUIEffect") as GameObject);
		// The floating number uses the same formatting as other displayed values. Gems are
		// recoloured blue, while gold keeps the prefab's colour.
		addGoldUIEffect.GetComponent<Text>().text = "+" + GetNumberStringByValue(pNumber); 
		
		if (pTreasureType == 2)
		{
			addGoldUIEffect.GetComponent<Text>().color = new Color32(17, 138, 243, 255);
		}
		
		addGoldUIEffect.transform.SetParent(ScreenEffectFrontTransform, false);
		addGoldUIEffect.GetComponent<RectTransform>().anchoredPosition = realPosition;

		float moveDuration = Random.Range(0.8f, 1.2f);
		
		Sequence sequenceDigit = DOTween.Sequence();
		sequenceDigit.Append(addGoldUIEffect.GetComponent<RectTransform>().DOScale(1.5f, 0.5f).SetUpdate(true).SetEase(Ease.OutSine));
		sequenceDigit.Append(addGoldUIEffect.GetComponent<RectTransform>().DOAnchorPos(destinationPosition, moveDuration).SetUpdate(true).SetEase(Ease.InSine));
		// The number grows to 1.5× over 0.5 s. From 0.5 s it moves to the HUD text while shrinking
		// back to 1, so both tweens end together after 0.5 + `moveDuration` seconds.
		sequenceDigit.Insert(0.5f, addGoldUIEffect.GetComponent<RectTransform>().DOScale(1, moveDuration).SetUpdate(true).SetEase(Ease.InSine));
		sequenceDigit.SetUpdate(true);
		// The currency is only credited when the number animation finishes. Gem amounts are
		// truncated by the int cast, so 2.9 gives 2.
		sequenceDigit.AppendCallback(() =>
		{
			Destroy(addGoldUIEffect);
			if (pTreasureType == 1)
			{
				AddGold(pNumber);
			}
			else
			{
				AddGem((int)pNumber);
			}
		});
		sequenceDigit.SetTarget(HUDGoldIconTransform);
	}

	public void UpgradeTotalLevel()
	{
		saveData.TotalLevel++;
		RefreshTotalLevelStatus();

		// Feature unlocks happen only in world 1, at the exact level reached. Level 3 shows the
		// shop, turntable and check-in buttons. Level 4 opens the pool and starts its countdown.
		// Level 6 shows the achievement and task entry points.
		if (CurrentWorldIndex == 1 && saveData.TotalLevel == 3) // 显示gemplus商店
		{
			GemPlusButton.gameObject.SetActive(true);
			ShopButton.gameObject.SetActive(true);
			TurnTableButtonGameObject.SetActive(true);
			CheckInButtonGameObject.SetActive(true);
		}
		
		if (CurrentWorldIndex == 1 && saveData.TotalLevel == 4) // 显示游泳池按钮
		{
			swimmingPoolIsOpen = true;
			SwimOpenTimeCountDownText.gameObject.SetActive(true);
			SwimLockGameObject.SetActive(false);
			swimTimeToNextOpen = ConstDefine.SwimOpenTimeGap;
		}
		
		if (CurrentWorldIndex == 1 && saveData.TotalLevel == 6) // 显示成就任务按钮
		{
			AchievementPanelButton.gameObject.SetActive(true);
			MainTaskPanelController.gameObject.SetActive(true);
		}
		
		// 开启ftue
		if (CurrentWorldIndex == 1 && saveData.TotalLevel == 3 && PlayerPrefs.GetInt(ConstDefine.FTUE_LV3, 0) == 0)
		{
			FTUEMaskPanelController.SetData(FTUEType.ShowShopButton, LocalizationManager.GetTranslation("FTUE_NewCustomer"), 0, null, () =>
			{
				FTUEMaskPanelController.HideMask();
				FTUEMaskPanelController.SetData(FTUEType.ShowCheckInTurnTable, LocalizationManager.GetTranslation("FTUE_CheckInTurnTable"), 0, null, null);
				PlayerPrefs.SetInt(ConstDefine.FTUE_LV3, 1);
			});
		}

		if (CurrentWorldIndex == 1 && saveData.TotalLevel == 4 && PlayerPrefs.GetInt(ConstDefine.FTUE_LV4, 0) == 0)
		{
			FTUEMaskPanelController.SetData(FTUEType.Close, LocalizationManager.GetTranslation("FTUE_SwimmingPool"), 0, null, null);
			PlayerPrefs.SetInt(ConstDefine.FTUE_LV4, 1);
		}
		
		if (CurrentWorldIndex == 1 && saveData.TotalLevel == 5 && PlayerPrefs.GetInt(ConstDefine.FTUE_LV5, 0) == 0)
		{
			FTUEMaskPanelController.SetData(FTUEType.Close, LocalizationManager.GetTranslation("FTUE_NewFacility"), 0, null, null);
			PlayerPrefs.SetInt(ConstDefine.FTUE_LV5, 1);
		}
		
		if (CurrentWorldIndex == 1 && saveData.TotalLevel == 6 && PlayerPrefs.GetInt(ConstDefine.FTUE_LV6, 0) == 0)
		{
			FTUEMaskPanelController.SetData(FTUEType.Next, LocalizationManager.GetTranslation("FTUE_NewGym"), 0, null, () =>
			{
				FTUEMaskPanelController.HideMask();
				FTUEMaskPanelController.SetData(FTUEType.Finger, LocalizationManager.GetTranslation("FTUE_NewGym2"), 0, OpenWorldSelectionPanelButton.GetComponent<RectTransform>(), null);
			});
			
			// 弹出好评面板
			Sequence sequenceRate = DOTween.Sequence();
			sequenceRate.AppendInterval(2);
			sequenceRate.AppendCallback(() =>
			{
				RatingPanelGameObject.SetActive(true);
			});
		}
		
		if (CurrentWorldIndex == 1 && saveData.TotalLevel == 20 && PlayerPrefs.GetInt(ConstDefine.FTUE_LV20, 0) == 0)
		{
			FTUEMaskPanelController.SetData(FTUEType.Finger, LocalizationManager.GetTranslation("FTUE_MapleLeaf"), -0.1f, OpenWorldSelectionPanelButton.GetComponent<RectTransform>(), null);
		}
		
		// 开启其他世界
		for (int i = 1; i < ConstDefine.WorldCount; i++)
		{
			// In world i, reaching `WorldUnlockLevelOfPrevious[i - 1]` marks world selection with
			// a red point. The loop stops at the first match.
			if (CurrentWorldIndex == i && saveData.TotalLevel == ConstDefine.WorldUnlockLevelOfPrevious[i - 1])
			{
				WorldSelectionRedPointGameObject.SetActive(true);
				break;
			}
		}
		
		// 刷新红点
		saveData.Save();
		RefreshBathRoomStatus();
		RefreshEnergyDrinkStatus();
		RefreshAirConditionStatus();
		UpdateMainTaskAndAchievementStatus();
		
		CounterManager.SendEvent(CounterEventType.CustomerHeader, 0);
	}

	private void HandleTotalLevelUp(float pBonus)
	{
		LevelUpPanelGameObject.SetActive(false);
		// The ticket cost comes from the row for the level being left, so it is deducted before
		// `UpgradeTotalLevel` increments the level.
		saveData.CurrentTicketCount -= DBManager.TotalLevelTable[saveData.TotalLevel].upgrade_ticket;
		// This starts the gold fly-in. The bonus gold is added when that animation ends, not at
		// this point.
		ShowAddGoldEffectAtPosition(LevelUpGoldText.transform.position, pBonus);
		UpgradeTotalLevel();
		
		// Sent after the upgrade, so the event carries the new level.
		CounterManager.SendEvent(CounterEventType.TotalLevelUpgrade, saveData.TotalLevel);
	}

	private void RefreshButtonStatus()
	{
		// Every button needs two things: enough of the currency for the current level's
		// `Upgrade`/ticket cost, and a level below its maximum. The tables are indexed by the
		// current level before the maximum is checked.
		if (saveData.CurrentTicketCount >= DBManager.TotalLevelTable[saveData.TotalLevel].upgrade_ticket && saveData.TotalLevel < totalLevelMaxLevel)
		{
			LevelUpButton.interactable = true;
		}
		else
		{
			LevelUpButton.interactable = false;
		}

		// Ticket, speed and equipment show affordability with a flow-light effect and do not
		// affect the shop red point.
		if (saveData.Gold >= DBManager.TicketTable[saveData.TicketLevel].Upgrade && saveData.TicketLevel < ticketMaxLevel)
		{
			TicketButton.interactable = true;
			TicketFlowLightGameObject.SetActive(true);
		}
		else
		{
			TicketButton.interactable = false;
			TicketFlowLightGameObject.SetActive(false);
		}

		if (saveData.Gold >= DBManager.SpeedTable[saveData.SpeedLevel].Upgrade && saveData.SpeedLevel < speedMaxLevel)
		{
			SpeedButton.interactable = true;
			SpeedFlowLightGameObject.SetActive(true);
		}
		else
		{
			SpeedButton.interactable = false;
			SpeedFlowLightGameObject.SetActive(false);
		}

		if (saveData.Gold >= DBManager.EquipmentTable[saveData.EquipmentLevel].Upgrade && saveData.EquipmentLevel < equipmentMaxLevel)
		{
			EquipmentButton.interactable = true;
			EquipmentFlowLightGameObject.SetActive(true);
		}
		else
		{
			EquipmentButton.interactable = false;
			EquipmentFlowLightGameObject.SetActive(false);
		}
		
		// Collects whether any club upgrade (arrival frequency, wait line, energy drink, air
		// conditioning, bathroom) can be bought now. Energy drink, air conditioning and bathroom
		// also need the total level to reach their unlock level.
		bool haveUpgrade = false;
		if (saveData.Gold >= DBManager.NewComeFrequencyTable[saveData.NewComeFrequencyLevel].Upgrade && saveData.NewComeFrequencyLevel < newComeFrequencyMaxLevel)
		{
		    haveUpgrade = true;	
		    NewComeFrequencyButton.interactable = true;
		}
		else
		{
			NewComeFrequencyButton.interactable = false;
		}
		
		if (saveData.Gold >= DBManager.WaitLineCapacityTable[saveData.WaitLineCapacityLevel].Upgrade && saveData.WaitLineCapacityLevel < waitLineCapacityMaxLevel)
		{
			haveUpgrade = true;
			WaitLineCapacityButton.interactable = true;
		}
		else
		{
			WaitLineCapacityButton.interactable = false;
		}
		
		if (saveData.Gold >= DBManager.EnergyDrinkTable[saveData.EnergyDrinkLevel].Upgrade && saveData.EnergyDrinkLevel < energyDrinkMaxLevel && saveData.TotalLevel >= energyDrinkUnlockLevel)
		{
			haveUpgrade = true;
			EnergyDrinkButton.interactable = true;
		}
		else
		{
			EnergyDrinkButton.interactable = false;
		}
		
		if (saveData.Gold >= DBManager.AirConditionTable[saveData.AirConditionLevel].Upgrade && saveData.AirConditionLevel < airConditionMaxLevel && saveData.TotalLevel >= airConditionUnlockLevel)
		{
			haveUpgrade = true;
			AirConditionButton.interactable = true;
		}
		else
		{
			AirConditionButton.interactable = false;
		}
		
		if (saveData.Gold >= DBManager.BathRoomTable[saveData.BathRoomLevel].Upgrade && saveData.BathRoomLevel < bathRoomMaxLevel && saveData.TotalLevel >= bathRoomUnlockLevel)
		{
			haveUpgrade = true;
			BathRoomButton.interactable = true;
		}
		else
		{
			BathRoomButton.interactable = false;
		}
		
		// The same flag drives the club tab and shop button red points, so both appear or hide
		// together.
		ClubRedPointGameObject.SetActive(haveUpgrade);
		ShopButtonRedPointGameObject.SetActive(haveUpgrade);
	}
}
