/*
 * Runs the gym's world lifecycle and the swimming-pool race that interrupts it, and refreshes the
 * upgrade panel text. InitialSwimmingPool spawns four racers and six spectators into
 * swimCustomerList and swimWatchCustomerList. StartBackToGym fades a black mask in, then BackToGym
 * destroys those objects, rebuilds the current world and fades the mask out again. ChangeWorld
 * follows the same rebuild path through ClearOldWorld and CreateNewWorld, and SwitchToNewPart
 * reloads only the room. Update uses the shared isGymRunning flag to choose between the gym loop
 * and the race loop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Newtonsoft.Json;
using I2.Loc;
using BayatGames.SaveGameFree;

public partial class GymSceneManager : MonoBehaviour
{
	/// <summary>
	/// Builds a race from scratch: it empties the tracking lists and reward, picks the player's
	/// lane, spawns one swimmer per lane and six spectators, then starts a three-second countdown.
	/// The lists are only cleared here, not destroyed; BackToGym destroys the objects.
	/// </summary>
	private void InitialSwimmingPool()
	{
		// The root is switched on before anything is parented to it.
		SwimmingPoolRootGameObject.SetActive(true);

		SwimmingPoolWinnerPlane.SetActive(false);
		SwimNeedHideGameObject.SetActive(false);
		SwimPlayerSwimLineIndicatorGameObject.SetActive(false);

		// Clearing only drops references, so this assumes BackToGym already destroyed the previous
		// race's objects.
		swimCustomerList.Clear();
		swimWatchCustomerList.Clear();
		swimReward = 0;

		//random select player lane
		swimPlayerIndex = Random.Range(0, 4);

		// One index for each of the three non-player lanes; tempCustomerIndex walks through them,
		// so all three are used and none twice.
		int[] customerIndexList = GetUnduplicateCustomerIndexList(3);

		int tempCustomerIndex = 0;

		for (int i = 0; i < 4; i++)
		{
			GameObject swimCustomer = null;
			int customerIndex = 0;

			// The player's lane uses a dedicated prefab, and its customerIndex stays 0.
			if (i == swimPlayerIndex)
			{
				swimCustomer = Instantiate(Resources.Load("Prefabs/Customer/SwimCustomerManager")) as GameObject;
			}
			else
			{
				customerIndex = customerIndexList[tempCustomerIndex];
				tempCustomerIndex++;
				swimCustomer = Instantiate(Resources.Load("Prefabs/Customer/SwimCustomer" + customerIndex.ToString())) as GameObject;
			}

			swimCustomer.transform.SetParent(SwimmingPoolRootGameObject.transform, false);

			// Lanes are evenly spaced along x. For example, lane 2 sits at -7.8195 + 2 *
			// SwimmingPoolPathWidth, and every racer starts at SwimmingPoolStartZ.
			swimCustomer.transform.localPosition = new Vector3(-7.8195f + i * ConstDefine.SwimmingPoolPathWidth, 3.89f, ConstDefine.SwimmingPoolStartZ);

			// This assumes each swimmer prefab carries a CustomerSwimController.
			CustomerSwimController swimController = swimCustomer.GetComponent<CustomerSwimController>();

			if (swimPlayerIndex == i)
			{
				swimController.isPlayer = true;
				// The player's controller is kept so Update can send clicks to it directly.
				swimPlayerController = swimController;
			}
			else
			{
				swimController.isPlayer = false;
				swimController.customerIndex = customerIndex;
			}
			// swimIndex records the lane, 0 to 3, for both player and AI swimmers.
			swimController.swimIndex = i;
			swimCustomerList.Add(swimController);
		}

		//initialize the watch customer's position and rotation

		//initialize watch customer
		for (int i = 0; i < 6; i++)
		{
			// Spectators draw their looks from GetNewCustomerIndex rather than from the racers'
			// unduplicated list.
			int currentCustomerIndex = GetNewCustomerIndex();

			GameObject swimCustomer = Instantiate(Resources.Load("Prefabs/Customer/SwimCustomer" + currentCustomerIndex.ToString())) as GameObject;

			swimCustomer.transform.SetParent(SwimmingPoolRootGameObject.transform, false);

			//Play random animation
			CustomerSwimController swimController = swimCustomer.GetComponent<CustomerSwimController>();

			// The int overload of Random.Range excludes the upper bound, so the celebration number
			// is 1, 2 or 3.
			swimController.StartCelebration(Random.Range(1, 4));

			// The spots are fixed: cases 0 to 3 stand on one side facing 270 degrees, and cases 4
			// and 5 stand on the other side facing 90 degrees.
			switch (i)
			{
				case 0:
					swimCustomer.transform.localPosition = new Vector3(12.97f, 3.9f, 7.977f);
					swimCustomer.transform.localRotation = Quaternion.Euler(0, 270, 0);
					break;
				case 1:
					swimCustomer.transform.localPosition = new Vector3(12.823f, 3.9f, -3.696f);
					swimCustomer.transform.localRotation = Quaternion.Euler(0, 270, 0);
					break;
				case 2:
					swimCustomer.transform.localPosition = new Vector3(12.68f, 3.9f, 17.41f);
					swimCustomer.transform.localRotation = Quaternion.Euler(0, 270, 0);
					break;
				case 3:
					swimCustomer.transform.localPosition = new Vector3(13.61f, 3.9f, 16.42f);
					swimCustomer.transform.localRotation = Quaternion.Euler(0, 270, 0);
					break;
				case 4:
					swimCustomer.transform.localPosition = new Vector3(-14.19f, 3.9f, 20.58f);
					swimCustomer.transform.localRotation = Quaternion.Euler(0, 90, 0);
					break;
				case 5:
					swimCustomer.transform.localPosition = new Vector3(-13.24f, 3.9f, 22.249f);
					swimCustomer.transform.localRotation = Quaternion.Euler(0, 90, 0);
					break;
			}

			// Spectators are stored as GameObjects so BackToGym can destroy them directly.
			swimWatchCustomerList.Add(swimCustomer);
		}

		swimmingPoolStatus = GymSceneManager.SwimmingPoolStatus.CountingDown;

		// The float timer starts at 4 seconds while the display starts at "3". The label pops from
		// 0.1 to 1.2 scale over one second.
		swimCountDown = 4f;
		swimCountDownInteger = 3;
		SwimCenterMessageText.text = "3";
		SwimCenterMessageText.transform.localScale = Vector3.one * 0.1f;
		SwimCenterMessageText.transform.DOScale(1.2f, 1f).SetEase(Ease.OutBack);
		SwimClickAccFullScreenButton.gameObject.SetActive(false);
		SwimBottomMessageGameObject.gameObject.SetActive(false);

		// Only x moves to the player's lane, read from SwimmingPoolX by lane index; y and z keep
		// their scene values.
		SwimPlayerSwimLineIndicatorGameObject.transform.localPosition =
		new Vector3(ConstDefine.SwimmingPoolX[swimPlayerIndex],
		SwimPlayerSwimLineIndicatorGameObject.transform.localPosition.y,
		SwimPlayerSwimLineIndicatorGameObject.transform.localPosition.z);

		//flush  SwimPlayerSwimLineIndicatorGameObject
		Sequence sequence = DOTween.Sequence();
		sequence.AppendCallback(() => { SwimPlayerSwimLineIndicatorGameObject.SetActive(true); });
		sequence.AppendInterval(0.8f);
		sequence.AppendCallback(() => { SwimPlayerSwimLineIndicatorGameObject.SetActive(false); });
		sequence.AppendInterval(0.2f);
		// Each loop shows the indicator for 0.8 s and hides it for 0.2 s. Three loops give three
		// blinks over about 3 s, ending hidden.
		sequence.SetLoops(3);

		//send counter
		CounterManager.SendEvent(CounterEventType.SwimStart);
	}

	/// <summary>
	/// Runs while the mask from StartBackToGym is fully black. It restores the gym camera and UI
	/// and sets isGymRunning so Update returns to gym logic. It then destroys the race objects,
	/// rebuilds the current world and fades the mask out.
	/// </summary>
	private void BackToGym()
	{
		SwimCelebrationEffectGameObject.SetActive(false);
		SwimCameraGameObject.SetActive(false);
		MainCamera.gameObject.SetActive(true);

		GymUIGroupGameObject.SetActive(true);

		isGymRunning = true;

		SwimUIGroupGameObject.SetActive(false);
		SwimmingPoolRootGameObject.SetActive(false);
		// Kills tweens targeting the countdown object and resets its scale, so a shrink
		// interrupted mid-way does not carry over.
		DOTween.Kill(SwimCountDownGameObject);
		SwimCountDownGameObject.transform.localScale = Vector3.one;

		if (swimHouseMaterial)
		{
			swimHouseMaterial.color = Color.white;
		}

		// Unity's overloaded bool check skips racers that were already destroyed.
		foreach (CustomerSwimController customer in swimCustomerList)
		{
			if (customer && customer.gameObject)
			{
				Destroy(customer.gameObject);
			}
		}
		swimCustomerList.Clear();

		// Spectators are destroyed without a check, unlike the racers above.
		foreach (GameObject customerCopy in swimWatchCustomerList)
		{
			Destroy(customerCopy);
		}
		swimWatchCustomerList.Clear();

		// Kills every running tween except those targeting HUDGoldIconTransform, so the HUD gold
		// animation survives the rebuild.
		DOTween.KillAll(false, HUDGoldIconTransform);
		// The world is rebuilt with the same index. CreateNewWorld may refill customers and show
		// the offline reward panel if this world has a saved offline tick.
		CreateNewWorld(CurrentWorldIndex);

		// The fade-out waits 0.35 s, then starts shrinking the icon (0.2 s, running alongside the
		// next step) while the mask fades to clear in 0.2 s. Both are then hidden.
		Sequence sequence = DOTween.Sequence();
		sequence.AppendInterval(0.35f);
		sequence.AppendCallback(() =>
		{
			// lit exit
			ChangeWorldIconImage.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetUpdate(true);
		});
		sequence.Append(ChangeWorldMaskImage.DOColor(new Color(0, 0, 0, 0), 0.2f).SetEase(Ease.Linear)).SetUpdate(true);
		sequence.AppendCallback(() =>
		{
			ChangeWorldMaskImage.gameObject.SetActive(false);
			ChangeWorldIconImage.gameObject.SetActive(false);
		});
		// The reward and stats are applied only once the mask has gone. The match count rises on
		// every return; the win count rises only when swimPlayerRank is 1.
		sequence.AppendCallback(() =>
		{
			ShowAddGemEffectAtPosition(LevelUpGoldText.transform.position, swimReward);
			//tick swim match count +1, win count +1

			PlayerPrefs.SetInt("SwimMatchCount", PlayerPrefs.GetInt("SwimMatchCount", 0) + 1);
			if (swimPlayerRank == 1)
			{
				PlayerPrefs.SetInt("SwimWinCount", PlayerPrefs.GetInt("SwimWinCount", 0) + 1);
			}
			UpdateMainTaskAndAchievementStatus();
		});
		// Unscaled time lets the return sequence finish even if Time.timeScale is 0.
		sequence.SetUpdate(true);
	}

	/// <summary>
	/// Entry point for leaving the race. The mask starts transparent and the icon at scale zero,
	/// then the icon pops in and the mask turns opaque black, both over 0.5 s. BackToGym runs only
	/// after the screen is fully covered.
	/// </summary>
	public void StartBackToGym()
	{
		ChangeWorldMaskImage.gameObject.SetActive(true);
		ChangeWorldIconImage.gameObject.SetActive(true);
		ChangeWorldMaskImage.color = new Color(0, 0, 0, 0);
		ChangeWorldIconImage.transform.localScale = Vector3.zero;

		ChangeWorldIconImage.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
		Sequence sequence = DOTween.Sequence();
		sequence.Append(ChangeWorldMaskImage.DOColor(new Color(0, 0, 0, 1), 0.5f).SetEase(Ease.Linear).SetUpdate(true));
		sequence.AppendCallback(() => { BackToGym(); });
		sequence.SetUpdate(true);
	}

	/// <summary>
	/// Tears down everything tied to the current world: double-speed effects, the floating ad
	/// button, level-up shaking, all three customer lists and the scene object. Customers are
	/// destroyed through RootTransform, not their own GameObject.
	/// </summary>
	private void ClearOldWorld()
	{
		//clear gym room scene....

		//clear all the customer, destroy all game object, then restore to default prefab
		StopAlllDoubleEffects();
		// Null-checked because an effect object may already have been destroyed while its key
		// remains.
		foreach (KeyValuePair<int, GameObject> pair in doubleSpeedEffectDic)
		{
			if (pair.Value)
			{
				Destroy(pair.Value);
			}
		}
		doubleSpeedEffectDic.Clear();

		IsFloatShowing = false;

		ADFloatingButton.gameObject.SetActive(false);

		//end level up shaking
		EndLevelUpShaking();

		foreach (CustomerController queueCustomer in queueCustomerList)
		{
			// Tweens are killed before Destroy so no tween keeps driving a destroyed transform.
			queueCustomer.transform.DOKill(false);
			Destroy(queueCustomer.RootTransform.gameObject);
		}
		queueCustomerList.Clear();

		foreach (CustomerController outCustomer in outGymCustomerList)
		{
			outCustomer.transform.DOKill(false);
			Destroy(outCustomer.RootTransform.gameObject);
		}

		outGymCustomerList.Clear();

		foreach (CustomerController customer in gymCustomerList)
		{
			customer.transform.DOKill(false);
			Destroy(customer.RootTransform.gameObject);
		}
		gymCustomerList.Clear();

		// A final KillAll, again sparing HUDGoldIconTransform, stops any tweens still attached to
		// the torn-down world.
		Destroy(currentSceneGameObject);

		DOTween.KillAll(false, HUDGoldIconTransform);
	}

	/// <summary>
	/// Saves the current time under the key of the world being left, keyed by CurrentWorldIndex
	/// before the clear and create run. This is the key CreateNewWorld later checks for that world.
	/// It then stores and saves the new index before rebuilding. The fade-out matches BackToGym but
	/// grants no reward.
	/// </summary>
	private void ChangeWorld(int pNewWorldIndex)
	{
		PlayerPrefs.SetString("OffLineTimeTick" + CurrentWorldIndex.ToString(), System.DateTime.Now.Ticks.ToString());
		PlayerPrefs.SetInt("CurrentWorldIndex", pNewWorldIndex);
		PlayerPrefs.Save();

		ClearOldWorld();
		CreateNewWorld(pNewWorldIndex);

		Sequence sequence = DOTween.Sequence();
		sequence.AppendInterval(0.35f);
		sequence.AppendCallback(() =>
		{
			// lit exit
			ChangeWorldIconImage.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetUpdate(true);
		});
		sequence.Append(ChangeWorldMaskImage.DOColor(new Color(0, 0, 0, 0), 0.2f).SetEase(Ease.Linear).SetUpdate(true));
		sequence.AppendCallback(() =>
		{
			ChangeWorldMaskImage.gameObject.SetActive(false);
			ChangeWorldIconImage.gameObject.SetActive(false);
		});
		sequence.SetUpdate(true);
	}

	/// <summary>
	/// Loads the world data, then its scene. Only worlds with a saved offline tick are pre-filled
	/// with customers and checked for an offline reward, so a first visit starts empty. The UI
	/// refresh comes last so it reads the newly loaded saveData.
	/// </summary>
	private void CreateNewWorld(int pNewWorldIndex)
	{
		//initialize my data
		LoadWorld();

		//load the new world by index
		LoadScene();

		//clear, then run all the customers and facility...
		//run offline

		if (PlayerPrefs.HasKey("OffLineTimeTick" + pNewWorldIndex.ToString()))
		{
			SetCheatInitialCustomers();

			if (CheckNeedShowOffLineRewardByWorld(pNewWorldIndex))
			{
				ShowOfflineRewardPanel();
			}
		}

		RefreshUI();

		RefreshButtonStatus();
	}

	/// <summary>
	/// Fills the waiting queue up to queueCustomerCapacity. It then puts gymCustomerCapacity
	/// customers straight into training on free equipment, skipping their walk.
	/// </summary>
	private void SetCheatInitialCustomers()
	{
		//set default two customers in wait queue
		for (int i = 0; i < queueCustomerCapacity; i++)
		{
			AddNewComeCustomer(true);
		}

		//set gymCustomerCapacity customers in the room

		for (int i = 0; i < gymCustomerCapacity; i++)
		{
			CustomerController customer = GenerateNewCustomer();
			int equipmentIdx = FindEmptyEquipmentIndex();

			// The world index is 1-based, hence the - 1. The part's layout maps the equipment slot
			// to a position in that world's occurrence queue, which gives the type. For example,
			// world 1, slot 3 becomes EquipmentOccurQueue[0][EquipmentLayout[part][3]].
			EquipmentType equipmentType = (EquipmentType)ConstDefine.EquipmentOccurQueue[CurrentWorldIndex - 1][ConstDefine.EquipmentLayout[CurrentPartIndex][equipmentIdx]];

			customer.RunToEquipment(equipmentIdx, equipmentType);

			// These calls run in order: path set, instant arrival, path finished, then training
			// started at once.
			customer.RunToTerminalInstant();                     //the customer arrived near the equipment

			customer.FinishPath();                               //start doing something

			customer.StartTrainInstant();

			//need to remove the empty equipment here...

			emptyEquipmentList.Remove(equipmentIdx);

			gymCustomerList.Add(customer);
		}

		// The door plate is refreshed after both loops, so it sees the final counts.
		UpdateDoorPlateText();
	}

	/// <summary>
	/// Reloads only the room for another part. Queue and outgoing customers are left alone; room
	/// customers finish training and are destroyed before the scene is swapped.
	/// </summary>
	private void SwitchToNewPart(int pNewPartIndex)
	{
		DOTween.KillAll(false, HUDGoldIconTransform);
		CurrentPartIndex = pNewPartIndex;
		//destroy current scene...
		foreach (CustomerController customer in gymCustomerList)
		{
			//kill the equipment sequence
			FinishTrain(customer);
			// FinishTrain runs before DOKill and Destroy so each customer's equipment sequence is
			// ended first.
			customer.transform.DOKill(false);

			Destroy(customer.RootTransform.gameObject);
		}
		//initial all the customer in the gym room
		gymCustomerList.Clear();

		Destroy(currentSceneGameObject);
		LoadScene();
	}

	private void RefreshUI()
	{
		// Gold and gem use the same shortened number format as all upgrade costs.
		GoldText.text = GetNumberStringByValue(saveData.Gold);
		GemText.text = GetNumberStringByValue(saveData.Gem);

		RefreshTotalLevelStatus();
		RefreshTicketStatus();
		RefreshSpeedStatus();
		RefreshEquipmentStatus();
		RefreshNewComeFrequencyStatus();
		RefreshWaitLineCapacityStatus();
		RefreshEnergyDrinkStatus();
		RefreshAirConditionStatus();
		RefreshBathRoomStatus();
	}

	public void RefreshEquipmentStatus()
	{
		// Each of these three refreshers shows "Lv" plus the level. The cost is the Upgrade value
		// from the table row at the current level, or MaxLevel once the cap is reached.
		EquipmentLevelText.text = I2.Loc.LocalizationManager.GetTranslation("Lv") + saveData.EquipmentLevel.ToString();
		EquipmentGoldCostText.text = saveData.EquipmentLevel < equipmentMaxLevel ? GetNumberStringByValue(DBManager.EquipmentTable[saveData.EquipmentLevel].Upgrade) : I2.Loc.LocalizationManager.GetTranslation("MaxLevel");
	}

	public void RefreshSpeedStatus()
	{
		SpeedLevelText.text = I2.Loc.LocalizationManager.GetTranslation("Lv") + saveData.SpeedLevel.ToString();
		SpeedGoldCostText.text = saveData.SpeedLevel < speedMaxLevel ? GetNumberStringByValue(DBManager.SpeedTable[saveData.SpeedLevel].Upgrade) : I2.Loc.LocalizationManager.GetTranslation("MaxLevel");
	}

	public void RefreshTicketStatus()
	{
		TicketLevelText.text = I2.Loc.LocalizationManager.GetTranslation("Lv") + saveData.TicketLevel.ToString();
		TicketGoldCostText.text = saveData.TicketLevel < ticketMaxLevel ? GetNumberStringByValue(DBManager.TicketTable[saveData.TicketLevel].Upgrade) : I2.Loc.LocalizationManager.GetTranslation("MaxLevel");
	}

	public void RefreshTotalLevelStatus()
	{
		// The bar fill is tickets collected over tickets needed, so 30 of 60 gives 0.5.
		LevelUpProcessBar.fillAmount = saveData.CurrentTicketCount / DBManager.TotalLevelTable[saveData.TotalLevel].upgrade_ticket;
		// A full bar shows LevelUp below the cap and MaxLevel at the cap; otherwise the text shows
		// "Lv" plus the level.
		LevelUpText.text = LevelUpProcessBar.fillAmount >= 1 ? saveData.TotalLevel < totalLevelMaxLevel ? I2.Loc.LocalizationManager.GetTranslation("LevelUp") : I2.Loc.LocalizationManager.GetTranslation("MaxLevel") : I2.Loc.LocalizationManager.GetTranslation("Lv") + saveData.TotalLevel.ToString();

		// The shaking flag keeps the tutorial prompt and shaking from re-triggering on every
		// refresh. The finger tutorial shows only in world 1 at total level 1, with no popups
		// open, if it has not been seen.
		if (saveData.CurrentTicketCount >= DBManager.TotalLevelTable[saveData.TotalLevel].upgrade_ticket && !levelUpButtonIsShaking)
		{
			//check ftue, show level up
			if (PlayerPrefs.GetInt(ConstDefine.FTUE_LevelUp, 0) == 0 && popUpPanelCount == 0 && CurrentWorldIndex == 1 && saveData.TotalLevel == 1)
			{
				//ftue show...
				FTUEMaskPanelController.SetData(FTUEType.Finger, I2.Loc.LocalizationManager.GetTranslation("FTUE_LevelUp"), 0, LevelUpButton.GetComponent<RectTransform>());
			}

			StartLevelUpShaking();
		}
	}

	/// <summary>
	/// Does nothing if already shaking. Otherwise it pulses the bar's parent between 0.95 and 1.05
	/// scale every 0.3 s, forever, on unscaled time. All tweens target LevelUpProcessBar so
	/// EndLevelUpShaking can stop them with one Kill.
	/// </summary>
	private void StartLevelUpShaking()
	{
		if (levelUpButtonIsShaking)
		{
			return;
		}

		DOTween.Kill(LevelUpProcessBar);
		LevelUpProcessBar.transform.parent.localScale = Vector3.one * 0.95f;
		Sequence sequence = DOTween.Sequence();
		sequence.Append(LevelUpProcessBar.transform.parent.DOScale(1.05f, 0.3f).SetTarget(LevelUpProcessBar).SetUpdate(true));
		sequence.Append(LevelUpProcessBar.transform.parent.DOScale(0.95f, 0.3f).SetTarget(LevelUpProcessBar).SetUpdate(true));
		sequence.SetLoops(-1).SetUpdate(true).SetTarget(LevelUpProcessBar);

		levelUpButtonIsShaking = true;
	}

	/// <summary>
	/// Stops the pulse, restores scale 1 and clears the flag so StartLevelUpShaking can run again.
	/// </summary>
	private void EndLevelUpShaking()
	{
		DOTween.Kill(LevelUpProcessBar);
		LevelUpProcessBar.transform.parent.localScale = Vector3.one;
		levelUpButtonIsShaking = false;
	}

	private void RefreshWaitLineCapacityStatus()
	{
		// The waiting line shows the current queue count from the table, not the level number.
		WaitLineCapacityLevelText.text = I2.Loc.LocalizationManager.GetTranslation("CurrentWaiting") + DBManager.WaitLineCapacityTable[saveData.WaitLineCapacityLevel].count.ToString();
		WaitLineCapacityGoldCostText.text = saveData.WaitLineCapacityLevel < waitLineCapacityMaxLevel ? GetNumberStringByValue(DBManager.WaitLineCapacityTable[saveData.WaitLineCapacityLevel].Upgrade) : I2.Loc.LocalizationManager.GetTranslation("Max");
	}

	private void RefreshNewComeFrequencyStatus()
	{
		// The frequency text comes from WaitLineDisplayText indexed by level, followed by a
		// percent sign.
		NewComeFrequencyLevelText.text = I2.Loc.LocalizationManager.GetTranslation("NewComeIncreased") + ConstDefine.WaitLineDisplayText[saveData.NewComeFrequencyLevel].ToString() + "%";
		NewComeFrequencyGoldCostText.text = saveData.NewComeFrequencyLevel < newComeFrequencyMaxLevel ? GetNumberStringByValue(DBManager.NewComeFrequencyTable[saveData.NewComeFrequencyLevel].Upgrade) : I2.Loc.LocalizationManager.GetTranslation("Max");
	}

	private void RefreshBathRoomStatus()
	{
		// The rate is shown as a rounded percent, so 0.15 shows 15%. Below bathRoomUnlockLevel the
		// cost field shows the required level instead of a price; the air-condition and
		// energy-drink refreshers follow the same pattern.
		BathRoomLevelText.text = I2.Loc.LocalizationManager.GetTranslation("ExtraPriceRate") + Mathf.RoundToInt(DBManager.BathRoomTable[saveData.BathRoomLevel].extra_fee_rate * 100).ToString() + "%";
		if (saveData.TotalLevel >= bathRoomUnlockLevel)
		{
			BathRoomGoldCostText.text = saveData.BathRoomLevel < bathRoomMaxLevel ? GetNumberStringByValue(DBManager.BathRoomTable[saveData.BathRoomLevel].Upgrade) : I2.Loc.LocalizationManager.GetTranslation("Max");
		}
		else
		{
			BathRoomGoldCostText.text = I2.Loc.LocalizationManager.GetTranslation("Lv") + bathRoomUnlockLevel.ToString();
		}
	}

	private void RefreshEnergyDrinkStatus()
	{
		EnergyDrinkLevelText.text = I2.Loc.LocalizationManager.GetTranslation("ExtraPrice") + DBManager.EnergyDrinkTable[saveData.EnergyDrinkLevel].ExtraFee.ToString();
		if (saveData.TotalLevel >= energyDrinkUnlockLevel)
		{
			EnergyDrinkGoldCostText.text = saveData.EnergyDrinkLevel < energyDrinkMaxLevel ? GetNumberStringByValue(DBManager.EnergyDrinkTable[saveData.EnergyDrinkLevel].Upgrade) : I2.Loc.LocalizationManager.GetTranslation("Max");
		}
		else
		{
			EnergyDrinkGoldCostText.text = I2.Loc.LocalizationManager.GetTranslation("Lv") + energyDrinkUnlockLevel.ToString();
		}
	}

	private void RefreshAirConditionStatus()
	{
		AirConditionLevelText.text = I2.Loc.LocalizationManager.GetTranslation("ExtraSpeedRate") + Mathf.RoundToInt(DBManager.AirConditionTable[saveData.AirConditionLevel].extra_speed_rate * 100).ToString() + "%";
		if (saveData.TotalLevel >= airConditionUnlockLevel)
		{
			AirConditionGoldCostText.text = saveData.AirConditionLevel < airConditionMaxLevel ? GetNumberStringByValue(DBManager.AirConditionTable[saveData.AirConditionLevel].Upgrade) : I2.Loc.LocalizationManager.GetTranslation("Max");
		}
		else
		{
			AirConditionGoldCostText.text = I2.Loc.LocalizationManager.GetTranslation("Lv") + airConditionUnlockLevel.ToString();
		}
	}

	/// <summary>
	/// Rounds up, then abbreviates by digit count in groups of three. It keeps the leading digits
	/// and one truncated decimal digit. For example, 12345 gives 12.3K, 999.2 rounds to 1000 and
	/// gives 1.0K, and more than 69 digits gives N/A.
	/// </summary>
	public string GetNumberStringByValue(float pValue)
	{
		// The "#" format prints nothing for zero, which the empty-length check turns into "0".
		string str = Mathf.Ceil(pValue).ToString("#");
		int len = str.Length;
		if (len == 0)
		{
			return "0";
		}
		if (len <= 3)
		{
			return str;
		}
		else if (len <= 6)
		{
			return str.Substring(0, len - 3) + "." + str[len - 3] + "K";
		}
		else if (len <= 9)
		{
			return str.Substring(0, len - 6) + "." + str[len - 6] + "M";
		}
		else if (len <= 12)
		{
			return str.Substring(0, len - 9) + "." + str[len - 9] + "B";
		}
		else if (len <= 15)
		{
			return str.Substring(0, len - 12) + "." + str[len - 12] + "t";
		}
		else if (len <= 18)
		{
			return str.Substring(0, len - 15) + "." + str[len - 15] + "q";
		}
		else if (len <= 21)
		{
			return str.Substring(0, len - 18) + "." + str[len - 18] + "Q";
		}
		else if (len <= 24)
		{
			return str.Substring(0, len - 21) + "." + str[len - 21] + "s";
		}
		else if (len <= 27)
		{
			return str.Substring(0, len - 24) + "." + str[len - 24] + "S";
		}
		else if (len <= 30)
		{
			return str.Substring(0, len - 27) + "." + str[len - 27] + "o";
		}
		else if (len <= 33)
		{
			return str.Substring(0, len - 30) + "." + str[len - 30] + "n";
		}
		else if (len <= 36)
		{
			return str.Substring(0, len - 33) + "." + str[len - 33] + "d";
		}
		else if (len <= 39)
		{
			return str.Substring(0, len - 36) + "." + str[len - 36] + "U";
		}
		else if (len <= 42)
		{
			return str.Substring(0, len - 39) + "." + str[len - 39] + "D";
		}
		else if (len <= 45)
		{
			return str.Substring(0, len - 42) + "." + str[len - 42] + "T";
		}
		else if (len <= 48)
		{
			return str.Substring(0, len - 45) + "." + str[len - 45] + "Qt";
		}
		else if (len <= 51)
		{
			return str.Substring(0, len - 48) + "." + str[len - 48] + "Qd";
		}
		else if (len <= 54)
		{
			return str.Substring(0, len - 51) + "." + str[len - 51] + "Sd";
		}
		else if (len <= 57)
		{
			return str.Substring(0, len - 54) + "." + str[len - 54] + "St";
		}
		else if (len <= 60)
		{
			return str.Substring(0, len - 57) + "." + str[len - 57] + "O";
		}
		else if (len <= 63)
		{
			return str.Substring(0, len - 60) + "." + str[len - 60] + "N";
		}
		else if (len <= 66)
		{
			return str.Substring(0, len - 63) + "." + str[len - 63] + "v";
		}
		else if (len <= 69)
		{
			return str.Substring(0, len - 66) + "." + str[len - 66] + "c";
		}
		else
		{
			return "N/A";
		}
	}

	/// <summary>
	/// While isGymRunning, the gym subsystems run each frame in a fixed order; otherwise only the
	/// race updates. In the race, the H key shows the race result at once and J sends ten clicks to
	/// the player's swimmer.
	/// </summary>
	private void Update()
	{
		if (isGymRunning)
		{
			UpdateEnterGym();

			UpdateWaitingLine();

			UpdateClickAccelarate();

			UpdateNewComeCustomer();

			UpdateSpeed();

			UpdateTimeRelated();

			UpdateDoubleBonus();

			UpdateCheat();

			UpdateSceneObjectSelection();
		}
		else
		{
			UpdateSwimmingPool();
			if (Input.GetKeyDown(KeyCode.H))
			{
				ShowSwimRaceResult();
			}
			if (Input.GetKeyDown(KeyCode.J))
			{
				for (int i = 0; i < 10; i++)
				{
					swimPlayerController.Click();
				}
			}
		}
	}
}
