/*
 * Sets up and runs the gym scene as a single MonoBehaviour reachable through a static instance.
 * Awake loads saved progress, reads waypoint positions from children of PathPointRoot, and derives
 * capacity, the layout part and the world rates from the data tables. The current part and world
 * select which waypoints are put together into the routes customers walk to enter, to reach a
 * piece of equipment and to leave. Other members swap equipment models on upgrade, attach speed
 * effects to equipment, and drive the offline-reward and gem ad popups. The offline check must run
 * before the panel or the collect methods read the reward it stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;
using DG.Tweening.Core;

public partial class GymSceneManager : MonoBehaviour
{
	// ************************************单例************************************
	private static GymSceneManager instance;
	/// <summary>
	/// Holds the most recently awakened GymSceneManager and is null before any Awake has run, so a
	/// caller in its own Awake depends on script execution order.
	/// </summary>
	public static GymSceneManager Instance
	{
		get { return instance; }
	}
	// ***********************************************************************************
	public SaveData saveData;

	/// <summary>
	/// The steps run in a fixed order. instance is set first so that later code can reach this
	/// object through Instance. saveData must exist before LoadWorld calls its Load. The path
	/// loaders only read scene children, so they can run before it. FitIphoneX needs
	/// TopPanelGameObject and MainCamera to be assigned in the Inspector.
	/// </summary>
	private void Awake()
	{
        instance = this;

        saveData = new SaveData();
        LoadCommonPathPosition();
        LoadPathPositionByPart();
        LoadWorld();
        FitIphoneX();
        // Max levels depend only on table sizes, not on the loaded save.
        RefreshMaxLevels();

        Screen.sleepTimeout = SleepTimeout.NeverSleep; // 不然没操作一段时间会自动息屏

        // NameToLayer returns -1 when no layer has this name, so a missing layer leaves the field
        // at -1 rather than failing here.
        sceneSelectionObjectLayer = LayerMask.NameToLayer("SceneSelectionObject");
        isGymRunning = true;

        // Reset to zero so the count of open popups starts fresh each time the scene loads.
        popUpPanelCount = 0; // 弹窗系统
    }

    /// <summary>
    /// Upper bounds for each upgradable stat, filled by RefreshMaxLevels from the row counts of the
    /// matching DBManager tables.
    /// </summary>
    public int ticketMaxLevel;
    public int speedMaxLevel;
    public int equipmentMaxLevel;
    public int newComeFrequencyMaxLevel;
    public int waitLineCapacityMaxLevel;
    public int totalLevelMaxLevel;
    public int energyDrinkMaxLevel;
    public int airConditionMaxLevel;
    public int bathRoomMaxLevel;

    /// <summary>
    /// Each maximum is a row count read at call time, so calling this again after a table changes
    /// picks up its new size. The first six use the full count, while energy drink, air condition
    /// and bath room subtract one. For example, a ten-row BathRoomTable gives bathRoomMaxLevel 9,
    /// which as a zero-based index is that table's last row.
    /// </summary>
    public void RefreshMaxLevels()
    {
        ticketMaxLevel = DBManager.TicketTable.Count;
        speedMaxLevel = DBManager.SpeedTable.Count;
        equipmentMaxLevel = DBManager.EquipmentTable.Count;
        newComeFrequencyMaxLevel = DBManager.NewComeFrequencyTable.Count;
        waitLineCapacityMaxLevel = DBManager.WaitLineCapacityTable.Count;
        totalLevelMaxLevel = DBManager.TotalLevelTable.Count;
        energyDrinkMaxLevel = DBManager.EnergyDrinkTable.Count - 1;
        airConditionMaxLevel = DBManager.AirConditionTable.Count - 1;
        bathRoomMaxLevel = DBManager.BathRoomTable.Count - 1;
    }

    /// <summary>
    /// Reads the save, then derives the live gym values from it. Each saved level is used as a row
    /// index into its table, so a saved level outside a table's range throws here. The ad timers
    /// and doubling flags are reset on every load, so no doubling bonus carries over into a new
    /// scene load.
    /// </summary>
    void LoadWorld()
    {
        saveData.Load();

        // gymEquipmentLevel holds the count column of the equipment row, not the level itself.
        gymEquipmentLevel = DBManager.EquipmentTable[saveData.EquipmentLevel].count;

        // Capacity is the equipment count capped at 24, the slot count of the largest layout part.
        // The branches below pick the smallest part with enough slots (parts 0 to 3 hold 6, 12, 18
        // and 24). So a count of 10 gives capacity 10 and part 1, and a count of 30 gives capacity
        // 24 and part 3.
        gymCustomerCapacity = gymEquipmentLevel <= 24? gymEquipmentLevel : 24;

        // 新增：根据上限来显示背景
        if (gymCustomerCapacity <= 6)
        {
            CurrentPartIndex = 0;
        }
        else if (gymCustomerCapacity <= 12)
        {
            CurrentPartIndex = 1;
        }
        else if (gymCustomerCapacity <= 18)
        {
            CurrentPartIndex = 2;
        }
        else
        {
            CurrentPartIndex = 3;
        }

        CurrentWorldIndex = saveData.CurrentWorldIndex;
        // CurrentWorldIndex must be set before these rate lookups. The income rate contains the
        // outcome rate as a factor: with an outcome rate of 2 and a world income multiplier of
        // 1.5, currentIncomeRate is 3.
        currentOutcomeRate = ConstDefine.GetOutcomeMultiRate(CurrentWorldIndex);
        currentIncomeRate = ConstDefine.GetIncomeMultiRate(CurrentWorldIndex) * currentOutcomeRate;
        // Queue capacity and the arrival gap come from the saved levels in the same row-index way
        // as the equipment count.
        queueCustomerCapacity = DBManager.WaitLineCapacityTable[saveData.WaitLineCapacityLevel].count;

        newComeCustomerGap = DBManager.NewComeFrequencyTable[saveData.NewComeFrequencyLevel].gap;
        // The accumulators restart at zero, so the ad bonus timers count from scene load.
        ADDoubleBonusOccurAccumulate = 0;
        ADFlotingBonusAccumulate = 0;
        isDoublingSpeed = false;
        isDoubleShowing = false;
        isDoublingExp = false;
        isDoublingGold = false;
        IsFloatShowing = false;
    }

    /// <summary>
    /// Treats any screen more than twice as tall as it is wide as a notched device. For a 1125 by
    /// 2436 portrait screen the ratio is about 2.17, so the top panel's height is doubled, its
    /// width is kept, and the camera moves to a fixed position. A 1080 by 1920 screen gives about
    /// 1.78 and nothing changes.
    /// </summary>
    void FitIphoneX()
    {
        if ((float)Screen.height / Screen.width > 2f)
        {
            // 适配刘海屏幕
            float x = TopPanelGameObject.GetComponent<RectTransform>().sizeDelta.x;
            float y = TopPanelGameObject.GetComponent<RectTransform>().sizeDelta.y;
            TopPanelGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(x, 2 * y);
            MainCamera.transform.position = new Vector3(-49.67f, 41.46f, -25.52f);
        }
    }

    /// <summary>
    /// Parent of every waypoint marker; all positions read from it are local to this transform.
    /// </summary>
    public Transform PathPointRoot;
    public Transform CustomerRootTransform;
    public Transform SceneRootTransform;
    private GameObject currentSceneGameObject;

    public RectTransform CanvasRectTransform;
    public Text GoldText;
    public Transform HUDGoldIconTransform;
    public Transform HUDGemIconTransform;

	public Button LevelUpButton;
    public Image LevelUpProcessBar;
    public Text LevelUpText;

    public Button TicketButton;
    public Text TicketLevelText;
    public Text TicketGoldCostText;

    public Button SpeedButton;
    public Text SpeedLevelText;
    public Text SpeedGoldCostText;

    public Button EquipmentButton;
    public Text EquipmentLevelText;
    public Text EquipmentGoldCostText;

    public Button NewComeFrequencyButton;
    public Text NewComeFrequencyLevelText;
    public Text NewComeFrequencyGoldCostText;

    public Button WaitLineCapacityButton;
    public Text WaitLineCapacityLevelText;
    public Text WaitLineCapacityGoldCostText;

    public Button EnergyDrinkButton;
    public Text EnergyDrinkLevelText;
    public Text EnergyDrinkGoldCostText;

    public Button AirConditionButton;
    public Text AirConditionLevelText;
    public Text AirConditionGoldCostText;

    public Button BathRoomButton;
    public Text BathRoomLevelText;
    public Text BathRoomGoldCostText;

    [Header("商店面板相关")]
    public Button OpenFitnessPanelButton;
    public Button ShopButton;
    public Button CloseFitnessPanelButton;
    public GameObject ShopPanelGameObject;
    public Button ManagerTabButton;
    public Button CustomerTabButton;
    public Button ClubTabButton;
    public GameObject ManagerTabGameObject;
    public GameObject CustomerTabGameObject;
    public GameObject ClubTabGameObject;
    public Sprite TabSelectSprite;
    public Sprite TabUnselectSprite;
    public Color ShopTabActiveColor;

    [Header("签到转盘按钮")]
    public GameObject TurnTableButtonGameObject;
    public GameObject CheckInButtonGameObject;

    [Header("经理面板相关")]
    public Text ManagerDescriptionText;
    public Button ManagerButton;
    public Text ManagerUnlockOrUpgradeText;
    public GameObject ManagerGemGameObject;
    public Text ManagerMultiText;
    public GameObject ManagerMaxLevelGameObject;

    [Header("Others")]
    public Camera MainCamera;
    public GameObject UICanvas;

    /// <summary>
    /// Equipment objects indexed by slot number, the same index used by the equipment position
    /// tables; ReplaceEquipmentWithHighLevel swaps entries in place.
    /// </summary>
    private List<GameObject> equipmentGameObjectList;

    /// <summary>
    /// The Unity null test skips a slot whose object is missing or already destroyed, but an index
    /// outside the list still throws.
    /// </summary>
    public void HideEquipmentByIndex(int pIndex)
    {
        if (equipmentGameObjectList[pIndex])
        {
            equipmentGameObjectList[pIndex].SetActive(false);
        }
    }

    public void ShowEquipmentByIndex(int pIndex)
    {
        if (equipmentGameObjectList[pIndex])
        {
            equipmentGameObjectList[pIndex].SetActive(true);
        }
    }

    /// <summary>
    /// Returns the entry as stored, which can be a destroyed object that compares equal to null.
    /// </summary>
    public GameObject GetEquipmentByIndex(int pIndex)
    {
        return equipmentGameObjectList[pIndex];
    }

    /// <summary>
    /// Chosen in LoadWorld from the capacity; it selects which set of path and equipment positions
    /// every route below uses.
    /// </summary>
    private int CurrentPartIndex;
    [HideInInspector]
    public int CurrentWorldIndex;
    [HideInInspector]
    public float currentOutcomeRate;
    [HideInInspector]
    public float currentIncomeRate;

    private int gymCustomerCapacity;
    private int gymEquipmentLevel;
    private int queueCustomerCapacity;
    /// <summary>
    /// The gap value from the NewComeFrequencyTable row for the saved level.
    /// </summary>
    private float newComeCustomerGap;
    private float newComeCustomerRandom;
    private float newComeCustomerAccumulate;

    private bool isClickSpeedingUp;
    private float clickSpeedUpAccumulate;
    private int clickCount; // 点击计数

    [Header("升级面板相关")]
    public GameObject LevelUpPanelGameObject;
    public Button LevelUpADButton;
    public Button LevelUpCollectButton;
    public Text LevelUpGoldText;
    public GameObject LevelUpADDisableTextGameObject;
    public Button CloseLevelUpPanelButton;
    public GameObject BackLightGameObject;
    public GameObject LevelUpIncludeADObject;
    public GameObject LevelUpExcludeADObject;
    private float ADDoubleBonusOccurAccumulate;  // 看广告双倍奖励出现间隔计时
    private float NextADDoubleBonusGapTime;  // 看广告双倍奖励出现间隔计时
    private float ADFlotingBonusAccumulate;

    public Button OpenSettingPanelButton;
    private float NextADFloatingBonusGapTime;
    public GameObject TopPanelGameObject;

    //负责器材按钮闪烁
    private bool levelUpButtonIsShaking = false;
    [HideInInspector]
    public int popUpPanelCount;
    private int sceneSelectionObjectLayer;


    [Header("SettingPanelRelated")]
    public GameObject SettingPanelGameObject;
    public Button CloseSettingPanelButton;
    public Button SoundOnOffButton;
    public Button ShakeOnOffButton;
    public Sprite SoundActiveSprite;
    public Sprite SoundInactiveSprite;
    public Sprite ShakeActiveSprite;
    public Sprite ShakeInactiveSprite;


	private CameraFilterPack_Drawing_Manga_Flash_Color doubleSpeedEffectController;
    private CameraFilterPack_Drawing_Manga_Flash_Color doubleSpeedEffectController2;

    [Header("Advertisement")]
    public Button ADFloatingButton;
    public Text ADFloatingBonusText;
    public Image ADDoubleProcessImage;

    // ADDouble相关素材
    public Sprite ADDoubleGoldIconImage;
    public Sprite ADDoubleSpeedIconImage;
    public Sprite ADDoubleExpIconImage;
    public Sprite ADDoubleGoldRingImage;
    public Sprite ADDoubleSpeedRingImage;
    public Sprite ADDoubleExpRingImage;
    public GameObject ADMultiTwoGameObject;

    private ADType currentDoubleADType;
    private float ADDoubleBonusSandClock;

    [Header("点击特效相关")]
    public GameObject ClickEffectGameObject;

    [Header("屏幕特效相关")]
    public Transform ScreenEffectPanelTransform;

    [Header("离线奖励相关")]
    public GameObject OffLineRewardPopUpGameObject;
    public Button OffLineMulti3Button;
    public Button OffLineCollectButton;
    public Text OffLineRewardText;
    public Button OffLineRewardCloseButton;
    public GameObject OffLineADNotAvailableGameObject;
    public GameObject OffLineBackLightGameObject;

    [Header("FTUE相关")]
    public FTUEMaskPanelController FTUEMaskPanelController;

    [Header("世界选择相关")]
    public Button OpenWorldSelectionPanelButton;
    public GameObject WorldSelectionPanelGameObject;
    public Button CloseWorldSelectionPanelButton;

    [Header("成就面板相关")]
    public Button AchievementPanelButton;
    public GameObject AchievementPanelGameObject;

    [Header("奖励确认弹窗相关")]
    public Button ADDoubleBonusButton;
    public Text DoubleBonusCountingDownText;
    public GameObject RewardConfirmPanelGameObject;
    public Text RewardPanelTitleText;
    public Text RewardDescriptionText;
    public GameObject DoubleGoldCenterGameObject;
    public GameObject DoubleExpCenterGameObject;
    public GameObject DoubleSpeedCenterGameObject;
    public Button CloseRewardConfirmPanelButton;
    public Button RewardPanelWatchADButton;
    public Button RewardPanelCancelButton;
    public GameObject RewardConfirmBackLightGameObject;
    public GameObject RewardPanelIncludeADObject;
    public GameObject RewardPanelExcludeADObject;

    [Header("跑动车辆相关")]
    public Transform CarContainerTransform;

    [Header("双倍经验特效相关")]
    public GameObject DoubleExpEffectGameObject;
    // 环绕车辆路径上的4个点
    private Vector3 carPosition1;
    private Vector3 carPosition2;
    private Vector3 carPosition3;
    private Vector3 carPosition4;

    [Header("切换世界遮罩相关")]
    public Image ChangeWorldMaskImage;
    public Image ChangeWorldIconImage;

    [Header("钻石相关")]
    public Text GemText;
    public Button GemPlusButton;

    [Header("前置特效层")]
    public Transform ScreenEffectFrontTransform;

    [Header("经理相关")]
    public GameObject ManagerManGameObject;

    [Header("钻石福袋相关")]
    public GameObject GemPlusPanelGameObject;
    public Button GemPlusCloseButton;
    public Text GemPlusADNotAvailableText;
    public Button GemPlusADButton;
    public Text GemPlusFreeCountText;
    public Text GemPlusRevoerTimeText;
    public GameObject GemPlusBackLightGameObject;

    private int gemPlusRemainTime;

    [Header("评分引导相关")]
    public GameObject RatingPanelGameObject;
    public Button RatingPanelCloseButton;
    public Button RatingPanelYesButton;
    public Button RatingPanelNoButton;

    [Header("红点相关")]
    public GameObject GemPlusRedPointGameObject;
    public GameObject CheckInRedPointGameObject;
    public GameObject TurnTableRedPointGameObject;
    public GameObject WorldSelectionRedPointGameObject;
    public GameObject ShopButtonRedPointGameObject;
    public GameObject ClubRedPointGameObject;

    [Header("3D顾客相关")]
    public Transform ModelCustomerRootTransform;

    [Header("切换游泳场馆相关")]
    public GameObject GymUIGroupGameObject;
    public GameObject SwimUIGroupGameObject;
    public GameObject SwimmingPoolRootGameObject;
    public GameObject SwimmingPoolWinnerPlane;
    public GameObject SwimCameraGameObject;
    public GameObject SwimNeedHideGameObject;
    public GameObject SwimCelebrationEffectGameObject;
    public GameObject SwimPlayerSwimLineIndicatorGameObject;

    [Header("游泳馆相关")]
    public Button SwimBackButton;
    public Text SwimCenterMessageText;
    public GameObject SwimBottomMessageGameObject;
    public Button SwimClickAccFullScreenButton;
    public Text SwimOpenTimeCountDownText;
    public GameObject SwimCountDownGameObject;
    public Image SwimProcessImage;
    public GameObject SwimLockGameObject;
    private Material swimHouseMaterial;

    [Header("游泳馆结算界面")]
    public GameObject SwimPriceGivingPopupGameObject;
    public Text SwimPriceGivingDescriptionText;

    public Image CurrentRankImage;
    public Image NextRankImage;
    public GameObject[] EmptyStarGameObjectList;
    public GameObject[] StarGameObjectList;
    public Text CurrentRankText;
    public Text NextRankText;
    public Text MaxRankStarText;
    public Sprite[] SwimRankImageList;

    public GameObject[] SwimRankFrameOutLineGameObjectList;
    public Text[] SwimPlayerNameList;
    public GameObject[] SwimRankStarGameObjectList;
    public GameObject[] SwimRankStarChangeGameObjectList;
    public Text[] SwimRankGemChangeTextList;
    public GameObject[] SwimRankGemGameObjectList;
    public Button SwimPriceGivingCloseButton;
    public Button SwimPriceGivingADButton;
    public Text SwimPriceGivingADNotAvailableText;

    [Header("顾客情绪相关")]
    public Sprite MotionDisappointSprite;
    public Sprite MotionEngrySprite;
    public Sprite MotionFightingSprite;
    public Sprite MotionHappySprite;
    public Sprite MotionHeartSprite;
    public Sprite MotionImPatientSprite;

    [Header("门口人数牌相关")]
    public TextMesh WaitLinePlateText;

    [Header("三大按钮流光效果")]
    public GameObject TicketFlowLightGameObject;
    public GameObject SpeedFlowLightGameObject;
    public GameObject EquipmentFlowLightGameObject;

    [Header("主线任务面板")]
    public TaskPanelController MainTaskPanelController;

    [Header("成就面板")]
    public AchievementPanelController AchievementManager;
    public GameObject AchievementRedPointGameObject;

    [HideInInspector]
    public List<CustomerController> queueCustomerList;
    private List<CustomerController> gymCustomerList; // 所有场内的顾客
    private List<CustomerController> outGymCustomerList;
    private List<int> emptyEquipmentList;
    /// <summary>
    /// Both tables are indexed first by layout part (0 to 3) and then by point or slot; they are
    /// filled in LoadPathPositionByPart.
    /// </summary>
    private Vector3[][] pathPositionList;
    private Vector3[][] equipmentPositionList;
    /// <summary>
    /// Positions with a _world5 suffix replace their plain counterparts when CurrentWorldIndex is
    /// 5.
    /// </summary>
    private Vector3 newComeStartPosition;
    private Vector3 newComeStartPosition_world5;
    private Vector3 enterGymPosition;
    private Vector3 exitGymPosition;
    private Vector3 exitGymPosition1;
    private Vector3 exitGymPosition2;
    private Vector3 exitGymPosition3;
    private Vector3 exitGymPosition3_world5;
    private Vector3 waitLineCornerPosition;
    private Vector3 waitLineCornerPosition_world5;

    private bool isGymRunning;  // 新增：控制暂停

    [HideInInspector]
    public bool IsFloatShowing;
    [HideInInspector]
    public bool isDoublingSpeed;
    private bool isDoubleShowing;
    private bool isDoublingExp;
    private bool isDoublingGold;

    private bool swimmingPoolIsOpen;
    public enum SwimmingPoolStatus { CountingDown, Racing, End }
    private SwimmingPoolStatus swimmingPoolStatus;
    private float swimCountDown;
    private int swimCountDownInteger;
    private CustomerSwimController swimPlayerController;
    [HideInInspector]
    public int swimFinishRaceCount;
    [HideInInspector]
    public int swimPlayerRank = -1;
    private List<CustomerSwimController> swimCustomerList = new List<CustomerSwimController>();
    private List<GameObject> swimWatchCustomerList = new List<GameObject>();
    private int swimPlayerIndex;
    private float swimTimeToNextOpen;
    private int swimBonusGem;
    // 商店用到的
    private GameObject airConditionerGameObject;
    private GameObject bathRoomGameObject;
    private GameObject energyDrinkGameObject;
    // The total level at which each facility can be bought (announced by the level-5 tutorial).
    private int energyDrinkUnlockLevel = 5;
    private int airConditionUnlockLevel = 5;
    private int bathRoomUnlockLevel = 5;
    /// <summary>
    /// Keyed by equipment slot, so each slot carries at most one speed effect.
    /// </summary>
    private Dictionary<int, GameObject> doubleSpeedEffectDic = new Dictionary<int, GameObject>();
    private List<int> currentCustomerIndexList = new List<int>();
    // The gym floor, so a tap's effect lands where the tap hits it.
    private Plane clickPlane = new Plane(Vector3.up, Vector3.zero);

    private int swimReward;
    private float floatingBonusGold;
    private bool alreadyShowOffLineReward;
    /// <summary>
    /// Set by CheckNeedShowOffLineRewardByWorld and read by the offline panel and both collect
    /// methods; nothing here clears it after collection.
    /// </summary>
    private float offLineBaseReward;

    /// <summary>
    /// Reads each marker's position from a fixed child path under PathPointRoot. Transform.Find
    /// returns null for a missing child, so a renamed or removed marker makes this throw a
    /// NullReferenceException during Awake.
    /// </summary>
    private void LoadCommonPathPosition()
    {
        newComeStartPosition = PathPointRoot.Find("WaitingLine/NewBorn").localPosition; // 指的是刚来时候尚未入排的newborn
        newComeStartPosition_world5 = PathPointRoot.Find("WaitingLine/NewBorn_world5").localPosition;
        exitGymPosition = PathPointRoot.Find("ExitGym").localPosition;
        exitGymPosition1 = PathPointRoot.Find("ExitGym1").localPosition;
        exitGymPosition2 = PathPointRoot.Find("ExitGym2").localPosition;
        exitGymPosition3 = PathPointRoot.Find("ExitGym3").localPosition;
        exitGymPosition3_world5 = PathPointRoot.Find("ExitGym3_world5").localPosition;
        enterGymPosition = PathPointRoot.Find("EnterGym").localPosition;
        waitLineCornerPosition = PathPointRoot.Find("WaitingLine/WaitLineCorner1").localPosition;
        waitLineCornerPosition_world5 = PathPointRoot.Find("WaitingLine/WaitLineCorner_world5").localPosition;

        carPosition1 = PathPointRoot.Find("CarPoint1").localPosition;
        carPosition2 = PathPointRoot.Find("CarPoint2").localPosition;
        carPosition3 = PathPointRoot.Find("CarPoint3").localPosition;
        carPosition4 = PathPointRoot.Find("CarPoint4").localPosition;
    }

    /// <summary>
    /// Builds four layout parts, each with path points named partN/0, partN/1 and so on, and
    /// equipment slots named partN/e0, partN/e1 and so on. The path and slot counts are 12 and 6,
    /// 15 and 12, 22 and 18, and 26 and 24. The slot counts match the capacity thresholds in
    /// LoadWorld. Path indices in ConstDefine's path maps must stay below each part's path count.
    /// </summary>
    private void LoadPathPositionByPart()
    {
        pathPositionList = new Vector3[4][];
        equipmentPositionList = new Vector3[4][];

        pathPositionList[0] = new Vector3[12];
        equipmentPositionList[0] = new Vector3[6];

        for (int i = 0; i < 12; i++)
        {
            pathPositionList[0][i] = PathPointRoot.Find("part0/" + i.ToString()).localPosition;
        }

        for (int i = 0; i < 6; i++)
        {
            equipmentPositionList[0][i] = PathPointRoot.Find("part0/e" + i.ToString()).localPosition;
        }

        pathPositionList[1] = new Vector3[15];
        equipmentPositionList[1] = new Vector3[12];

        for (int i = 0; i < 15; i++)
        {
            pathPositionList[1][i] = PathPointRoot.Find("part1/" + i.ToString()).localPosition;
        }

        for (int i = 0; i < 12; i++)
        {
            equipmentPositionList[1][i] = PathPointRoot.Find("part1/e" + i.ToString()).localPosition;
        }

        pathPositionList[2] = new Vector3[22];
        equipmentPositionList[2] = new Vector3[18];

        for (int i = 0; i < 22; i++)
        {
            pathPositionList[2][i] = PathPointRoot.Find("part2/" + i.ToString()).localPosition;
        }

        for (int i = 0; i < 18; i++)
        {
            equipmentPositionList[2][i] = PathPointRoot.Find("part2/e" + i.ToString()).localPosition;
        }


        pathPositionList[3] = new Vector3[26];
        equipmentPositionList[3] = new Vector3[24];

        for (int i = 0; i < 26; i++)
        {
            pathPositionList[3][i] = PathPointRoot.Find("part3/" + i.ToString()).localPosition;
        }

        for (int i = 0; i < 24; i++)
        {
            equipmentPositionList[3][i] = PathPointRoot.Find("part3/e" + i.ToString()).localPosition;
        }
    }

    /// <summary>
    /// Replaces the model in one equipment slot with the prefab for a higher level and moves its
    /// current user over to it. The type comes from the world's occurrence queue, with
    /// CurrentWorldIndex used one-based, through layout row 3 whatever the current part. The prefab
    /// path is the type's prefix plus the level, so a barbell at level 2 loads
    /// Prefabs/Equipment/barbell_2.
    /// </summary>
    private void ReplaceEquipmentWithHighLevel(int pEquipmentIndex, int pUpgradeLevel)
    {
        EquipmentType equipmentType = (EquipmentType)ConstDefine.EquipmentOccurQueue[CurrentWorldIndex - 1][ConstDefine.EquipmentLayout[3][pEquipmentIndex]];
        // Unity's Destroy takes effect at the end of the frame, so the old object can still be
        // read below for its parent, position, rotation and active state.
        Destroy(equipmentGameObjectList[pEquipmentIndex]);
        GameObject currentEquipmentGameObject = Instantiate(Resources.Load(GetPrefabNameByEquipmentType(equipmentType) + pUpgradeLevel.ToString())) as GameObject;
        // Passing false keeps the prefab's local values, so the position and rotation copied below
        // are relative to the same parent as the old object.
        currentEquipmentGameObject.transform.SetParent(equipmentGameObjectList[pEquipmentIndex].transform.parent, false);

        // Finds the customer using this slot, only for the types whose animation depends on the
        // equipment object; the first match wins.
        CustomerController customerController = null;
        switch (equipmentType)
        {
            case EquipmentType.BarBell:
            case EquipmentType.KettleBell:
            case EquipmentType.HulaHoop:
            case EquipmentType.PecDesk:
            case EquipmentType.AbWheel:
            case EquipmentType.BoxingBag:
                foreach (CustomerController customer in gymCustomerList)
                {
                    if(customer.CurrentEquipmentIndex == pEquipmentIndex)
                    {
                        customerController = customer;
                        break;
                    }
                }
                break;
            default:
                break;
        }
        // These four types are held on the customer's body, so the carried copy is swapped for the
        // new level as well.
        switch (equipmentType)
        {
            case EquipmentType.BarBell:
            case EquipmentType.KettleBell:
            case EquipmentType.HulaHoop:
            case EquipmentType.AbWheel:
                if (customerController)
                {
                    customerController.ReplaceEquipmentOnBodyWithLevel(pUpgradeLevel);
                }
                break;
            default:
                break;
        }

        if (equipmentType == EquipmentType.BarBell)
        {
            // A barbell keeps the old x and z but gets a fixed height of 0.72 instead of the old
            // y.
            currentEquipmentGameObject.transform.localPosition = new Vector3(equipmentGameObjectList[pEquipmentIndex].transform.localPosition.x, 0.72f, equipmentGameObjectList[pEquipmentIndex].transform.localPosition.z);
        }
        else
        {
            currentEquipmentGameObject.transform.localPosition = equipmentGameObjectList[pEquipmentIndex].transform.localPosition;
        }

        if (equipmentType == EquipmentType.PecDesk) // 如果是升级geopress
        {
            if (customerController)
            {
                // 给顾客下达指令
                customerController.EquipmentAnimator = currentEquipmentGameObject.transform.GetComponent<Animator>();
                customerController.EquipmentAnimator.speed = 0f;
            }
        }
        if(equipmentType == EquipmentType.BoxingBag)
        {
            if (customerController)
            {
                // Tweens on the old bag transform are killed before the customer is pointed at the
                // new one, so no tween keeps driving the object being destroyed.
                DOTween.Kill(customerController.EquipmentTransform);
                customerController.EquipmentTransform = currentEquipmentGameObject.transform;
            }
        }
        currentEquipmentGameObject.transform.localRotation = equipmentGameObjectList[pEquipmentIndex].transform.localRotation;
        // Named after its slot index, so slot 7 becomes "7".
        currentEquipmentGameObject.name = pEquipmentIndex.ToString();

        // Visibility is copied from the old object before it is destroyed, so an equipment slot
        // hidden through HideEquipmentByIndex stays hidden after the upgrade.
        currentEquipmentGameObject.SetActive(equipmentGameObjectList[pEquipmentIndex].activeSelf);
        Destroy(equipmentGameObjectList[pEquipmentIndex]);
        equipmentGameObjectList[pEquipmentIndex] = currentEquipmentGameObject;
    }

    /// <summary>
    /// Maps an equipment type to its prefab path prefix under Resources; callers append a level
    /// number.
    /// </summary>
    public string GetPrefabNameByEquipmentType(EquipmentType pEquipmentType)
    {
        switch (pEquipmentType)
        {
            case EquipmentType.BarBell:
                return "Prefabs/Equipment/barbell_";
            case EquipmentType.RunningMachine:
                return "Prefabs/Equipment/runningmachine_";
            case EquipmentType.YogaMat:
                return "Prefabs/Equipment/yogamat_";
            case EquipmentType.Bicycle:
                return "Prefabs/Equipment/bicycle_";
            case EquipmentType.Trampoline:
                return "Prefabs/Equipment/trampoline_";
            case EquipmentType.KettleBell:
                return "Prefabs/Equipment/kettlebell_";
            case EquipmentType.DeclineBench:
                return "Prefabs/Equipment/declinebench_";
            case EquipmentType.HulaHoop:
                return "Prefabs/Equipment/hulahoop_";
            case EquipmentType.PecDesk:
                return "Prefabs/Equipment/pecdesk_";
            case EquipmentType.SingleBar:
                return "Prefabs/Equipment/singlebar_";
            case EquipmentType.AbWheel:
                return "Prefabs/Equipment/abwheel_";
            case EquipmentType.BoxingBag:
                return "Prefabs/Equipment/boxingbag_";
            default:
                return "";
        }
    }

    /// <summary>
    /// Route into the gym from where a customer stands: the start, the waiting-line corner (its
    /// world-5 version in world 5), then the entrance.
    /// </summary>
    public List<Vector3> GetEnterGymPath(Vector3 pStartPosition)
    {
        Vector3 corner = CurrentWorldIndex == 5 ? waitLineCornerPosition_world5 : waitLineCornerPosition;
        return new List<Vector3> { pStartPosition, corner, enterGymPosition };
    }

    /// <summary>
    /// Route from the entrance to a slot: the entrance, the part's path points listed in
    /// ConstDefine.PathMapToEquipment for that part and slot, then the slot itself. For example, if
    /// the map lists points 2 and 5, the route is entrance, point 2, point 5, slot.
    /// </summary>
    public List<Vector3> GetPathToEquipment(int pEquipmentIndex)
    {
        List<Vector3> path = new List<Vector3> { enterGymPosition };
        foreach (int pointIndex in ConstDefine.PathMapToEquipment[CurrentPartIndex][pEquipmentIndex])
        {
            path.Add(pathPositionList[CurrentPartIndex][pointIndex]);
        }
        path.Add(equipmentPositionList[CurrentPartIndex][pEquipmentIndex]);
        return path;
    }

    /// <summary>
    /// Route out of the gym: the slot, the points from PathMapToExit, then the four exit markers in
    /// fixed order, with the last swapped for its world-5 version in world 5. Both routes read
    /// CurrentPartIndex, so they must be built under the same part in which the slot was chosen.
    /// </summary>
    public List<Vector3> GetPathToExit(int pEquipmentIndex)
    {
        List<Vector3> path = new List<Vector3> { equipmentPositionList[CurrentPartIndex][pEquipmentIndex] };
        foreach (int pointIndex in ConstDefine.PathMapToExit[CurrentPartIndex][pEquipmentIndex])
        {
            path.Add(pathPositionList[CurrentPartIndex][pointIndex]);
        }
        path.Add(exitGymPosition);
        path.Add(exitGymPosition1);
        path.Add(exitGymPosition2);
        path.Add(CurrentWorldIndex == 5 ? exitGymPosition3_world5 : exitGymPosition3);
        return path;
    }

    /// <summary>
    /// Returns early if the slot already has an effect, so repeated calls never stack effects. The
    /// effect is parented to the slot's current object with local values kept, so it follows that
    /// object.
    /// </summary>
    public void ShowDoubleSpeedEffectOnEquipment(int pEquipmentIndex)
    {
        if (doubleSpeedEffectDic.ContainsKey(pEquipmentIndex))
        {
            return;
        }
        GameObject effect = Instantiate(Resources.Load("Prefabs/Effect/DoubleSpeedEffect")) as GameObject;
        effect.transform.SetParent(equipmentGameObjectList[pEquipmentIndex].transform, false);
        doubleSpeedEffectDic.Add(pEquipmentIndex, effect);
    }

    /// <summary>
    /// Removes the entry only if one exists, so calling this on a slot without an effect does
    /// nothing.
    /// </summary>
    public void HideDoubleSpeedEffectOnEquipment(int pEquipmentIndex)
    {
        GameObject effect;
        if (doubleSpeedEffectDic.TryGetValue(pEquipmentIndex, out effect))
        {
            Destroy(effect);
            doubleSpeedEffectDic.Remove(pEquipmentIndex);
        }
    }

    /// <summary>
    /// World 0 measures the time since the app was last closed or sent to the background, a world
    /// index the time since that world was left. Under MinOffLineTime there is no reward;
    /// otherwise the time is capped at the manager's maximum and the base reward is set.
    /// </summary>
    public bool CheckNeedShowOffLineRewardByWorld(int pWorldIndex)
    {
        float offLineSeconds;
        if (pWorldIndex == 0)
        {
            offLineSeconds = TimeManager.Instance.GetOfflineSeconds();
        }
        else
        {
            // For a world index, the leave time is stored as a tick-count string under
            // OffLineTimeTick plus the index. With no stored value the default is the current
            // time, which gives about zero seconds and so no reward. Ticks are 100-nanosecond
            // units, which TimeSpan turns into seconds.
            long leftTick = System.Convert.ToInt64(PlayerPrefs.GetString("OffLineTimeTick" + pWorldIndex.ToString(), System.DateTime.Now.Ticks.ToString()));
            offLineSeconds = (float)new System.TimeSpan(System.DateTime.Now.Ticks - leftTick).TotalSeconds;
        }
        if (offLineSeconds < ConstDefine.MinOffLineTime)
        {
            return false;
        }
        // Worked example: 7200 seconds away with a maximum of 3600 is capped to 3600, and the
        // reward is 3600 times the world's gold earn rate times OffLineRewardRate.
        offLineSeconds = Mathf.Min(offLineSeconds, saveData.GetMaxOfflineTime());
        offLineBaseReward = offLineSeconds * CalculateGoldEarnRate(CurrentWorldIndex) * ConstDefine.OffLineRewardRate;
        return true;
    }

    /// <summary>
    /// Shows the stored base reward and starts two looping tweens that run until killed: an
    /// ad-availability poll and a spinning backlight.
    /// </summary>
    public void ShowOfflineRewardPanel()
    {
        OffLineRewardPopUpGameObject.SetActive(true);
        OffLineRewardText.text = GetNumberStringByValue(offLineBaseReward);
        // Killing tweens on the button first stops any poll left from an earlier showing, so only
        // one poll runs.
        OffLineMulti3Button.DOKill();
        OffLineMulti3Button.interactable = false;
        OffLineADNotAvailableGameObject.SetActive(true);
        // Checks once a second until an ad can be shown, as the level-up panel does.
        Sequence checkSequence = DOTween.Sequence();
        checkSequence.AppendCallback(() =>
        {
            // Once an ad is ready, the button is enabled, and DOKill on the button stops this
            // sequence, since the sequence's target is the button.
            if (TGSDKManager.CouldShowAD(TGSDKManager.OFFLINE_REWARD_MULTI3))
            {
                OffLineMulti3Button.interactable = true;
                OffLineADNotAvailableGameObject.SetActive(false);
                OffLineMulti3Button.DOKill();
            }
        });
        checkSequence.AppendInterval(1f);
        // SetLoops(-1) repeats forever, and SetUpdate(true) runs on unscaled time, so the poll
        // keeps going while Time.timeScale is 0.
        checkSequence.SetLoops(-1).SetUpdate(true).SetTarget(OffLineMulti3Button);
        OffLineBackLightGameObject.transform.DOKill();
        // Incremental loops add 360 degrees on each 4-second pass, turning the backlight at a
        // steady 90 degrees a second.
        OffLineBackLightGameObject.transform.DORotate(new Vector3(0f, 0f, 360f), 4f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).SetTarget(OffLineBackLightGameObject.transform);
        CounterManager.SendEvent(CounterEventType.ADButtonShow_OffLineMulti3);
        // Marks that the offline panel has been shown in this scene.
        alreadyShowOffLineReward = true;
    }

    /// <summary>
    /// Pays the base reward once, with the effect starting from the collect button.
    /// </summary>
    public void ClickOffLineCollectButton()
    {
        OffLineRewardPopUpGameObject.SetActive(false);
        ShowAddGoldEffectAtPosition(OffLineCollectButton.transform.position, offLineBaseReward);
    }

    /// <summary>
    /// Pays three times the base reward, with the effect starting from the ad button; a base of
    /// 1200 pays 3600.
    /// </summary>
    public void CompleteOffLineMulti3()
    {
        OffLineRewardPopUpGameObject.SetActive(false);
        ShowAddGoldEffectAtPosition(OffLineMulti3Button.transform.position, offLineBaseReward * 3);
    }

    /// <summary>
    /// The button and the notice mirror current ad availability; the show event is sent on every
    /// call, including the recheck after each reward.
    /// </summary>
    public void CheckGemPlusPopupButton()
    {
        bool couldShowAD = TGSDKManager.CouldShowAD(TGSDKManager.GEM_PLUS);
        GemPlusADButton.interactable = couldShowAD;
        GemPlusADNotAvailableText.gameObject.SetActive(!couldShowAD);
        CounterManager.SendEvent(CounterEventType.ADButtonShow_GemPlus);
    }

    /// <summary>
    /// Grants EachADGemReward gems with an effect from the ad button, then rechecks so the button
    /// shows whether another ad is ready.
    /// </summary>
    public void GetGemPlusReward()
    {
        ShowAddGemEffectAtPosition(GemPlusADButton.transform.position, ConstDefine.EachADGemReward);
        CheckGemPlusPopupButton();
    }
}
