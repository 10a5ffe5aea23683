/*
 * Builds the gym scene inside one Engine.Load call. It creates the root objects with the game's
 * components and sets some fields by hand (canvas, camera, panel controllers, the wheel's free
 * button). SceneKit.Fill then creates blank objects for every serialized field still null on the
 * collected components. After filling, the PanelChildren table reparents those objects under their
 * panels, HiddenAtLoad deactivates popups, and the check-in and wheel clicks are wired. The order
 * matters: Fill keeps the hand-set fields because it fills only nulls, and reparenting and wiring
 * need the objects Fill made. Path points and placeholder prefabs finish the load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GymHost.SceneKit;

namespace GymHost
{
    /// <summary>
    /// Builds the gym scene as its Unity scene file would have: the root objects with the game's
    /// components, the panels with their controllers, the Inspector's fields and clicks, the path
    /// points and the placeholder prefabs. Blank objects only; nothing is drawn.
    /// </summary>
    public static class GymScene
    {
        /// <summary>
        /// Element counts that Fill uses for serialized arrays with these names; any other array
        /// gets the default in Length. For example, "CustomerButtonList" receives 10 buttons named
        /// CustomerButtonList0 to CustomerButtonList9.
        /// </summary>
        private static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
        {
            { "gettedGOs", 7 }, { "rewardText", 7 }, { "bounds", 6 }, { "RewardTextList", 6 },
            { "CustomerCircleImageList", 10 }, { "CustomerButtonList", 10 },
            { "SwimRankImageList", 9 }, { "StarGameObjectList", 5 }, { "EmptyStarGameObjectList", 5 },
            { "SwimRankFrameOutLineGameObjectList", 4 }, { "SwimPlayerNameList", 4 }, { "SwimRankGemChangeTextList", 4 },
            { "SwimRankGemGameObjectList", 4 }, { "SwimRankStarChangeGameObjectList", 4 }, { "SwimRankStarGameObjectList", 1 },
        };

        /// <summary>
        /// GymSceneManager fields whose objects are deactivated once Fill has run; each must hold
        /// exactly one object, since the loop below uses Single.
        /// </summary>
        private static readonly string[] HiddenAtLoad =
        {
            "OffLineRewardPopUpGameObject", "RewardConfirmPanelGameObject", "ADDoubleBonusButton", "ADMultiTwoGameObject",
            "DoubleBonusCountingDownText", "ADFloatingButton", "DoubleExpEffectGameObject", "SwimUIGroupGameObject",
            "SwimmingPoolRootGameObject", "SwimCameraGameObject", "SwimPriceGivingPopupGameObject", "SwimCelebrationEffectGameObject",
        };

        // What each panel, popup or group holds as its children, as the scene file would: the
        // buttons, texts and marks (fields of the owner) that its code shows, hides and uses with it.
        private static readonly (Type Owner, string Panel, string[] Fields)[] PanelChildren =
        {
            (typeof(GymSceneManager), "GymUIGroupGameObject", new[]
            {
                "LevelUpButton", "LevelUpText", "TicketButton", "TicketLevelText", "TicketGoldCostText", "SpeedButton",
                "SpeedLevelText", "SpeedGoldCostText", "EquipmentButton", "EquipmentLevelText", "EquipmentGoldCostText",
                "TicketFlowLightGameObject", "SpeedFlowLightGameObject", "EquipmentFlowLightGameObject",
                "OpenFitnessPanelButton", "ShopButton", "TurnTableButtonGameObject", "CheckInButtonGameObject",
                "OpenWorldSelectionPanelButton", "AchievementPanelButton", "MainTaskPanelController", "SwimCountDownGameObject",
                "SwimOpenTimeCountDownText", "SwimProcessImage", "SwimLockGameObject", "ADDoubleBonusButton",
                "DoubleBonusCountingDownText", "ADMultiTwoGameObject", "ADDoubleProcessImage", "ADFloatingButton",
            }),
            (typeof(GymSceneManager), "ADFloatingButton", new[] { "ADFloatingBonusText" }),
            (typeof(GymSceneManager), "GemPlusButton", new[] { "GemPlusRedPointGameObject" }),
            (typeof(GymSceneManager), "ShopButton", new[] { "ShopButtonRedPointGameObject" }),
            (typeof(GymSceneManager), "CheckInButtonGameObject", new[] { "CheckInRedPointGameObject" }),
            (typeof(GymSceneManager), "TurnTableButtonGameObject", new[] { "TurnTableRedPointGameObject" }),
            (typeof(GymSceneManager), "OpenWorldSelectionPanelButton", new[] { "WorldSelectionRedPointGameObject" }),
            (typeof(GymSceneManager), "AchievementPanelButton", new[] { "AchievementRedPointGameObject" }),
            (typeof(GymSceneManager), "SwimUIGroupGameObject", new[]
            {
                "SwimBackButton", "SwimCenterMessageText", "SwimBottomMessageGameObject", "SwimClickAccFullScreenButton",
            }),
            (typeof(GymSceneManager), "LevelUpPanelGameObject", new[]
            {
                "LevelUpADButton", "LevelUpCollectButton", "LevelUpGoldText", "LevelUpADDisableTextGameObject",
                "CloseLevelUpPanelButton", "BackLightGameObject", "LevelUpIncludeADObject", "LevelUpExcludeADObject",
            }),
            (typeof(GymSceneManager), "OffLineRewardPopUpGameObject", new[]
            {
                "OffLineMulti3Button", "OffLineCollectButton", "OffLineRewardText", "OffLineRewardCloseButton",
                "OffLineADNotAvailableGameObject", "OffLineBackLightGameObject",
            }),
            (typeof(GymSceneManager), "RewardConfirmPanelGameObject", new[]
            {
                "RewardPanelTitleText", "RewardDescriptionText", "DoubleGoldCenterGameObject", "DoubleExpCenterGameObject",
                "DoubleSpeedCenterGameObject", "CloseRewardConfirmPanelButton", "RewardPanelWatchADButton", "RewardPanelCancelButton",
                "RewardConfirmBackLightGameObject", "RewardPanelIncludeADObject", "RewardPanelExcludeADObject",
            }),
            (typeof(GymSceneManager), "GemPlusPanelGameObject", new[]
            {
                "GemPlusCloseButton", "GemPlusADNotAvailableText", "GemPlusADButton", "GemPlusFreeCountText",
                "GemPlusRevoerTimeText", "GemPlusBackLightGameObject",
            }),
            (typeof(GymSceneManager), "RatingPanelGameObject", new[] { "RatingPanelCloseButton", "RatingPanelYesButton", "RatingPanelNoButton" }),
            (typeof(GymSceneManager), "SettingPanelGameObject", new[] { "CloseSettingPanelButton", "SoundOnOffButton", "ShakeOnOffButton" }),
            (typeof(GymSceneManager), "WorldSelectionPanelGameObject", new[] { "CloseWorldSelectionPanelButton" }),
            (typeof(GymSceneManager), "ShopPanelGameObject", new[]
            {
                "CloseFitnessPanelButton", "ManagerTabButton", "CustomerTabButton", "ClubTabButton",
            }),
            (typeof(GymSceneManager), "ClubTabButton", new[] { "ClubRedPointGameObject" }),
            (typeof(GymSceneManager), "ClubTabGameObject", new[]
            {
                "NewComeFrequencyButton", "NewComeFrequencyLevelText", "NewComeFrequencyGoldCostText", "WaitLineCapacityButton",
                "WaitLineCapacityLevelText", "WaitLineCapacityGoldCostText", "EnergyDrinkButton", "EnergyDrinkLevelText",
                "EnergyDrinkGoldCostText", "AirConditionButton", "AirConditionLevelText", "AirConditionGoldCostText",
                "BathRoomButton", "BathRoomLevelText", "BathRoomGoldCostText",
            }),
            (typeof(GymSceneManager), "ManagerTabGameObject", new[]
            {
                "ManagerDescriptionText", "ManagerButton", "ManagerUnlockOrUpgradeText", "ManagerGemGameObject",
                "ManagerMultiText", "ManagerMaxLevelGameObject",
            }),
            (typeof(GymSceneManager), "SwimPriceGivingPopupGameObject", new[]
            {
                "SwimPriceGivingDescriptionText", "CurrentRankImage", "NextRankImage", "EmptyStarGameObjectList",
                "StarGameObjectList", "CurrentRankText", "NextRankText", "MaxRankStarText", "SwimRankFrameOutLineGameObjectList",
                "SwimPlayerNameList", "SwimRankStarGameObjectList", "SwimRankStarChangeGameObjectList", "SwimRankGemChangeTextList",
                "SwimRankGemGameObjectList", "SwimPriceGivingCloseButton", "SwimPriceGivingADButton", "SwimPriceGivingADNotAvailableText",
            }),
            (typeof(SettingCheat), "CheatButtonPanel", new[]
            {
                "CheatGemButton", "CheatGoldButton", "CheatTotalLevelButton", "CheatPriceButton", "CheatSpeedButton",
                "CheatEquipmentButton", "CheatWaitLineButton", "CheatNewComeFrequencyButton", "CheatEnergyDrinkButton",
                "CheatAirConditionerButton", "CheatBathRoomButton", "CheatManagerButton", "CheatDoubleGoldButton",
                "CheatDoubleSpeedButton", "CheatDoubleExpButton", "CheatClearAllDouble",
            }),
            (typeof(CheckIn), "checkInPop", new[] { "gettedGOs", "claimBtn", "adBtn", "tomorrow", "content", "rewardText", "ADNotAvailableText" }),
            (typeof(TurnTable), "turntableGO", new[]
            {
                "turntable", "fg", "adBtn", "starBtn", "backBtn", "freeCountText", "starText", "ADNotAvailableText",
                "remainTimeText", "bounds", "RewardTextList", "FreeButtonGameObject",
            }),
            (typeof(CustomerTabController), "CurrentLevelProfitGameObject", new[] { "CurrentLevelGoldProfitText", "CurrentLevelExpProfitText" }),
            (typeof(CustomerTabController), "NextLevelProfitGameObject", new[] { "NextLevelGoldProfitText", "NextLevelExpProfitText" }),
        };

        /// <summary>The objects that a field of the owner holds: one, or each of an array's.</summary>
        private static IEnumerable<GameObject> Objects(Component owner, string field)
        {
            // GetField with only a name finds public fields, so each owner, panel and field name
            // in the tables must be a public field of its owner type, or this throws.
            object value = owner.GetType().GetField(field).GetValue(owner);
            // An array yields each element and a single value is wrapped in a one-item array;
            // components give their gameObject. For example, "gettedGOs" yields 7 objects.
            foreach (object item in value as Array ?? new[] { value })
                yield return item as GameObject ?? ((Component)item).gameObject;
        }

        private static int Length(string field)
        {
            // The world selection panel has one entry a world in each of its lists.
            return ArrayLengths.TryGetValue(field, out int n) ? n : 5;
        }

        /// <summary>The local time server the check-in asks, started once for the process.</summary>
        private static readonly Lazy<TimeServer.LocalTimeServer> timeServer = new Lazy<TimeServer.LocalTimeServer>(() => new TimeServer.LocalTimeServer());

        public static GymSceneManager Build()
        {
            // Assigned inside the load callback and returned once Engine.Load has finished.
            GymSceneManager gym = null;
            Engine.Load(() =>
            {
                // Every component made by Root or Panel goes here; Fill walks exactly these, and
                // PanelChildren looks up its owners among them by exact type.
                List<Component> filled = new List<Component>();
                // Root puts the component on a new top-level object with the given name.
                T Root<T>(string name) where T : Component
                {
                    T c = Add<T>(name);
                    filled.Add(c);
                    return c;
                }
                // Panel puts the controller on an existing panel object instead of a new one.
                T Panel<T>(GameObject panel) where T : Component
                {
                    T c = panel.AddComponent<T>();
                    filled.Add(c);
                    return c;
                }

                // GymSceneManager wakes first: its Awake loads the save that the others read.
                gym = Root<GymSceneManager>("GymSceneManager");
                Root<SoundManager>("SoundManager");
                Root<TimeManager>("TimeManager");
                Root<CounterManager>("CounterManager");
                Root<TGSDKManager>("TGSDKManager");
                CheckIn checkIn = Root<CheckIn>("CheckIn");
                // The time server is created the first time any build reaches this line and is
                // then shared by later builds in the process.
                checkIn.TimeServerUrl = timeServer.Value.Url;
                TurnTable turnTable = Root<TurnTable>("TurnTable");
                Root<FPS>("FPS");
                Root<EventSystem>("EventSystem");

                gym.CanvasRectTransform = (RectTransform)Obj("Canvas").transform;
                // The size matches the 1080x1920 screen that Program sets.
                gym.CanvasRectTransform.sizeDelta = new Vector2(1080, 1920);
                gym.ShopTabActiveColor = new Color(1f, 0.8f, 0.2f);

                // Set by hand, so Fill leaves this camera in place instead of making a blank one.
                gym.MainCamera = Add<Camera>("MainCamera");
                gym.MainCamera.transform.position = new Vector3(0, 40, -40);
                gym.MainCamera.transform.rotation = Quaternion.Euler(45, 0, 0);
                gym.MainCamera.gameObject.AddComponent<CameraFilterPack_Drawing_Manga_Flash_Color>();
                gym.MainCamera.gameObject.AddComponent<CameraFilterPack_Drawing_Manga_Flash_Color>();

                // The first-time mask panel starts inactive.
                gym.FTUEMaskPanelController = Panel<FTUEMaskPanelController>(Obj("FTUEMaskPanelController", gym, false));
                gym.MainTaskPanelController = Panel<TaskPanelController>(Obj("MainTaskPanelController", gym));
                // Gives the task panel object an Image, a child Text and a Button, so it can be
                // clicked by name.
                ButtonOn(gym.MainTaskPanelController.gameObject);
                gym.AchievementPanelGameObject = Obj("AchievementPanelGameObject", gym);
                gym.AchievementManager = Panel<AchievementPanelController>(gym.AchievementPanelGameObject);
                gym.WorldSelectionPanelGameObject = Obj("WorldSelectionPanelGameObject", gym);
                Panel<WorldSelectionPanelController>(gym.WorldSelectionPanelGameObject);
                // The shop's three tabs sit in the shop panel.
                gym.ShopPanelGameObject = Obj("ShopPanelGameObject", gym);
                // The three tab objects are parented to the shop panel's transform, so showing or
                // hiding the shop also affects them.
                gym.ManagerTabGameObject = Obj("ManagerTabGameObject", gym.ShopPanelGameObject.transform);
                gym.ClubTabGameObject = Obj("ClubTabGameObject", gym.ShopPanelGameObject.transform);
                gym.CustomerTabGameObject = Obj("CustomerTabGameObject", gym.ShopPanelGameObject.transform);
                CustomerTabController customerTab = Panel<CustomerTabController>(gym.CustomerTabGameObject);
                // The customer image is made under the tab object, and its avatar controller is
                // linked back to the tab.
                customerTab.CustomerImage = Add<RawImage>("CustomerImage", customerTab);
                customerTab.CustomerImage.gameObject.AddComponent<Customer3DAvatarController>().CustomerTabController = customerTab;
                gym.SettingPanelGameObject = Obj("SettingPanelGameObject", gym, false);
                Panel<SettingCheat>(gym.SettingPanelGameObject);

                gym.SwimCountDownGameObject = Obj("SwimCountDownGameObject", gym);
                ButtonOn(gym.SwimCountDownGameObject);
                // Made as a real Button so Fill does not replace it; the move script gets its own
                // rect transform.
                gym.ADFloatingButton = MakeButton("ADFloatingButton", gym);
                gym.ADFloatingButton.gameObject.AddComponent<RandomMoveOnUI>().rectTransform = (RectTransform)gym.ADFloatingButton.transform;
                gym.ClickEffectGameObject = Obj("ClickEffectGameObject", gym);
                gym.ClickEffectGameObject.AddComponent<ParticleSystem>();
                // The text mesh sits on a child of a "WaitLinePlate" object under the manager.
                gym.WaitLinePlateText = Add<TextMesh>("WaitLinePlateText", Obj("WaitLinePlate", gym).transform);
                // The progress bar image is a child of its frame object, both made before Fill.
                gym.LevelUpProcessBar = Add<Image>("LevelUpProcessBar", Obj("LevelUpProcessBarFrame", gym).transform);
                // The field holds the root returned by PathPoints, so Fill leaves it alone.
                gym.PathPointRoot = PathPoints();

                // The wheel's free button sits in the object that hides it once the free spin is used.
                turnTable.FreeButtonGameObject = Obj("FreeButtonGameObject", turnTable);
                // Built before Fill, so the wheel's FreeButtonGameObject and FreeButton fields are
                // already set and kept.
                turnTable.FreeButton = MakeButton("FreeButton", turnTable.FreeButtonGameObject.transform);
                // Runs after all the hand assignments. Non-null fields stay, and components that
                // Fill itself creates are filled too.
                Fill(filled, Length);
                foreach (var (owner, panel, fields) in PanelChildren)
                {
                    // The owner is the first collected component of that exact type. The panel
                    // field must hold exactly one object, because Single throws otherwise.
                    Component component = filled.First(c => c.GetType() == owner);
                    // SetParent with false keeps each child's local position, rotation and scale
                    // rather than its world values.
                    Transform parent = Objects(component, panel).Single().transform;
                    foreach (string field in fields)
                        foreach (GameObject child in Objects(component, field)) child.transform.SetParent(parent, false);
                }
                // The 7 check-in marks start hidden.
                foreach (GameObject mark in checkIn.gettedGOs) mark.SetActive(false);
                // The popups, offers and the pool that the code opens are hidden in the scene.
                foreach (string hidden in HiddenAtLoad) Objects(gym, hidden).Single().SetActive(false);

                // The clicks the Inspector wires to CheckIn and TurnTable.
                Wire(gym.CheckInButtonGameObject, checkIn.OnOpenBtn);
                // closeBtn is not a CheckIn field, so Obj creates a new object with that name
                // under the check-in popup, and Wire gives it a Button and the close handler.
                Wire(Obj("closeBtn", checkIn.checkInPop.transform), checkIn.OnCloseBtn);
                // claimBtn and adBtn are Buttons made by Fill, so listeners go straight onto
                // onClick. Wire is used instead for GameObject fields, which need a Button added
                // first.
                checkIn.claimBtn.onClick.AddListener(checkIn.OnClaimBtn);
                checkIn.adBtn.onClick.AddListener(checkIn.OnAdBtn);
                // Wire adds a Button to the wheel's opening object only if it lacks one, then adds
                // the listener.
                Wire(gym.TurnTableButtonGameObject, turnTable.OnOpenBtn);
                turnTable.backBtn.onClick.AddListener(turnTable.OnBackBtn);
                turnTable.FreeButton.onClick.AddListener(turnTable.OnFreeButton);
                turnTable.adBtn.onClick.AddListener(turnTable.OnAdBtn);

                // Prefabs are registered inside the same load, after the scene objects.
                Prefabs();
            });
            return gym;
        }

        // Queue from NewBorn up to the corner, then along x to the door; machines inside the gym;
        // the exit out past its right side; the car loop around everything.
        private static Transform PathPoints()
        {
            // Top-level root; every point is found or created under it through Child.
            Transform root = Obj("PathPointRoot").transform;
            // Child reuses path segments that already exist, so "WaitingLine" is created once and
            // shared by the four waiting-line points; y is always 0.
            void Point(string path, float x, float z) { Child(root, path).localPosition = new Vector3(x, 0, z); }
            Point("WaitingLine/NewBorn", -20, -30);
            Point("WaitingLine/NewBorn_world5", -24, -30);
            Point("WaitingLine/WaitLineCorner1", -20, -12);
            Point("WaitingLine/WaitLineCorner_world5", -24, -12);
            Point("EnterGym", -2, -12);
            Point("ExitGym", 22, -8);
            Point("ExitGym1", 24, -12);
            Point("ExitGym2", 30, -12);
            Point("ExitGym3", 30, -30);
            Point("ExitGym3_world5", 34, -30);
            Point("CarPoint1", -50, -50);
            Point("CarPoint2", 50, -50);
            Point("CarPoint3", 50, 50);
            Point("CarPoint4", -50, 50);
            // Part p gets pathCounts[p] machine points in rows of 7, spaced 3 apart in x and 5
            // apart in z. For example, part 2 point 15 has i%7 = 1 and i/7 = 2, giving x = 1 + 3 =
            // 4 and z = -10 + 10 = 0.
            int[] pathCounts = { 12, 15, 22, 26 };
            for (int part = 0; part < 4; part++)
            {
                for (int i = 0; i < pathCounts[part]; i++) Point("part" + part + "/" + i, 1 + (i % 7) * 3, -10 + (i / 7) * 5);
                // The "e" points number (p + 1) * 6, from 6 in part 0 to 24 in part 3, in rows of
                // 6 spaced 3.5 apart. For example, e7 lands at x = 2 + 3.5 = 5.5 and z = -8 + 5 =
                // -3.
                for (int i = 0; i < (part + 1) * 6; i++) Point("part" + part + "/e" + i, 2 + (i % 6) * 3.5f, -8 + (i / 6) * 5);
            }
            return root;
        }

        /// <summary>
        /// 12 names, each registered below at levels 1 to 3, which makes 36 prefabs.
        /// </summary>
        private static readonly string[] EquipmentNames =
        {
            "barbell", "runningmachine", "yogamat", "bicycle", "trampoline", "kettlebell",
            "declinebench", "hulahoop", "pecdesk", "singlebar", "abwheel", "boxingbag",
        };

        private static void Prefabs()
        {
            // 5 worlds times 4 parts gives 20 scene prefabs at paths like
            // "Prefabs/Scene/world3_part1".
            for (int world = 1; world <= 5; world++)
            {
                for (int part = 0; part < 4; part++)
                {
                    GameObject scene = Prefab("Prefabs/Scene/world" + world + "_part" + part, typeof(WorldPartController));
                    // The swim house renderer is a child of the part's root and is set on the part
                    // controller.
                    scene.GetComponent<WorldPartController>().SwimHouseRenderer = Add<MeshRenderer>("SwimHouse", scene.transform);
                    // Child creates the missing segments along the way, so "Others" and
                    // "Others/AirConditioner" appear here, active.
                    Child(scene.transform, "Others/AirConditioner/unit1");
                    Child(scene.transform, "Others/AirConditioner/unit2");
                    Child(scene.transform, "Others/BathRoom/door");
                    Child(scene.transform, "Others/EnergyDrink/door/panel");
                    // Each facility root is then made inactive, while the deeper units and doors
                    // created above stay active themselves.
                    foreach (string facility in new[] { "AirConditioner", "BathRoom", "EnergyDrink" }) Child(scene.transform, "Others/" + facility, false);
                }
            }
            foreach (string equipment in EquipmentNames)
            {
                for (int level = 1; level <= 3; level++)
                {
                    GameObject prefab = Prefab("Prefabs/Equipment/" + equipment + "_" + level);
                    // Of the equipment, only pecdesk gets an Animator and only abwheel gets its
                    // controller, at every level.
                    if (equipment == "pecdesk") prefab.AddComponent<Animator>();
                    if (equipment == "abwheel") prefab.AddComponent<ABWheelController>();
                }
            }
            // 13 customers, each paired with a swim customer of the same number; the swimming
            // manager is added after the loop.
            for (int i = 1; i <= 13; i++)
            {
                CustomerController customer = Prefab("Prefabs/Customer/Customer" + i, typeof(CustomerController), typeof(Animator)).GetComponent<CustomerController>();
                // The animator field points at the prefab's own Animator, and the bell and hula
                // roots are new children of the customer.
                customer.animator = customer.GetComponent<Animator>();
                customer.BellRootTransform = Child(customer, "BellRoot");
                customer.HulaRootTransform = Child(customer, "HulaRoot");
                SwimCustomer("Prefabs/Customer/SwimCustomer" + i);
            }
            SwimCustomer("Prefabs/Customer/SwimCustomerManager");
            // 11 car prefabs, car1 to car11.
            for (int i = 1; i <= 11; i++) Prefab("Prefabs/car/car" + i);
            Prefab("Prefabs/Camera/CustomerCamera", typeof(Camera));
            // The task item's fields are set by hand to children of the prefab root; Fill does not
            // run on prefabs.
            AchievementItemController item = Prefab("Prefabs/UI/TaskItem", typeof(AchievementItemController)).GetComponent<AchievementItemController>();
            item.TaskDescriptionText = Add<Text>("TaskDescriptionText", item);
            item.TaskBonusText = Add<Text>("TaskBonusText", item);
            item.GemIconGameObject = Obj("GemIconGameObject", item);
            item.GoldIconGameObject = Obj("GoldIconGameObject", item);
            item.CompleteButton = MakeButton("CompleteButton", item);

            Prefab("Prefabs/Effect/Motion", typeof(SpriteRenderer));
            Prefab("Prefabs/Effect/Money_FX", typeof(ParticleSystem));
            Prefab("Prefabs/Effect/AddGoldUIEffect", typeof(Text));
            Prefab("Prefabs/Effect/AddTreasureUIEffect", typeof(Text));
            Prefab("Prefabs/Effect/CoinIcon", typeof(Image));
            Prefab("Prefabs/Effect/GemIcon", typeof(Image));
            // The falling coin script gets the prefab root's rect transform.
            GameObject coin = Prefab("Prefabs/Effect/CoinOnUI", typeof(CoinFallingOnUI));
            coin.GetComponent<CoinFallingOnUI>().rectTransform = (RectTransform)coin.transform;
            Prefab("Prefabs/Effect/EnergyDrinkLightEffect");
            Prefab("Prefabs/Effect/AirConditionEffect");
            // The bath room effect's particle system sits on a child named "Steam" rather than on
            // the root.
            Add<ParticleSystem>("Steam", Prefab("Prefabs/Effect/BathRoomEffect").transform);
            Prefab("Prefabs/Effect/swim_start");
            Prefab("Prefabs/Effect/swim_swimming", typeof(PlayerSwimEffectController));
            Prefab("Prefabs/Effect/swim_finish");
            Prefab("Prefabs/Effect/DoubleSpeedEffect");
            foreach (string effect in new[] { "equipment_upgrade_1", "equipment_upgrade_2", "equipment_newborn_1", "equipment_newborn_2" })
                Prefab("Prefabs/Effect/" + effect);
        }

        /// <summary>
        /// Registers a swimming customer prefab whose animator field points at its own Animator.
        /// </summary>
        private static void SwimCustomer(string path)
        {
            CustomerSwimController swimmer = Prefab(path, typeof(CustomerSwimController), typeof(Animator)).GetComponent<CustomerSwimController>();
            swimmer.animator = swimmer.GetComponent<Animator>();
        }
    }
}
