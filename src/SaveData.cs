/*
 * Keeps a player's progress in memory, moves it to and from Unity's PlayerPrefs, and answers task
 * and achievement queries from it. Load must run first. It seeds a new save, upgrades older saves
 * through a fixed sequence of steps, then fills the fields and the customer level list for the
 * stored current world. Save writes those fields back, with per-world values under keys suffixed
 * by CurrentWorldIndex and shared values under plain keys. The task and achievement checks compare
 * three kinds of value against each TaskClass's TaskParam: the current world's in-memory levels,
 * stored levels summed over unlocked worlds, and stored counters.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SaveData
{
    /// <summary>
    /// TicketLevel through BathRoomLevel belong to the current world only and are saved under keys
    /// suffixed with CurrentWorldIndex, such as TicketLevel2 for world 2.
    /// </summary>
    public int TicketLevel;
    public int SpeedLevel;
    public int EquipmentLevel;
    public int NewComeFrequencyLevel;
    public int WaitLineCapacityLevel;
    public int TotalLevel;
    public int EnergyDrinkLevel;
    public int AirConditionLevel;
    public int BathRoomLevel;
    /// <summary>
    /// Gold is shared by all worlds and saved under a plain key, unlike CurrentTicketCount below,
    /// which is kept per world.
    /// </summary>
    public float Gold;
    public float CurrentTicketCount;
    /// <summary>
    /// Besides naming the selected world, this value is the key suffix that Load and Save use for
    /// every per-world value.
    /// </summary>
    public int CurrentWorldIndex;

    /// <summary>
    /// Stored as 1 or 0; Initialize turns both on for a new save.
    /// </summary>
    public bool IsSoundActive;
    public bool IsShakeActive;

    /// <summary>
    /// Stored as 1 or 0 like the settings above; a new save starts with both set to true.
    /// </summary>
    public bool FirstLevelUpADClick;
    public bool FirstDoubleBonusADClick;

    /// <summary>
    /// Holds the level of customer i at slot i-1, so the 1-based customer index used by callers is
    /// shifted down by one. It stays empty until Load fills it from the CustomerLevel keys.
    /// </summary>
    private List<int> CustomerLevelList = new List<int>();

    /// <summary>
    /// Gems are shared by all worlds, like Gold.
    /// </summary>
    public int Gem;

    /// <summary>
    /// Raises the offline time limit in GetMaxOfflineTime and is shared by all worlds.
    /// </summary>
    public int ManagerLevel;
    /// <summary>
    /// Writes every field back and then flushes PlayerPrefs. Only the current world's per-world
    /// keys are written, so other worlds keep their stored values. Changing CurrentWorldIndex
    /// beforehand would write the held levels under the new world's keys.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("CurrentWorldIndex", CurrentWorldIndex);
        PlayerPrefs.SetInt("TicketLevel" + CurrentWorldIndex, TicketLevel);
        PlayerPrefs.SetInt("SpeedLevel" + CurrentWorldIndex, SpeedLevel);
        PlayerPrefs.SetInt("EquipmentLevel" + CurrentWorldIndex, EquipmentLevel);
        PlayerPrefs.SetInt("NewComeFrequencyLevel" + CurrentWorldIndex, NewComeFrequencyLevel);
        PlayerPrefs.SetInt("WaitLineCapacityLevel" + CurrentWorldIndex, WaitLineCapacityLevel);
        PlayerPrefs.SetInt("TotalLevel" + CurrentWorldIndex, TotalLevel);
        PlayerPrefs.SetInt("EnergyDrinkLevel" + CurrentWorldIndex, EnergyDrinkLevel);
        PlayerPrefs.SetInt("AirConditionLevel" + CurrentWorldIndex, AirConditionLevel);
        PlayerPrefs.SetInt("BathRoomLevel" + CurrentWorldIndex, BathRoomLevel);
        PlayerPrefs.SetFloat("Gold", Gold);
        PlayerPrefs.SetFloat("CurrentTicketCount" + CurrentWorldIndex, CurrentTicketCount);
        PlayerPrefs.SetInt("IsSoundActive", IsSoundActive ? 1 : 0);
        PlayerPrefs.SetInt("IsShakeActive", IsShakeActive ? 1 : 0);
        PlayerPrefs.SetInt("FirstLevelUpADClick", FirstLevelUpADClick ? 1 : 0);
        PlayerPrefs.SetInt("FirstDoubleBonusADClick", FirstDoubleBonusADClick ? 1 : 0);
        PlayerPrefs.SetInt("Gem", Gem);
        // Customer keys are numbered from 1 while the list starts at 0. Load must already have
        // filled the list with at least as many entries as the table has, or the indexer throws.
        for (int i = 0; i < ConstDefine.CustomerTable.Count; i++)
        {
            PlayerPrefs.SetInt("CustomerLevel" + (i + 1), CustomerLevelList[i]);
        }
        PlayerPrefs.SetInt("ManagerLevel", ManagerLevel);
        // Forces the pending writes to disk now instead of when the application quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The index is 1-based, so customer 1 is list slot 0. The change stays in memory until Save
    /// runs.
    /// </summary>
    public void SetCustomerLevel(int pCustomerIndex, int pLevel)
    {
        CustomerLevelList[pCustomerIndex - 1] = pLevel;
    }
    /// <summary>
    /// Index 0, or an index above the list count, throws ArgumentOutOfRangeException.
    /// </summary>
    public int GetCustomerLevel(int pCustomerindex)
    {
        return CustomerLevelList[pCustomerindex - 1];
    }

    /// <summary>
    /// The bonus grows linearly with the customer's level and is 0 at level 0. For example, an
    /// ExtraGoldRate of 0.05 at level 3 gives 0.15.
    /// </summary>
    public float GetExtraGoldRate(int pCustomerIndex)
    {
        if (GetCustomerLevel(pCustomerIndex) == 0)
        {
            return 0;
        }

        return ConstDefine.CustomerTable[pCustomerIndex].ExtraGoldRate * GetCustomerLevel(pCustomerIndex);
    }

    /// <summary>
    /// Gives the rate one level higher than now: 0.05 at level 3 gives 0.2. There is no level-0
    /// case, so level 0 yields a single step of the rate.
    /// </summary>
    public float GetExtraGoldRateNextLevel(int pCustomerIndex)
    {
        return ConstDefine.CustomerTable[pCustomerIndex].ExtraGoldRate * (GetCustomerLevel(pCustomerIndex) + 1);
    }

    /// <summary>
    /// Same scheme as GetExtraGoldRate, applied to the table's ExtraExpRate: 0 at level 0,
    /// otherwise the rate times the level.
    /// </summary>
    public float GetExtraExpRate(int pCustomerIndex)
    {
        if (GetCustomerLevel(pCustomerIndex) == 0)
        {
            return 0;
        }

        return ConstDefine.CustomerTable[pCustomerIndex].ExtraExpRate * GetCustomerLevel(pCustomerIndex);
    }

    /// <summary>
    /// Experience counterpart of GetExtraGoldRateNextLevel, so the result is the rate times the
    /// level plus one.
    /// </summary>
    public float GetExtraExpRateNextLevel(int pCustomerIndex)
    {
        return ConstDefine.CustomerTable[pCustomerIndex].ExtraExpRate * (GetCustomerLevel(pCustomerIndex) + 1);
    }

    /// <summary>
    /// Remaps four stored levels of worlds 1 to 3 through lookup tables: new-comer frequency,
    /// energy drink, air conditioning and bath room. The stored level is used as an index and the
    /// table entry replaces it, so a stored 2 becomes element 2 of its table. Levels at or past a
    /// table's length are left unchanged, and a missing key reads as 0 and is rewritten as element
    /// 0. Setting NewSave at the end makes Load skip this afterwards, so a save is remapped once.
    /// </summary>
    private void TransferOldToNewSave()
    {
        for (int i = 1; i <= 3; i++)
        {
            int tempNewComeFrequencyLevel = PlayerPrefs.GetInt("NewComeFrequencyLevel" + i);
            // This bound is the same as the < Length tests used for the other three tables.
            if (tempNewComeFrequencyLevel <= ConstDefine.NewComeFrequencyLevelTransfer.Length - 1)
            {
                PlayerPrefs.SetInt("NewComeFrequencyLevel" + i, ConstDefine.NewComeFrequencyLevelTransfer[tempNewComeFrequencyLevel]);
            }

            int tempEnergyDrinkLevel = PlayerPrefs.GetInt("EnergyDrinkLevel" + i);
            if (tempEnergyDrinkLevel < ConstDefine.EnergyDrinkLevelTransfer.Length)
            {
                PlayerPrefs.SetInt("EnergyDrinkLevel" + i, ConstDefine.EnergyDrinkLevelTransfer[tempEnergyDrinkLevel]);
            }

            int tempAirConditionLevel = PlayerPrefs.GetInt("AirConditionLevel" + i);
            if (tempAirConditionLevel < ConstDefine.AirConditionLevelTransfer.Length)
            {
                PlayerPrefs.SetInt("AirConditionLevel" + i, ConstDefine.AirConditionLevelTransfer[tempAirConditionLevel]);
            }

            int tempBathRoomLevel = PlayerPrefs.GetInt("BathRoomLevel" + i);
            if (tempBathRoomLevel < ConstDefine.BathRoomLevelTransfer.Length)
            {
                PlayerPrefs.SetInt("BathRoomLevel" + i, ConstDefine.BathRoomLevelTransfer[tempBathRoomLevel]);
            }
        }

        PlayerPrefs.SetInt("NewSave", 1);
    }
    
    /// <summary>
    /// Runs its upgrade steps in this sequence. Each step is guarded by a key that the step itself
    /// writes, so it runs once per save; the CustomerLevel1 step writes that key through
    /// InitialCustomer. A fresh install goes through Initialize, which also writes NewSave, so its
    /// new levels are never put through the old-save remapping.
    /// </summary>
    public void Load()
    {
        if (!PlayerPrefs.HasKey("CurrentWorldIndex"))
        {
            Initialize();
        }
        
        if (!PlayerPrefs.HasKey("NewSave"))
        {
            TransferOldToNewSave();
        }

        // Adds world 4 to saves that lack it, with the same starting values every new world gets.
        if (!PlayerPrefs.HasKey("TicketLevel4"))
        {
            InitialWorldByIndex(4);
        }

        // A missing "CustomerLevel1" marks a save made before customers existed. Customers get
        // their starting levels and the manager starts at level 0. Such a save stored each
        // world's ticket count as a whole number; it is kept as a float (a float stays as it is).
        if (!PlayerPrefs.HasKey("CustomerLevel1"))
        {
            InitialCustomer();
            for (int i = 1; i <= 4; i++)
            {
                PlayerPrefs.SetFloat("CurrentTicketCount" + i, PlayerPrefs.GetFloat("CurrentTicketCount" + i, PlayerPrefs.GetInt("CurrentTicketCount" + i)));
            }
            
            PlayerPrefs.SetInt("ManagerLevel", 0);
        }

        // World 5 and the swimming pool keys are added to older saves together.
        if (!PlayerPrefs.HasKey("TicketLevel5"))
        {
            InitialWorldByIndex(5);
            InitialSwimmingPool();
        }

        // Saves that lack customers 12 and 13 get them at level 0 before the customer list is read
        // below.
        if (!PlayerPrefs.HasKey("CustomerLevel12"))
        {
            PlayerPrefs.SetInt("CustomerLevel12", 0);
            PlayerPrefs.SetInt("CustomerLevel13", 0);
        }

        // The per-world fields below use the stored world index as their key suffix.
        CurrentWorldIndex = PlayerPrefs.GetInt("CurrentWorldIndex");
        TicketLevel = PlayerPrefs.GetInt("TicketLevel" + CurrentWorldIndex);
        NewComeFrequencyLevel = PlayerPrefs.GetInt("NewComeFrequencyLevel" + CurrentWorldIndex);
        SpeedLevel = PlayerPrefs.GetInt("SpeedLevel" + CurrentWorldIndex);
        EquipmentLevel = PlayerPrefs.GetInt("EquipmentLevel" + CurrentWorldIndex);
        WaitLineCapacityLevel = PlayerPrefs.GetInt("WaitLineCapacityLevel" + CurrentWorldIndex);
        TotalLevel = PlayerPrefs.GetInt("TotalLevel" + CurrentWorldIndex);
        EnergyDrinkLevel = PlayerPrefs.GetInt("EnergyDrinkLevel" + CurrentWorldIndex);
        AirConditionLevel = PlayerPrefs.GetInt("AirConditionLevel" + CurrentWorldIndex);
        BathRoomLevel = PlayerPrefs.GetInt("BathRoomLevel" + CurrentWorldIndex);
        Gold = PlayerPrefs.GetFloat("Gold");
        CurrentTicketCount = PlayerPrefs.GetFloat("CurrentTicketCount" + CurrentWorldIndex);
        // Flags are stored as 1 or 0, and any other stored value reads as false.
        IsSoundActive = PlayerPrefs.GetInt("IsSoundActive") == 1;
        IsShakeActive = PlayerPrefs.GetInt("IsShakeActive") == 1;
        FirstLevelUpADClick = PlayerPrefs.GetInt("FirstLevelUpADClick") == 1;
        FirstDoubleBonusADClick = PlayerPrefs.GetInt("FirstDoubleBonusADClick") == 1;
        Gem = PlayerPrefs.GetInt("Gem");
        ManagerLevel = PlayerPrefs.GetInt("ManagerLevel");
        // Clearing first stops repeated loads from appending duplicates. A customer with no stored
        // key reads as level 0.
        CustomerLevelList.Clear();
        for (int i = 1; i <= ConstDefine.CustomerTable.Count; i++)
        {
            CustomerLevelList.Add(PlayerPrefs.GetInt("CustomerLevel" + i));
        }
    }

    /// <summary>
    /// Seeds a brand-new save. World 1 is selected, sound, shake and both ad flags are on, and gems
    /// start at 0. Every world gets starting levels, the swimming pool and customers are seeded,
    /// and the manager starts at 0. Writing NewSave here keeps Load from treating these fresh
    /// levels as an old save to remap.
    /// </summary>
    private void Initialize()
    {
        CurrentWorldIndex = 1;
        PlayerPrefs.SetInt("CurrentWorldIndex", 1);
        PlayerPrefs.SetInt("IsSoundActive", 1);
        PlayerPrefs.SetInt("IsShakeActive", 1);
        PlayerPrefs.SetInt("FirstLevelUpADClick", 1);
        PlayerPrefs.SetInt("FirstDoubleBonusADClick", 1);
        PlayerPrefs.SetInt("FTUE_CompleteFirstDoubleBonus", 0);
        PlayerPrefs.SetInt("FTUE_CompleteClickFitnessPanel", 0);
        PlayerPrefs.SetInt("Gem", 0);

        // Worlds are numbered 1 to WorldCount inclusive, matching the key suffixes used everywhere
        // else.
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            InitialWorldByIndex(i);
        }
        
        InitialSwimmingPool();
        InitialCustomer();
        PlayerPrefs.SetInt("ManagerLevel", 0);
        PlayerPrefs.SetInt("NewSave", 1);
    }

    /// <summary>
    /// Seeds the swim keys: SwimFirstOpen on, the next-open countdown at SwimOpenTimeGap,
    /// difficulty 0, and rank 1 with no stars.
    /// </summary>
    private void InitialSwimmingPool()
    {
        PlayerPrefs.SetInt("SwimFirstOpen", 1);
        PlayerPrefs.SetFloat("SwimNextOpenTimeLeft", ConstDefine.SwimOpenTimeGap);
        PlayerPrefs.SetInt("SwimDifficultyLevel", 0);
        PlayerPrefs.SetInt("SwimRank", 1);
        PlayerPrefs.SetInt("SwimRankStar", 0);
    }

    /// <summary>
    /// Customers 1 to 3 start at level 1 and every later customer at 0. With a table of 13 entries,
    /// this writes CustomerLevel1 to CustomerLevel13.
    /// </summary>
    private void InitialCustomer()
    {
        for (int i = 1; i <= ConstDefine.CustomerTable.Count; i++)
        {
            PlayerPrefs.SetInt("CustomerLevel" + i, i > 3 ? 0 : 1);
        }
    }

    /// <summary>
    /// Starting values for one world: the six core levels at 1, the energy drink, air conditioning
    /// and bath room levels at 0, and a ticket count of 0.
    /// </summary>
    private void InitialWorldByIndex(int pWorldIndex)
    {
        PlayerPrefs.SetInt("TicketLevel" + pWorldIndex, 1);
        PlayerPrefs.SetInt("SpeedLevel" + pWorldIndex, 1);
        PlayerPrefs.SetInt("EquipmentLevel" + pWorldIndex, 1);
        PlayerPrefs.SetInt("NewComeFrequencyLevel" + pWorldIndex, 1);
        PlayerPrefs.SetInt("WaitLineCapacityLevel" + pWorldIndex, 1);
        PlayerPrefs.SetInt("TotalLevel" + pWorldIndex, 1);
        PlayerPrefs.SetInt("EnergyDrinkLevel" + pWorldIndex, 0);
        PlayerPrefs.SetInt("AirConditionLevel" + pWorldIndex, 0);
        PlayerPrefs.SetInt("BathRoomLevel" + pWorldIndex, 0);
        PlayerPrefs.SetInt("CurrentTicketCount" + pWorldIndex, 0);
        PlayerPrefs.SetFloat("Gold" + pWorldIndex, 0);
    }

    /// <summary>
    /// World 1 is always open. World n opens when the stored TotalLevel of world n-1 reaches
    /// WorldUnlockLevelOfPrevious[n-2]; for world 3, that compares TotalLevel2 against element 1.
    /// The stored value is read, so a level reached in the current world counts only after Save.
    /// </summary>
    public bool CheckUnlockWorld(int pWorldIndex)
    {
        if (pWorldIndex <= 1)
        {
            return true;
        }
        return PlayerPrefs.GetInt("TotalLevel" + (pWorldIndex - 1)) >= ConstDefine.WorldUnlockLevelOfPrevious[pWorldIndex - 2];
    }

    /// <summary>
    /// A base limit plus a fixed amount per manager level. At level 0 only the base applies; at
    /// level 2, two increments are added.
    /// </summary>
    public float GetMaxOfflineTime()
    {
        return ConstDefine.MaxOffLineTime + ManagerLevel * ConstDefine.ManagerExtraOfflineTimPerLevel;
    }

    #region Achievement

    /// <summary>
    /// Lists achievements not yet done, meaning their flag is 0 or missing. Each of up to three
    /// prerequisites must be either 0, meaning none, or stored as done with flag 1. Results follow
    /// the order in which AchievementDic enumerates.
    /// </summary>
    public List<TaskClass> GetCurrentAchievementList()
    {
        List<TaskClass> tempList = new List<TaskClass>();
        foreach (var achievement in DBManager.AchievementDic)
        {
            if (PlayerPrefs.GetInt("Achievement" + achievement.Key, 0) == 0)
            {
                if (achievement.Value.PreviousTaskID1 == 0 || PlayerPrefs.GetInt("Achievement" + achievement.Value.PreviousTaskID1, 0) == 1)
                {
                    if (achievement.Value.PreviousTaskID2 == 0 || PlayerPrefs.GetInt("Achievement" + achievement.Value.PreviousTaskID2, 0) == 1)
                    {
                        if (achievement.Value.PreviousTaskID3 == 0 || PlayerPrefs.GetInt("Achievement" + achievement.Value.PreviousTaskID3, 0) == 1)
                        {
                            tempList.Add(achievement.Value);
                        }
                    }
                }
            }
        }

        return tempList;
    }

    /// <summary>
    /// Each world keeps its own position in the shared TaskList under TaskProcess plus the world
    /// index, starting at 0. A null result means that world has passed the last task.
    /// </summary>
    public TaskClass GetCurrentTask()
    {
        int tempTaskProcess = PlayerPrefs.GetInt("TaskProcess" + CurrentWorldIndex, 0);
        if (DBManager.TaskList.Count > tempTaskProcess)
        {
            return DBManager.TaskList[tempTaskProcess];
        }
        return null;
    }

    /// <summary>
    /// Progress templates get the target, the current value and the target again, while unlock
    /// templates get only 0 or 1 for not yet or done. Single-world types read the current world's
    /// in-memory fields, and Sum types add stored levels over unlocked worlds. Swim, ad, sign-in
    /// and wheel types read stored counters, which count as 0 when missing. Unknown types give an
    /// empty string.
    /// </summary>
    public string GetTaskDescription(TaskClass pTaskClass)
    {
        switch (pTaskClass.TaskType)
        {
            case TaskType.Upgrade_TotalLevel:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_TotalLevel"), pTaskClass.TaskParam, TotalLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_Ticket:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Ticket"), pTaskClass.TaskParam, TicketLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_Speed:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Speed"), pTaskClass.TaskParam, SpeedLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_Equipment:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Equipment"), pTaskClass.TaskParam, EquipmentLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_NewCome:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_NewCome"), pTaskClass.TaskParam, NewComeFrequencyLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_WaitLine:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_WaitLine"), pTaskClass.TaskParam, WaitLineCapacityLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_AirCondition:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_AirCondition"), pTaskClass.TaskParam, AirConditionLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_BathRoom:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_BathRoom"), pTaskClass.TaskParam, BathRoomLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_EnergyDrink:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_EnergyDrink"), pTaskClass.TaskParam, EnergyDrinkLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_Manager:
                // TaskParam 1 marks the unlock task, shown as 0 until the manager reaches level 1
                // and as 1 after that.
                if (pTaskClass.TaskParam == 1)
                {
                    return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Manager_Unlock"), ManagerLevel < 1 ? 0 : 1);
                }
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Manager_Upgrade"), pTaskClass.TaskParam, ManagerLevel, pTaskClass.TaskParam);
            case TaskType.Upgrade_Customer:
                // Customer tasks pack two numbers: TaskParam / 1000 is the customer index and
                // TaskParam % 1000 the target level. For 5003 that is customer 5 at level 3. A
                // target level of 1 is treated as unlocking that customer.
                if (pTaskClass.TaskParam % 1000 == 1)
                {
                    return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Customer_Unlock"), I2.Loc.LocalizationManager.GetTranslation("Customer" + (pTaskClass.TaskParam / 1000) + "Name"), GetCustomerLevel(pTaskClass.TaskParam / 1000) < 1 ? 0 : 1);
                }
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Customer_Upgrade"), I2.Loc.LocalizationManager.GetTranslation("Customer" + (pTaskClass.TaskParam / 1000) + "Name"), pTaskClass.TaskParam % 1000, GetCustomerLevel(pTaskClass.TaskParam / 1000), pTaskClass.TaskParam % 1000);
            case TaskType.CompleteSwimMatch:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_CompleteSwimMatch"), pTaskClass.TaskParam, PlayerPrefs.GetInt("SwimMatchCount", 0), pTaskClass.TaskParam);
            case TaskType.WinSwimMatch:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_WinSwimMatch"), pTaskClass.TaskParam, PlayerPrefs.GetInt("SwimWinCount", 0), pTaskClass.TaskParam);
            case TaskType.SwimReachRank:
                // Rank tasks show only 0 or 1, and the rank name comes from a localization key
                // built from the target rank number.
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_SwimReachRank"), I2.Loc.LocalizationManager.GetTranslation("SwimGrade" + pTaskClass.TaskParam), PlayerPrefs.GetInt("SwimRank", 0) < pTaskClass.TaskParam ? 0 : 1);
            case TaskType.CompleteAD:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_CompleteAD"), pTaskClass.TaskParam, PlayerPrefs.GetInt("WatchADCount", 0), pTaskClass.TaskParam);
            case TaskType.SignIn:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_SignIn"), pTaskClass.TaskParam, PlayerPrefs.GetInt("SignInCount", 0), pTaskClass.TaskParam);
            case TaskType.LuckyWheel:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_LuckWheel"), pTaskClass.TaskParam, PlayerPrefs.GetInt("LuckyWheelCount", 0), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_TotalLevel:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_TotalLevel"), pTaskClass.TaskParam, GetSumTotalLevel(), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_Ticket:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_Ticket"), pTaskClass.TaskParam, GetSumTicketLevel(), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_Speed:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_Speed"), pTaskClass.TaskParam, GetSumSpeedLevel(), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_Equipment:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_Equipment"), pTaskClass.TaskParam, GetSumEquipmentLevel(), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_NewCome:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_NewCome"), pTaskClass.TaskParam, GetSumNewComeLevel(), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_EnergyDrink:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_EnergyDrink"), pTaskClass.TaskParam, GetSumEnergyDrinkLevel(), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_AirCondition:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_AirCondition"), pTaskClass.TaskParam, GetSumAirConditionLevel(), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_BathRoom:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_BathRoom"), pTaskClass.TaskParam, GetSumBathRoomLevel(), pTaskClass.TaskParam);
            case TaskType.Upgrade_Sum_WaitLine:
                return string.Format(I2.Loc.LocalizationManager.GetTranslation("Task_Upgrade_Sum_WaitLine"), pTaskClass.TaskParam, GetSumWaitLineLevel(), pTaskClass.TaskParam);
        }

        return "";
    }

    /// <summary>
    /// Adds the stored TotalLevel of every unlocked world, counting missing keys as 0. Locked
    /// worlds are skipped even though InitialWorldByIndex already stored levels for them. With
    /// worlds 1 and 2 open at 10 and 4, the sum is 14.
    /// </summary>
    public int GetSumTotalLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("TotalLevel" + i, 0);
            }
        }

        return tempResult;
    }
    /// <summary>
    /// Same scheme as GetSumTotalLevel, applied to the stored air conditioning level of each
    /// unlocked world.
    /// </summary>
    public int GetSumAirConditionLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("AirConditionLevel" + i, 0);
            }
        }

        return tempResult;
    }
    /// <summary>
    /// Same scheme, over the stored ticket levels. Each unlocked world starts at 1, so two open
    /// worlds sum to at least 2.
    /// </summary>
    public int GetSumTicketLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("TicketLevel" + i, 0);
            }
        }

        return tempResult;
    }
    /// <summary>
    /// Same scheme, over the stored speed levels of unlocked worlds.
    /// </summary>
    public int GetSumSpeedLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("SpeedLevel" + i, 0);
            }
        }

        return tempResult;
    }

    /// <summary>
    /// Same scheme, over the stored equipment levels of unlocked worlds.
    /// </summary>
    public int GetSumEquipmentLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("EquipmentLevel" + i, 0);
            }
        }

        return tempResult;
    }
    /// <summary>
    /// Same scheme, over the stored WaitLineCapacityLevel keys of unlocked worlds.
    /// </summary>
    public int GetSumWaitLineLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("WaitLineCapacityLevel" + i, 0);
            }
        }
        
        return tempResult;
    }

    /// <summary>
    /// Same scheme, over the stored new-comer frequency levels of unlocked worlds.
    /// </summary>
    public int GetSumNewComeLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("NewComeFrequencyLevel" + i, 0);
            }
        }
        
        return tempResult;
    }
    
    /// <summary>
    /// Same scheme, over the stored energy drink levels, which start at 0 in each world.
    /// </summary>
    public int GetSumEnergyDrinkLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("EnergyDrinkLevel" + i, 0);
            }
        }
        
        return tempResult;
    }
    
    /// <summary>
    /// Same scheme, over the stored bath room levels of unlocked worlds.
    /// </summary>
    public int GetSumBathRoomLevel()
    {
        int tempResult = 0;
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            if (CheckUnlockWorld(i))
            {
                tempResult = tempResult + PlayerPrefs.GetInt("BathRoomLevel" + i, 0);
            }
        }
        
        return tempResult;
    }
    
    /// <summary>
    /// Only Gem and Gold bonuses get text; other bonus types give an empty string. A Gold bonus is
    /// BonusParam scaled by the scene's currentIncomeRate, while a Gem bonus uses BonusParam as it
    /// is. For example, a Gold BonusParam of 50 at rate 3 formats 150 with a leading plus.
    /// </summary>
    public string GetTaskBonusText(TaskClass pTaskClass)
    {
        if (pTaskClass.BonusType == BonusType.Gem || pTaskClass.BonusType == BonusType.Gold)
        {
            return "+" + GymSceneManager.Instance.GetNumberStringByValue(pTaskClass.BonusParam * (pTaskClass.BonusType == BonusType.Gold ? GymSceneManager.Instance.currentIncomeRate : 1));
        }

        return "";
    }

    /// <summary>
    /// Each type passes when its current value reaches TaskParam, using &gt;= so overshooting still
    /// counts. Single-world types use the current world's in-memory fields. Counters missing from
    /// PlayerPrefs count as 0, except SwimRank, which counts as 1. Unknown types never complete.
    /// </summary>
    public bool CheckTaskComplete(TaskClass pTaskClass)
    {
        switch (pTaskClass.TaskType)
        {
            case TaskType.Upgrade_TotalLevel:
                return TotalLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Ticket:
                return TicketLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Speed:
                return SpeedLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Equipment:
                return EquipmentLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_AirCondition:
                return AirConditionLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_BathRoom:
                return BathRoomLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_EnergyDrink:
                return EnergyDrinkLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_WaitLine:
                return WaitLineCapacityLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_NewCome:
                return NewComeFrequencyLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Manager:
                return ManagerLevel >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Customer:
                // Uses the same packing as the description: for TaskParam 5003, this passes once
                // customer 5 is at level 3 or above.
                return GetCustomerLevel(pTaskClass.TaskParam / 1000) >= pTaskClass.TaskParam % 1000;
            case TaskType.Upgrade_Sum_TotalLevel:
                return GetSumTotalLevel() >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Sum_AirCondition:
                return GetSumAirConditionLevel() >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Sum_Ticket:
                return GetSumTicketLevel() >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Sum_Speed:
                return GetSumSpeedLevel() >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Sum_Equipment:
                return GetSumEquipmentLevel() >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Sum_WaitLine:
                return GetSumWaitLineLevel() >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Sum_NewCome:
                return GetSumNewComeLevel() >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Sum_EnergyDrink:
                return GetSumEnergyDrinkLevel() >= pTaskClass.TaskParam;
            case TaskType.Upgrade_Sum_BathRoom:
                return GetSumBathRoomLevel() >= pTaskClass.TaskParam;
            case TaskType.CompleteSwimMatch:
                return PlayerPrefs.GetInt("SwimMatchCount", 0) >= pTaskClass.TaskParam;
            case TaskType.WinSwimMatch:
                return PlayerPrefs.GetInt("SwimWinCount", 0) >= pTaskClass.TaskParam;
            case TaskType.SwimReachRank:
                return PlayerPrefs.GetInt("SwimRank", 1) >= pTaskClass.TaskParam;
            case TaskType.CompleteAD:
                return PlayerPrefs.GetInt("WatchADCount", 0) >= pTaskClass.TaskParam;
            case TaskType.SignIn:
                return PlayerPrefs.GetInt("SignInCount", 0) >= pTaskClass.TaskParam;
            case TaskType.LuckyWheel:
                return PlayerPrefs.GetInt("LuckyWheelCount", 0) >= pTaskClass.TaskParam;
        }

        return false;
    }

    /// <summary>
    /// Applies the same availability filter as GetCurrentAchievementList. Returns true at the first
    /// available achievement whose condition CheckTaskComplete accepts, and false when none
    /// qualifies.
    /// </summary>
    public bool CheckAchievementComplete()
    {
        foreach (var achievement in DBManager.AchievementDic)
        {
            if (PlayerPrefs.GetInt("Achievement" + achievement.Key, 0) == 0)
            {
                if (achievement.Value.PreviousTaskID1 == 0 || PlayerPrefs.GetInt("Achievement" + achievement.Value.PreviousTaskID1, 0) == 1)
                {
                    if (achievement.Value.PreviousTaskID2 == 0 || PlayerPrefs.GetInt("Achievement" + achievement.Value.PreviousTaskID2, 0) == 1)
                    {
                        if (achievement.Value.PreviousTaskID3 == 0 || PlayerPrefs.GetInt("Achievement" + achievement.Value.PreviousTaskID3, 0) == 1)
                        {
                            if (CheckTaskComplete(achievement.Value))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }

        return false;
    }
    
    #endregion
}
