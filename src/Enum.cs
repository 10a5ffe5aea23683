/*
 * Defines the game's shared enums for task kinds, selectable scene objects, gym equipment, swim
 * race stages, tutorial steps, tracked counter events, ad reward kinds and bonus currencies.
 * Several of them use explicit numeric values, so the number, not the member order, identifies
 * those members.
 */
using I2.Loc;

/// <summary>
/// Values are grouped by thousands: 1001-1009 and 3001-3009 use the same upgrade suffixes offset by
/// 2000 (Upgrade_Ticket 1002, Upgrade_Sum_Ticket 3002), while 2001-2008 cover other actions such as
/// matches, ads and sign-in.
/// </summary>
public enum TaskType
{
    Default = 0,

    #region 系统

    Upgrade_TotalLevel = 1001,
    Upgrade_Ticket = 1002,
    Upgrade_Speed = 1003,
    Upgrade_Equipment = 1004,
    Upgrade_WaitLine = 1005,
    Upgrade_NewCome = 1006,
    Upgrade_EnergyDrink = 1007,
    Upgrade_AirCondition = 1008,
    Upgrade_BathRoom = 1009,

    Upgrade_Manager = 2001,
    Upgrade_Customer = 2002,
    CompleteSwimMatch = 2003,
    WinSwimMatch = 2004,
    SwimReachRank = 2005,
    CompleteAD = 2006,
    SignIn = 2007,
    LuckyWheel = 2008,

    Upgrade_Sum_TotalLevel = 3001,
    Upgrade_Sum_Ticket = 3002,
    Upgrade_Sum_Speed = 3003,
    Upgrade_Sum_Equipment = 3004,
    Upgrade_Sum_WaitLine = 3005,
    Upgrade_Sum_NewCome = 3006,
    Upgrade_Sum_EnergyDrink = 3007,
    Upgrade_Sum_AirCondition = 3008,
    Upgrade_Sum_BathRoom = 3009,
    #endregion
}

public enum SceneSelectionObjectType
{
    None = 0,
    GymPlate = 1,
    SwimmingPool = 2,
}

public enum EquipmentType
{
    None = 0,
    BarBell = 1,
    RunningMachine = 2,
    YogaMat = 3,
    Bicycle = 4,
    Trampoline = 5,
    KettleBell = 6,
    DeclineBench = 7,
    HulaHoop = 8,
    PecDesk = 9,
    SingleBar = 10,
    AbWheel = 11,
    BoxingBag = 12,
}

/// <summary>
/// Stages are numbered 0 to 3 in race order: prepare, jump, race, finish.
/// </summary>
public enum CustomerSwimStatus
{
    Prepare = 0,
    Jump = 1,
    Race = 2,
    Finish = 3,
}

public enum FTUEType
{
    Close = 0,
    Next = 1,
    Finger = 2,
    ShowWelcome = 3,
    ShowClickAcc = 4,
    ShowShopButton = 5,
    ShowCheckInTurnTable = 6,
}

/// <summary>
/// Explicit values stop at ADRequest = 19, and each later member takes the previous value plus one.
/// So ADSend is 20, the ten ADButtonShow members are 21-30, ADButtonClick 31-40, ADShow 41-50 and
/// ADShowEnd 51-60. Inserting a member among them shifts every value after it.
/// </summary>
public enum CounterEventType
{
    None = 0,
    TicketUpgrade = 1,
    SpeedUpgrade = 2,
    EquipmentUpgrade = 3,
    NewComeFrequencyUpgrade = 4,
    WaitLineCapacityUpgrade = 5,
    EneryDrinkUpgarde = 6,
    AirConditionUpgarde = 7,
    BathRoomUpgarde = 8,
    TotalLevelUpgrade = 9,
    ClickCount = 10,
    SwimMatchComplete = 11,
    UpgradeCustomer = 12,
    UpgradeManager = 13,
    CustomerHeader = 14,
    SwimStart = 15,
    MainTask =16,
    Achievement = 17,
    LogIn = 18,
    ADRequest = 19,
    ADSend,
    ADButtonShow_Swim,
    ADButtonShow_DoubleExp,
    ADButtonShow_DoubleGold,
    ADButtonShow_DoubleSign,
    ADButtonShow_DoubleSpeed,
    ADButtonShow_FloatBonus,
    ADButtonShow_GemPlus,
    ADButtonShow_LevelUpMulti3,
    ADButtonShow_OffLineMulti3,
    ADButtonShow_TurnTable,
    ADButtonClick_Swim,
    ADButtonClick_DoubleExp,
    ADButtonClick_DoubleGold,
    ADButtonClick_DoubleSign,
    ADButtonClick_DoubleSpeed,
    ADButtonClick_FloatBonus,
    ADButtonClick_GemPlus,
    ADButtonClick_LevelUpMulti3,
    ADButtonClick_OffLineMulti3,
    ADButtonClick_TurnTable,
    ADShow_Swim,
    ADShow_DoubleExp,
    ADShow_DoubleGold,
    ADShow_DoubleSign,
    ADShow_DoubleSpeed,
    ADShow_FloatBonus,
    ADShow_GemPlus,
    ADShow_LevelUpMulti3,
    ADShow_OffLineMulti3,
    ADShow_TurnTable,
    ADShowEnd_Swim,
    ADShowEnd_DoubleExp,
    ADShowEnd_DoubleGold,
    ADShowEnd_DoubleSign,
    ADShowEnd_DoubleSpeed,
    ADShowEnd_FloatBonus,
    ADShowEnd_GemPlus,
    ADShowEnd_LevelUpMulti3,
    ADShowEnd_OffLineMulti3,
    ADShowEnd_TurnTable,
}

public enum ADType
{
    DoubleGold,
    DoubleExp,
    DoubleSpeed,
}

/// <summary>
/// Numbering starts at 1, so the default value 0 matches no named member.
/// </summary>
public enum BonusType
{
    Gold = 1,
    Gem = 2,
}
