/*
 * Static read-only properties that forward each read to the same-named member of DBManagerNew, so
 * code written against DBManager reaches the same tables; nothing is stored here, and each read
 * returns whatever DBManagerNew holds at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

public class DBManager
{
    /// <summary>
    /// These are Dictionary lookups keyed by int, so indexing an absent key throws and TryGetValue
    /// avoids that.
    /// </summary>
    public static Dictionary<int, TicketClass> TicketTable => DBManagerNew.TicketTable;
    public static Dictionary<int, SpeedClass> SpeedTable => DBManagerNew.SpeedTable;
    public static Dictionary<int, EquipmentClass> EquipmentTable => DBManagerNew.EquipmentTable;
    public static Dictionary<int, NewComeFrequencyClass> NewComeFrequencyTable => DBManagerNew.NewComeFrequencyTable;
    public static Dictionary<int, WaitLineCapacityClass> WaitLineCapacityTable => DBManagerNew.WaitLineCapacityTable;
    public static Dictionary<int, TotalLevelClass> TotalLevelTable => DBManagerNew.TotalLevelTable;
    public static Dictionary<int, EnergyDrinkClass> EnergyDrinkTable => DBManagerNew.EnergyDrinkTable;

    public static Dictionary<int, AirConditionClass> AirConditionTable => DBManagerNew.AirConditionTable;

    public static Dictionary<int, BathRoomClass> BathRoomTable => DBManagerNew.BathRoomTable;

    /// <summary>
    /// Unlike the other members, tasks come as a List, not keyed by int.
    /// </summary>
    public static List<TaskClass> TaskList => DBManagerNew.TaskList;

    public static Dictionary<int, TaskClass> AchievementDic => DBManagerNew.AchievementDic;
}
