/*
 * Holds the game's static tuning data and a few small helpers. It keeps path index tables for
 * reaching equipment and exits, with one set per layout size of 6, 12, 18 or 24 slots. These sizes
 * match the row lengths of EquipmentLayout and NewEquipmentSequence. It also holds per-level
 * lookup tables, per-world income, cost and starting-gold lists of WorldCount entries each,
 * swimming-pool geometry, timers and tutorial keys. Its only logic is CalcPathLength and the three
 * world-rate getters, which turn a 1-based world number into an array index.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Every member is static or const, so it is used as ConstDefine.X. Arrays not marked readonly, and
/// isNewData, can be reassigned by any caller. Elements of even the readonly arrays can be changed,
/// and such changes are seen by all users for the rest of the run.
/// </summary>
public class ConstDefine
{
    // 记录到各装备的路径（装备到装备的路径为倒叙）
    public static int[][][] PathMapToEquipment = new int[][][]
    {
        new int[][]
        {
            new int[]{0,4},new int[]{0,5},new int[]{0,6},new int[]{0,1,2,7},new int[]{0,1,2,8},new int[]{0,1,2,9}
        },
        new int[][]
        {
            new int[]{0,4},new int[]{0,3},new int[]{0,2},new int[]{},new int[]{0,1,6,9},new int[]{0,1,6,8},new int[]{0,1,6,7},new int[]{0,1,6,5},new int[]{0,1,11,14},new int[]{0,1,11,13},new int[]{0,1,11,12},new int[]{0,1,11,10}
        },
        new int[][]
        {
            new int[]{21,0},new int[]{21,1},new int[]{21,2},new int[]{21,3},new int[]{21,5},new int[]{21,6},new int[]{21,4,11,7},new int[]{21,4,11,8},new int[]{21,4,11,9},new int[]{21,4,11,10},new int[]{21,4,11,12},new int[]{21,4,11,13},new int[]{21,4,18,14},new int[]{21,4,18,15},new int[]{21,4,18,16},new int[]{21,4,18,17},new int[]{21,4,18,19},new int[]{21,4,18,20}
        },
        new int[][]
        {
            new int[]{1,2,3,4,0},new int[]{1,6},new int[]{1,7},new int[]{1,8},new int[]{1,5},new int[]{1,6},new int[]{1,7},new int[]{1,8},new int[]{1,9},new int[]{1},new int[]{1,10},new int[]{1,2,3,11},new int[]{1,2,3,12},new int[]{1,2,3,13},new int[]{1,2,3,14},new int[]{1,2,3,15},new int[]{1,2,3,16},new int[]{1,2,3,17},new int[]{1,2,3,18},new int[]{1,2,3,4,21},new int[]{1,2,3,4,22},new int[]{1,2,3,4,23},new int[]{1,2,3,4,24},new int[]{1,2,3,4,25}
        },
    };
    // 记录各装备和餐区到出口的路径（装备和餐区到装备的路径为倒叙）
    public static int[][][] PathMapToExit = new int[][][]
    {
        new int[][]
        {
            new int[]{7,2,3},new int[]{8,2,3},new int[]{9,2,3},new int[]{10,3},new int[]{11,3},new int[]{9,2,3}
        },
        new int[][]
        {
            new int[]{9,6,11},new int[]{8,6,11},new int[]{7,6,11},new int[]{5,6,11},new int[]{14,11},new int[]{13,11},new int[]{12,11},new int[]{10,11},new int[]{14,11},new int[]{13,11},new int[]{12,11},new int[]{10,11}
        },
        new int[][]
        {
            new int[]{7,11},new int[]{8,11},new int[]{9,11},new int[]{10,11},new int[]{12,11},new int[]{13,11},new int[]{14,18},new int[]{15,18},new int[]{16,18},new int[]{17,18},new int[]{19,18},new int[]{20,18} ,new int[]{14,18},new int[]{15,18},new int[]{16,18},new int[]{17,18},new int[]{19,18},new int[]{20,18}
        },
        new int[][]
        {
            new int[]{1,4},new int[]{6,2,3,4},new int[]{7,2,3,4},new int[]{8,2,3,4},new int[]{12,3,4},new int[]{13,3,4},new int[]{14,3,4},new int[]{15,3,4},new int[]{16,3,4},new int[]{15,3,4},new int[]{18,3,4},new int[]{19,4},new int[]{20,4},new int[]{21,4},new int[]{22,4},new int[]{23,4},new int[]{24,4},new int[]{25,4},new int[]{0,4},new int[]{21,4},new int[]{22,4},new int[]{23,4},new int[]{24,4},new int[]{25,4},
        },
    };
    // 装备发生队列 每个房间刷的何种装备
    public static int[][] EquipmentOccurQueue = new int[][]
    {
        new int[]{2,1,3,4},
        new int[]{5,6,7,8},
        new int[]{9,10,11,12},
        new int[]{1,9,10,11},
        new int[]{5,8,4,2},
    };

    /// <summary>
    /// It holds the same five rows of four values as EquipmentOccurQueue but is a separate array,
    /// so editing one leaves the other unchanged.
    /// </summary>
    public static int[][] EquipmentOccurQueueNew = new int[][]
    {
        new int[]{2, 1, 3, 4},
        new int[]{ 5, 6, 7, 8},
        new int[]{9, 10, 11, 12},
        new int[]{1, 9, 10, 11},
        new int[]{5, 8, 4, 2},
    };

    /// <summary>
    /// 家具soldstate为1和2是设备，当值为1时该格子打钩（可以放置设备）
    /// 值为2时为空置格子（不能放置设备）
    /// 值为0时为非设备家具
    /// </summary>
    public static int[][] EquipmentLayout = new int[][] 
    {
        new int[]{0,0,0,0,0,0},
        new int[]{0,0,1,1,0,0,1,1,0,0,1,1},
        new int[]{0,0,1,1,2,2,0,0,1,1,2,2,0,0,1,1,2,2},
        new int[]{3,0,0,0,0,0,0,1,1,3,3,2,2,2,2,1,1,3,3,2,2,1,1,3}
    };

    /// <summary>
    /// Each row is a reordering of the slot indices 0 to n-1, where n is 6, 12, 18 or 24. Every
    /// index appears exactly once. A row that drops or repeats an index would skip or duplicate a
    /// slot for any caller that walks the row.
    /// </summary>
    public static int[][] NewEquipmentSequence = new int[][]
    {
        // 每行6个家具
        new int[]{0,1,2,3,4,5},
        // 每行12个家具
        new int[]{0,1,4,5,8,9,2,3,6,7,10,11},
        // 每行18个家具
        new int[]{ 0,1,6,7,12,13,2,3,8,9,14,15,4,5,10,11,16,17 },
        // 每行24个家具
        new int[]{ 1,2,3,4,5,6,11,12,13,14,19,20,7,8,15,16,21,22,9,10,17,18,23,0 },
    };

    // 等待队列文本显示绑定（从0个等待顾客到20个等待顾客）
    public static int[] WaitLineDisplayText = new int[]
    {
        0,0,10,25,35,55,70,90,110,135,160,190,220,255,300,340,360,445,505,575,650
    };

    // 1倍速度下的新客到来总间隔时间的每增加一级的增加值
    public static int[] NewComeFrequencyLevelTransfer = new int[]
    {
        0,1,4,5,7,9,10,12,13,15,16,18,20
    };

    // 饮料机数量
    public static int[] EnergyDrinkLevelTransfer = new int[]
    {
        0,1,5,7,10
    };

    // 空调数量
    public static int[] AirConditionLevelTransfer = new int[]
    {
        0,1,10,15,20
    };

    // 厕所数量
    public static int[] BathRoomLevelTransfer = new int[]
    {
        0,1,4,6,8
    };

    /// <summary>
    /// These are compile-time constants, so any expression built from them is folded where it is
    /// used. Changing a value takes effect only after the code that uses it is rebuilt.
    /// </summary>
    public const float BaseRunSpeed = 5;
    public const float BaseWalkSpeed = 2.4f;
    public const float CustomerBodySize = 1.7f;
    public const float ClickSpeedUpTime = 0.28f;
    public const float ClickSpeedUpRate = 1.5f;
    /// <summary>
    /// DoubleBonusFirstADOccurTime (10) is much shorter than DoubleBonusADGapTime (180), so the
    /// first occurrence comes far sooner than the later gaps.
    /// </summary>
    public const float DoubleBonusFirstADOccurTime = 10;
    public const float DoubleBonusADGapTime = 180;
    public const float FloatingBonusADGapTime = 100;
    public const float FloatingBonusADOccurLastTime = 30;
    public const float DoubleExpEffectLastTime = 90;
    public const float DoubleGoldEffectLastTime = 90;
    public const float DoubleSpeedEffectLastTime = 90;
    public const float FloatingBonusGoldEquipTime = 300;
    /// <summary>
    /// MinOffLineTime (180) must stay below MaxOffLineTime (3600) for the pair to describe a valid
    /// range.
    /// </summary>
    public const float MinOffLineTime = 180;
    public const float OffLineRewardRate = 0.05f;
    public const float MaxOffLineTime = 3600;

    /// <summary>
    /// 各个世界的金钱产出速率
    /// </summary>
    public static readonly float[] WorldMultiRateList = new float[5]
    {
        1,5,10,100,500
    };

    /// <summary>
    /// 各个世界的金钱产出速率 新版
    /// </summary>
    public static readonly float[] WorldMultiRateNewList = new float[5]
    {
        1,5,25,125,625
    };

    /// <summary>
    /// 各个世界的成本倍率 新版
    /// </summary>
    public static readonly float[] WorldMultiOutcomeRateList = new float[5]
    {
        1,20,400,8000,16000
    };

    /// <summary>
    /// This list has the same five-entry, world-ordered layout as the rate lists, but no getter is
    /// defined for it here. A caller must index it as world number minus one itself.
    /// </summary>
    public static readonly float[] WorldInitialGoldList = new float[5]
    {
        0,1000,20000,100000,200000
    };
    // 世界数量
    public const int WorldCount = 5;
    //各个世界解锁需要上一个世界达到的等级
    public static readonly int[] WorldUnlockLevelOfPrevious = new int[4]
    {
        20,30,40,50
    };
    // 签到每天奖励的钻石
    public static readonly int[] SignInGemReward = new int[7]
    {
        10,20,30,40,50,60,70
    };
    // 转盘奖励概率
    public static readonly int[] TurnTableProbability = new int[6]
    {
        1,20,20,9,10,40
    };
    // 转盘奖励内容
    public static readonly int[][] TurnTableRewards = new int[][]
    {
        new int[]{2,100},new int[]{1,240},new int[]{2,20},new int[]{2,50},new int[]{1,360},new int[]{2,10}
    };
    // 每次宣传视频给的钻石
    public const int EachADGemReward = 10;

    // 记录类型为key的值是每个类型顾客的移速和金额
    /// <summary>
    /// 类型、移速、吃面价格、依次获得的装备
    /// </summary>
    public static readonly Dictionary<int, CustomerClass> CustomerTable = new Dictionary<int, CustomerClass>
    {
        {1, new CustomerClass(1,0,0,1,0,0)},
        {2, new CustomerClass(2,0,0,1,0,0)},
        {3, new CustomerClass(3,0,0,1,0,0)},
        {4, new CustomerClass(4,0.1f,0,1,20,5)},
        {5, new CustomerClass(5,0,0.1f,1,30,5)},
        {6, new CustomerClass(6,0.2f,0,2,40,5)},
        {7, new CustomerClass(7,0,0.2f,2,60,5)},
        {8, new CustomerClass(8,0.3f,0,3,100,10)},
        {9, new CustomerClass(9,0,0.3f,3,120,10)},
        {10, new CustomerClass(10,0.4f,0,4,160,10)},
        {11, new CustomerClass(11,0,0.4f,4,160,10)},
        {12, new CustomerClass(12,0.5f,0,5,200,10)},
        {13, new CustomerClass(13,0,0.5f,5,200,10)},
    };

    // 使用超级钻石的话每次扔球机可以在免费的基础上基础上多扔的游泳环数量最大值
    public const int MaxGemPlusFreeCount = 1;

    // 每级教练室提供的离线收入的倍率
    public const float ManagerExtraOfflineTimPerLevel = 600;

    // 发工资拿钻石升级的钻石花费
    public static readonly int[] ManagerUpgradeGemCostList = new int[12]
    {
        100,110,120,130,140,150,200,250,300,350,400,500
    };

    // 离线时为游泳池的投掷机提供超级钻石的可能性
    public static readonly int[][] GemPlusProbability = new int[][]
    {
        new int[]{20,20},new int[]{30,20},new int[]{40,15},new int[]{50,15},new int[]{60,10},new int[]{70,10},new int[]{80,5},new int[]{90,4},new int[]{100,1},
    };
    /// <summary>
    /// 游泳池线路中点x坐标
    /// </summary>
    public static readonly float[] SwimmingPoolX = new float[]
    {
        -7.54f,-2.66f,2.66f,7.54f
    };
    // 游泳池奖励的钻石列表
    public static readonly int[] SwimRewardGemList = new int[]
    {
        50,20,10,5
    };
    // 游泳池对AI的速度倍率衰退率
    public const float SwimDifficultIncreaseRate = 0.95f;
    // 游泳环对自己的速度倍率增加率
    public const float SwimSelfIncreaseByLevelParameter = 0.997f;
    // 游泳池进入开放状态时间间隔（现为5分钟）
    public const float SwimOpenTimeGap = 5 * 60;
    // 起始游泳环的z坐标
    public const float SwimmingPoolStartZ = -26.21f;
    // 游泳池远端底部z坐标
    public const float SwimmingPoolBottomZ = -23.45f;
    // 游泳池近端顶部z坐标
    public const float SwimmingPoolTopZ = 23.45f;
    // 游泳池线路总宽度
    public const float SwimmingPoolPathWidth = 5.213f;

    // 游泳每次点击增加速度
    public const float SwimClickAccRatePerClick = 0.15f;
    // 游泳点击衰退参数
    public const float SwimClickDecRateParameter = 1.2f;

    // 游泳环类型1速度倍率为玩家提供的原速度倍率
    // 游泳环类型2速度倍率为AI提供的速度倍率
    public const float SwimBasePlayerFinishTime = 30;
    /// <summary>
    /// SwimBaseAIFinishTime (18) is shorter than SwimBasePlayerFinishTime (30), and
    /// SwimAIOffsetTime is a separate 2 on top of the AI value.
    /// </summary>
    public const float SwimBaseAIFinishTime = 18f;
    public const float SwimAIOffsetTime = 2f;


    // 运动装备每多久进行一次等待
    public const float MotionWaitGap = 5;
    // 等待概率
    public const float MotionWaitRate = 0.1f;
    // 等待持续时间
    public const float MotionWaitLast = 4;
    // 运动装备每多久进行一次训练
    public const float MotionTrainGap = 10;
    // 训练概率
    public const float MotionTrainRate = 0.1f;
    // 训练持续时间
    public const float MotionTrainLast = 3;
    // 训练消耗顾客剩余训练时间比例
    public const float MotionTrainCompleteRate = 0.15f;

    // 新手引导
    public const string FTUE_Welcome = "ftue_welcome";
    /// <summary>
    /// Each key is a distinct lowercase string with the ftue_ prefix. Giving two steps the same
    /// string would make them share one identifier.
    /// </summary>
    public const string FTUE_ClickAcc = "ftue_clickacc";
    public const string FTUE_LevelUp = "ftue_levelup";
    public const string FTUE_DoubleBuff = "ftue_doublebuff";
    public const string FTUE_LV3 = "ftue_lv3";
    public const string FTUE_LV4 = "ftue_lv4";
    public const string FTUE_LV5 = "ftue_lv5";
    public const string FTUE_LV6 = "ftue_lv6";
    public const string FTUE_LV20 = "ftue_lv20";

    // 每种评分所需星星数量
    public static readonly int[] SwimRankStarCount = new int[]
    {
        3,3,3,3,3,5,5,5
    };

    /// <summary>
    /// The entries are 1 for the first five positions and 2 from index 5 onward, so the multiplier
    /// doubles at that point.
    /// </summary>
    public static readonly int[] SwimRankGemRewardRate = new int[]
    {
        1,1,1,1,1,2,2,2,2
    };

    // 扩建所需要的金币
    public static readonly float[] ExpandCost = new float[]
    {
        4000,30000,200000
    };

    /// <summary>
    /// 是否使用新的存档
    /// </summary>
    public static bool isNewData = true;
    /// <summary>
    /// PlayerPrefs default of "IsNewData": no A/B group stored yet (the stored values are 0 and 1).
    /// </summary>
    public const int DefaultIsNewData = -1;
    // 计算路径长度方法
    public static float CalcPathLength(Vector3 pStartPoint, Vector3[] pPointList)
    {
        // An empty list returns 0 even though a start point is given, because there is no segment
        // to measure. A null list throws NullReferenceException when Length is read.
        if (pPointList.Length < 1)
        {
            return 0;
        }
        float length = 0;
        // The first segment runs from the start point to the first listed point, so the start
        // point itself is not part of pPointList.
        length += Vector3.Distance(pStartPoint, pPointList[0]);

        // With exactly one point the loop would run zero times anyway, so this check only skips an
        // empty loop.
        if (pPointList.Length >= 2)
        {
            // This sums the distances between each pair of neighbouring points, which is Length -
            // 1 segments. For example, start (0,0,0) with points (3,4,0) and (3,4,12) gives 5 from
            // the first segment plus 12 from this loop, for a total of 17.
            for (int i = 0; i < pPointList.Length - 1; i++)
            {
                length += Vector3.Distance(pPointList[i], pPointList[i + 1]);
            }
        }
        return length;
    }

    // 获取金钱倍率
    public static float GetGoldRate(int pWorldIndex)
    {
        // The world number is 1-based. World 1 reads index 0 and gives 1, and world 5 gives 500.
        // Passing 0 or anything above 5 throws IndexOutOfRangeException.
        return WorldMultiRateList[pWorldIndex - 1];
    }

    //  获取金钱倍率 新版
    public static float GetIncomeMultiRate(int pWorldIndex)
    {
        // This uses the new income list, where each world is five times the one before. World 3
        // reads index 2 and gives 25, where the old list gives 10.
        return WorldMultiRateNewList[pWorldIndex - 1];
    }

    //  获取成本倍率 新版
    public static float GetOutcomeMultiRate(int pWorldIndex)
    {
        // This uses the same 1-based indexing. World 4 reads index 3 and gives 8000, and only 1 to
        // 5 are valid.
        return WorldMultiOutcomeRateList[pWorldIndex - 1];
    }
}
