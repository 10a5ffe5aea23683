/*
 * Fills the world selection panel each time it is enabled. For each world it wires the choose
 * button and shows either the unlocked stats (gold rate, completed trainings, grade and progress
 * marker) or the lock texts. The completed-training counts are display figures. They are seeded
 * from the world's level, advanced by the time since the panel was last closed, and ticked up in
 * Update at each world's own rate. OnDisable saves those counts and the close time to PlayerPrefs
 * for the next opening.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class WorldSelectionPanelController : MonoBehaviour {

    public Button[] ChooseWorldButtonList;
    public Text[] WorldProfitRateTextList;
    public Text[] WorldProfitRateNumberList;
    public GameObject[] CoinImageGameObjectList;
    public Text[] WorldCompleteTrainTextList;
    public Text[] WorldCompleteTrainNumberList;
    public GameObject[] PeopleImageGameObjectList;
    public GameObject[] WorldProcessGameObjectList;
    public Image[] WorldProcessBarImageList;
    public Image[] WorldGradeImageList;
    public Text[] WorldGradeTextList;
    public GameObject[] CurrentWorldImageGameObjectList;
    public GameObject[] WorldLockGameObjectlist;

    [Header("资源引用")]
    public Sprite[] WorldLockSpriteList;
    public Sprite WorldUnlockFrameSprite;
    public Sprite WorldLockFrameSprite;
    public Sprite[] WorldImageSpriteList;
    public Sprite[] WorldGradeSpriteList;

    /// <summary>
    /// These per-world arrays are indexed by world number minus one and are sized for five worlds.
    /// </summary>
    private float[] trainCompleteCountList = new float[5];
    private float[] trainCompleteGapList = new float[5];
    private float[] trainCompleteAccumulateList = new float[5];
    /// <summary>
    /// Update and OnDisable treat indexes 0 to unlockWorldCount-1 as the unlocked worlds. This
    /// lines up with what OnEnable filled only when worlds are unlocked in order.
    /// </summary>
    private int unlockWorldCount;

    private void OnEnable()
    {
        unlockWorldCount = 0;
        float timeElapsed = 0;
        if (PlayerPrefs.HasKey("WorldSelectCloseTimeTick"))  //这个东西存在，说明玩家之前已经打开过世界选择界面了，弹出上次关闭后经过的时间
        {
            // DateTime ticks are 100 ns each, so dividing by 10,000,000 gives seconds. For
            // example, a one-hour gap is 36,000,000,000 ticks, which is 3600 s.
            timeElapsed = (float)(System.DateTime.Now.Ticks - System.Convert.ToInt64(PlayerPrefs.GetString("WorldSelectCloseTimeTick"))) / 10000000;
        }
        for (int i = 1; i <= ConstDefine.WorldCount; i++)
        {
            // The click handler captures copies of i and of the unlock flag. RemoveAllListeners
            // stops each enable from stacking another handler. Clicking a locked world does
            // nothing, and clicking the current world only closes the panel.
            int tempIndex = i;
            bool worldIsUnlock = GymSceneManager.Instance.saveData.CheckUnlockWorld(tempIndex);

            ChooseWorldButtonList[i - 1].onClick.RemoveAllListeners();
            ChooseWorldButtonList[i - 1].onClick.AddListener(() =>
            {
                if (!worldIsUnlock)
                {
                    return;
                }
                //音效
                SoundManager.Instance.PlaySFX_Close();
                if (GymSceneManager.Instance.CurrentWorldIndex != tempIndex)
                {
                    GymSceneManager.Instance.SwitchWorld(tempIndex);
                }
                gameObject.SetActive(false);
            });

            CurrentWorldImageGameObjectList[i - 1].SetActive(GymSceneManager.Instance.CurrentWorldIndex == tempIndex);

            //检查当前世界是否已经解锁了
            if (worldIsUnlock)
            {
                unlockWorldCount++;
                //世界解锁后，取消锁按钮父介
                WorldLockGameObjectlist[i - 1].SetActive(false);

                //此关按钮选项更新
                ChooseWorldButtonList[i - 1].GetComponent<Image>().sprite = WorldImageSpriteList[i - 1];

                //收益率文本panel内容、金币图片、收益率数值
                WorldProfitRateTextList[i - 1].alignment = TextAnchor.MiddleLeft;
                WorldProfitRateTextList[i - 1].text = LocalizationManager.GetTranslation("WorldProfitRate");
                CoinImageGameObjectList[i - 1].SetActive(true);
                WorldProfitRateNumberList[i - 1].text = GymSceneManager.Instance.GetNumberStringByValue(GymSceneManager.Instance.CalculateGoldEarnRate(i)) + "/S";

                //完成训练频率、完成训练次数
                trainCompleteGapList[i - 1] = GymSceneManager.Instance.CalculateTrainCompleteRateByWorld(i);
                // On the first visit, the count comes from the world's TotalLevel and is stored.
                // On later visits it is the stored count plus the number of whole training gaps
                // that fit in timeElapsed. For example, a 2 s gap with 3600 s elapsed adds 1800.
                if(!PlayerPrefs.HasKey("TrainComplete" + i))
                {
                    trainCompleteCountList[i - 1] = GymSceneManager.Instance.GetTrainCompleteCountByLevel(PlayerPrefs.GetInt("TotalLevel" + i));
                    PlayerPrefs.SetFloat("TrainComplete" + i, trainCompleteCountList[i - 1]);
                }
                else
                {
                    trainCompleteCountList[i - 1] = PlayerPrefs.GetFloat("TrainComplete" + i);
                    trainCompleteCountList[i - 1] += (int)(timeElapsed / trainCompleteGapList[i - 1]); //追加打开面板时离打开上次关闭时时距，长时间未玩的玩家有更好的体验
                }
                WorldCompleteTrainTextList[i - 1].alignment = TextAnchor.MiddleLeft;
                WorldCompleteTrainTextList[i - 1].text = LocalizationManager.GetTranslation("WorldCompleteTrain");
                PeopleImageGameObjectList[i - 1].SetActive(true);
                WorldCompleteTrainNumberList[i - 1].text = GymSceneManager.Instance.GetNumberStringByValue(trainCompleteCountList[i - 1]);

                //世界评价等级
                WorldProcessGameObjectList[i - 1].SetActive(true);
                int totalLevel = PlayerPrefs.GetInt("TotalLevel" + i);
                WorldProcessBarImageList[i - 1].fillAmount = (float)totalLevel / GymSceneManager.Instance.totalLevelMaxLevel;
                // Grades step every 20 levels: up to 20 is grade 1, 21-40 is grade 2, and so on.
                // Anything above 80 is grade 5.
                if (totalLevel <= 20)
                {
                    WorldGradeImageList[i - 1].sprite = WorldGradeSpriteList[0];
                    WorldGradeTextList[i - 1].text = LocalizationManager.GetTranslation("WorldGrade1");
                }
                else if (totalLevel <= 40)
                {
                    WorldGradeImageList[i - 1].sprite = WorldGradeSpriteList[1];
                    WorldGradeTextList[i - 1].text = LocalizationManager.GetTranslation("WorldGrade2");
                }
                else if (totalLevel <= 60)
                {
                    WorldGradeImageList[i - 1].sprite = WorldGradeSpriteList[2];
                    WorldGradeTextList[i - 1].text = LocalizationManager.GetTranslation("WorldGrade3");
                }
                else if (totalLevel <= 80)
                {
                    WorldGradeImageList[i - 1].sprite = WorldGradeSpriteList[3];
                    WorldGradeTextList[i - 1].text = LocalizationManager.GetTranslation("WorldGrade4");
                }
                else
                {
                    WorldGradeImageList[i - 1].sprite = WorldGradeSpriteList[4];
                    WorldGradeTextList[i - 1].text = LocalizationManager.GetTranslation("WorldGrade5");
                }
                // The marker's x runs from -130 at level 0 to +130 at totalLevelMaxLevel, the same
                // ratio the progress bar uses. Half the max level puts it at 0.
                WorldGradeImageList[i - 1].GetComponent<RectTransform>().anchoredPosition = new Vector2(-130 + (float)(260 * totalLevel) / GymSceneManager.Instance.totalLevelMaxLevel, -10);

                //训练完成次数积累=0
                trainCompleteAccumulateList[i - 1] = 0;
            }
            //如果当前世界被锁定
            else
            {          
                WorldLockGameObjectlist[i - 1].SetActive(true);

                //此关按钮选项更新
                ChooseWorldButtonList[i - 1].GetComponent<Image>().sprite = WorldLockSpriteList[i - 1];

                //收益率文本panel内容、金币图片、收益率数值
                WorldProfitRateTextList[i - 1].alignment = TextAnchor.MiddleLeft;
                WorldProfitRateTextList[i - 1].text = LocalizationManager.GetTranslation("World" + i + "LockText");
                WorldProfitRateNumberList[i - 1].text = "";
                CoinImageGameObjectList[i - 1].SetActive(false);

                //完成训练频率、完成训练次数
                WorldCompleteTrainTextList[i - 1].alignment= TextAnchor.MiddleLeft;
                WorldCompleteTrainTextList[i - 1].text = LocalizationManager.GetTranslation("WorldNewCustomer" + i);
                WorldCompleteTrainNumberList[i - 1].text = "";
                PeopleImageGameObjectList[i - 1].SetActive(false);

                //世界评价等级
                WorldProcessGameObjectList[i - 1].SetActive(false);
            }
        }
    }
    private void OnDisable()
    {
        //当面板关闭时，记录关闭时的时间戳，用于未来计算离线时长
        PlayerPrefs.SetString("WorldSelectCloseTimeTick", System.DateTime.Now.Ticks.ToString());
        //为完成训练次数进行记录。
        for(int i = 0; i < unlockWorldCount; i++)
        {
            PlayerPrefs.SetFloat("TrainComplete" + (i + 1), trainCompleteCountList[i]);
        }
    }

    private void Update()
    {
        for(int i = 0; i < unlockWorldCount; i++)
        {
            //世界完成训练次数进行增量增加
            trainCompleteAccumulateList[i] += Time.deltaTime;
            // A while loop is used rather than an if, so a long frame can add several completions.
            // For example, a 0.5 s gap with 1.2 s accumulated adds 2 and leaves 0.2.
            while (trainCompleteAccumulateList[i] >= trainCompleteGapList[i])
            {
                trainCompleteCountList[i]++;
                trainCompleteAccumulateList[i] -= trainCompleteGapList[i];
                WorldCompleteTrainNumberList[i].text = GymSceneManager.Instance.GetNumberStringByValue(trainCompleteCountList[i]);
            }
        }

    }

}
