/*
 * Provides a hidden debug panel. Four password buttons drive a small step counter, and only the
 * press order 1,2,3,4,2,3,4 shows the panel of cheat buttons. Each cheat button calls
 * GymSceneManager.Instance to do one of three things: add currency, raise one saved level by a
 * step while it is below its maximum and then save, or start or clear a doubling effect. OnEnable
 * rebuilds every listener, hides the panel and resets progress, so the sequence must be entered
 * again each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingCheat : MonoBehaviour
{
    [Header("密码按钮")]
    public Button PasswordButton1;
    public Button PasswordButton2;
    public Button PasswordButton3;
    public Button PasswordButton4;

    [Header("作弊按钮")]
    public Button CheatGemButton;
    public Button CheatGoldButton;
    public Button CheatTotalLevelButton;
    public Button CheatPriceButton;
    public Button CheatSpeedButton;
    public Button CheatEquipmentButton;
    public Button CheatWaitLineButton;
    public Button CheatNewComeFrequencyButton;
    public Button CheatEnergyDrinkButton;
    public Button CheatAirConditionerButton;
    public Button CheatBathRoomButton;
    public Button CheatManagerButton;
    public Button CheatDoubleGoldButton;
    public Button CheatDoubleSpeedButton;
    public Button CheatDoubleExpButton;
    public Button CheatClearAllDouble;

    public GameObject CheatButtonPanel;

    /// <summary>
    /// Counts the correct presses so far in the 1,2,3,4,2,3,4 sequence, from 0 to 6. A wrong press
    /// of buttons 2 to 4 drops it to 0.
    /// </summary>
    private int passwordProcess;

    private void Update()
    {

    }

    /// <summary>
    /// Runs on every enable. RemoveAllListeners before each AddListener keeps a button from
    /// stacking a second copy of its handler after repeated enables.
    /// </summary>
    private void OnEnable()
    {
        passwordProcess = 0;
        // Hiding the panel here means an earlier unlock does not survive the object being disabled
        // and enabled again.
        CheatButtonPanel.SetActive(false);

        PasswordButton1.onClick.RemoveAllListeners();
        // Button 1 always restarts the sequence at step 1, even part-way through, so pressing it
        // never leaves the counter at 0.
        PasswordButton1.onClick.AddListener(() =>
        {
            passwordProcess = 1;
        });
        PasswordButton2.onClick.RemoveAllListeners();
        // Button 2 is valid at two points, after step 1 and after step 4. For example, presses
        // 1,2,3,4 reach 4, and then 2 gives 5.
        PasswordButton2.onClick.AddListener(() =>
        {
            if (passwordProcess == 1)
                passwordProcess++;
            else if (passwordProcess == 4)
                passwordProcess++;
            else
                passwordProcess = 0;
        });
        PasswordButton3.onClick.RemoveAllListeners();
        // Button 3 is likewise valid after step 2 and after step 5, and it resets the counter to 0
        // at any other point.
        PasswordButton3.onClick.AddListener(() =>
        {
            if (passwordProcess == 2)
                passwordProcess++;
            else if (passwordProcess == 5)
                passwordProcess++;
            else
                passwordProcess = 0;
        });
        PasswordButton4.onClick.RemoveAllListeners();
        // At step 6 the final press shows the panel without changing the counter, so further
        // presses of button 4 keep showing it. At step 3 the press only advances the counter to 4.
        PasswordButton4.onClick.AddListener(() =>
        {
            if (passwordProcess == 3)
                passwordProcess++;
            else if (passwordProcess == 6)
                CheatButtonPanel.SetActive(true);
            else
                passwordProcess = 0;
        });

        #region 作弊按钮
        CheatGemButton.onClick.RemoveAllListeners();
        // Adds 10 gems per click, with no cap checked here.
        CheatGemButton.onClick.AddListener(() =>
        {
            GymSceneManager.Instance.AddGem(10);
        });
        CheatGoldButton.onClick.RemoveAllListeners();
        CheatGoldButton.onClick.AddListener(() =>
        {
            // Below 100000000 gold, a click adds a flat 100000000. At or above that, it adds a
            // tenth of the current gold, so 500000000 becomes 550000000.
            if (GymSceneManager.Instance.saveData.Gold < 100000000)
                GymSceneManager.Instance.AddGold(100000000);
            else
                GymSceneManager.Instance.AddGold(GymSceneManager.Instance.saveData.Gold * 0.1f);
        });
        CheatTotalLevelButton.onClick.RemoveAllListeners();
        CheatTotalLevelButton.onClick.AddListener(() =>
        {
            // This and each level cheat below upgrade only while the saved level is below its
            // maximum, then save, so clicks at the cap do nothing.
            if (GymSceneManager.Instance.saveData.TotalLevel < GymSceneManager.Instance.totalLevelMaxLevel)
            {
                GymSceneManager.Instance.UpgradeTotalLevel();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatPriceButton.onClick.RemoveAllListeners();
        CheatPriceButton.onClick.AddListener(() =>
        {
            if (GymSceneManager.Instance.saveData.TicketLevel < GymSceneManager.Instance.ticketMaxLevel)
            {
                GymSceneManager.Instance.UpgradeTicketLevel();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatSpeedButton.onClick.RemoveAllListeners();
        CheatSpeedButton.onClick.AddListener(() =>
        {
            if (GymSceneManager.Instance.saveData.SpeedLevel < GymSceneManager.Instance.speedMaxLevel)
            {
                GymSceneManager.Instance.UpgradeSpeedLevel();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatEquipmentButton.onClick.RemoveAllListeners();
        CheatEquipmentButton.onClick.AddListener(() =>
        {
            if (GymSceneManager.Instance.saveData.EquipmentLevel < GymSceneManager.Instance.equipmentMaxLevel)
            {
                GymSceneManager.Instance.UpgradeEquipment();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatWaitLineButton.onClick.RemoveAllListeners();
        CheatWaitLineButton.onClick.AddListener(() =>
        {
            if (GymSceneManager.Instance.saveData.WaitLineCapacityLevel < GymSceneManager.Instance.waitLineCapacityMaxLevel)
            {
                GymSceneManager.Instance.UpgradeWaitLineCapacity();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatNewComeFrequencyButton.onClick.RemoveAllListeners();
        CheatNewComeFrequencyButton.onClick.AddListener(() =>
        {
            if (GymSceneManager.Instance.saveData.NewComeFrequencyLevel < GymSceneManager.Instance.newComeFrequencyMaxLevel)
            {
                GymSceneManager.Instance.UpgradeNewcomeFrequency();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatEnergyDrinkButton.onClick.RemoveAllListeners();
        CheatEnergyDrinkButton.onClick.AddListener(() =>
        {
            if (GymSceneManager.Instance.saveData.EnergyDrinkLevel < GymSceneManager.Instance.energyDrinkMaxLevel)
            {
                GymSceneManager.Instance.UpgradeEnergyDrink();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatAirConditionerButton.onClick.RemoveAllListeners();
        CheatAirConditionerButton.onClick.AddListener(() =>
        {
            if (GymSceneManager.Instance.saveData.AirConditionLevel < GymSceneManager.Instance.airConditionMaxLevel)
            {
                GymSceneManager.Instance.UpgradeAirCondition();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatBathRoomButton.onClick.RemoveAllListeners();
        CheatBathRoomButton.onClick.AddListener(() =>
        {
            if (GymSceneManager.Instance.saveData.BathRoomLevel < GymSceneManager.Instance.bathRoomMaxLevel)
            {
                GymSceneManager.Instance.UpgradeBathRoom();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatManagerButton.onClick.RemoveAllListeners();
        CheatManagerButton.onClick.AddListener(() =>
        {
            // The manager cap comes from the length of ConstDefine.ManagerUpgradeGemCostList, not
            // from a max-level field on GymSceneManager.
            if (GymSceneManager.Instance.saveData.ManagerLevel < ConstDefine.ManagerUpgradeGemCostList.Length)
            {
                GymSceneManager.Instance.UpgradeManager();
                GymSceneManager.Instance.saveData.Save();
            }
        });
        CheatDoubleGoldButton.onClick.RemoveAllListeners();
        CheatDoubleGoldButton.onClick.AddListener(() =>
        {
            // The three doubling cheats pass 1 for gold, 3 for speed and 2 for exp to
            // ShowDoubleBonusADEntrance.
            GymSceneManager.Instance.ShowDoubleBonusADEntrance(1);
        });
        CheatDoubleSpeedButton.onClick.RemoveAllListeners();
        CheatDoubleSpeedButton.onClick.AddListener(() =>
        {
            GymSceneManager.Instance.ShowDoubleBonusADEntrance(3);
        });
        CheatDoubleExpButton.onClick.RemoveAllListeners();
        CheatDoubleExpButton.onClick.AddListener(() =>
        {
            GymSceneManager.Instance.ShowDoubleBonusADEntrance(2);
        });
        CheatClearAllDouble.onClick.RemoveAllListeners();
        CheatClearAllDouble.onClick.AddListener(() =>
        {
            // Clears the doubling effects through ClearDoubleEffect, whatever is currently active.
            GymSceneManager.Instance.ClearDoubleEffect();
        });
        #endregion
    }
}
