/*
 * Drives the customer panel for customers 4 to 13, with one selector button and one dot per
 * customer. RefreshCustomerPanel rebuilds everything for currentCustomerIndex. It loads each
 * customer model once into a cache and frames it with a shared camera that renders into the
 * panel's RawImage. It then shows the locked, unlock or upgrade state with its gem cost. OnEnable
 * sets the default customer, rebinds the buttons, creates the camera once and refreshes. To rotate
 * the shown model, call SetCurrentCustomerRotateStart before SetCurrentCustomerRotate.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CustomerTabController : MonoBehaviour
{
    public Text CustomerNameText;
    public Text CustomerLevelText;
    public GameObject CurrentLevelProfitGameObject;
    public Text CurrentLevelGoldProfitText;
    public Text CurrentLevelExpProfitText;
    public GameObject NextLevelProfitGameObject;
    public Text NextLevelGoldProfitText;
    public Text NextLevelExpProfitText;
    public Button PreviousButton;
    public Button NextButton;
    public RawImage CustomerImage;
    public Button ActionButton;
    public Text UnlockOrUpgradeText;
    public GameObject GemIconOnButtonGameObject;
    public Text GemMultiTextOnButtonText;
    public Text LockTextOnButtonText;
    public Sprite CurrentCustomerCircleSprite;
    public Sprite OtherCustomerCircleSprite;
    public Image[] CustomerCircleImageList;
    public Button[] CustomerButtonList;
    private GameObject customerCameraGameObject;
    private Transform currentCustomerAvatarTransform;
    /// <summary>
    /// Model yaw recorded when a drag starts; each drag rotation is applied relative to it.
    /// </summary>
    private float startY;

    /// <summary>
    /// -1 means the panel has not been shown yet; OnEnable replaces it with 4, the first customer.
    /// </summary>
    private int currentCustomerIndex = -1;
    System.Collections.Generic.Dictionary<int, Transform> customerModelTransformDic = new System.Collections.Generic.Dictionary<int, Transform>();//缓存客人的模型替身

    void RefreshCustomerPanel()
    {
        //公用的部分
        CustomerNameText.text = LocalizationManager.GetTranslation("Customer" + currentCustomerIndex + "Name");
        // Models are loaded on first view only and then kept. Each new model is placed 10 units
        // further along x, based on the cache size, so cached models do not overlap.
        if(!customerModelTransformDic.ContainsKey(currentCustomerIndex))
        {
            var customerModel = Instantiate(Resources.Load("Prefabs/Customer/Customer" + currentCustomerIndex) as GameObject);
            if(!customerModel)
            {
                Debug.LogError("找不到对应的模型文件");
            }
            customerModel.transform.SetParent(GymSceneManager.Instance.ModelCustomerRootTransform, false);
            customerModel.transform.localPosition = new Vector3(customerModelTransformDic.Count * 10, 0, 0);
            customerModel.transform.GetComponent<CustomerController>().PlayRandomIdle();
            customerModelTransformDic.Add(currentCustomerIndex, customerModel.transform);
        }
        currentCustomerAvatarTransform = customerModelTransformDic[currentCustomerIndex];
        currentCustomerAvatarTransform.GetComponent<CustomerController>().StartVictoryInstant();
        customerCameraGameObject.transform.position = customerModelTransformDic[currentCustomerIndex].position + new Vector3(0, 1.8f, 5.7f);//缓存好的调整好，就直接复制过来

        //解锁状态的部分
        if(!GymSceneManager.Instance.saveData.CheckUnlockWorld(ConstDefine.CustomerTable[currentCustomerIndex].UnlockWorldIndex))//未解锁
        {
            CustomerLevelText.gameObject.SetActive(false);
            CurrentLevelProfitGameObject.SetActive(false);
            NextLevelProfitGameObject.SetActive(false);
            LockTextOnButtonText.gameObject.SetActive(true);
            UnlockOrUpgradeText.gameObject.SetActive(false);
            GemIconOnButtonGameObject.gameObject.SetActive(false);
            GemMultiTextOnButtonText.gameObject.SetActive(false);

            LockTextOnButtonText.text = LocalizationManager.GetTranslation("World" + ConstDefine.CustomerTable[currentCustomerIndex].UnlockWorldIndex + "Name")
                + LocalizationManager.GetTranslation("Unlock");
            ActionButton.interactable = false;
        }
        else//已解锁
        {
            LockTextOnButtonText.gameObject.SetActive(false);
            NextLevelProfitGameObject.SetActive(true);

            //设置下一级属性

            NextLevelGoldProfitText.text ="+" + Mathf.RoundToInt(GymSceneManager.Instance.saveData.GetExtraGoldRateNextLevel(currentCustomerIndex) * 100) + "%";
            NextLevelExpProfitText.text = "+" + Mathf.RoundToInt(GymSceneManager.Instance.saveData.GetExtraExpRateNextLevel(currentCustomerIndex) * 100) + "%";
            UnlockOrUpgradeText.gameObject.SetActive(true);
            GemIconOnButtonGameObject.gameObject.SetActive(true);
            GemMultiTextOnButtonText.gameObject.SetActive(true);

            int gemCost = 0;
            // Level 0 means the world is open but the customer has not been bought yet, so the
            // price is UnlockGem.
            if(GymSceneManager.Instance.saveData.GetCustomerLevel(currentCustomerIndex) == 0)//未解锁
            {
                CustomerLevelText.gameObject.SetActive(false);
                CurrentLevelProfitGameObject.SetActive(false);
                UnlockOrUpgradeText.text = LocalizationManager.GetTranslation("Unlock");

                gemCost = ConstDefine.CustomerTable[currentCustomerIndex].UnlockGem;
                GemMultiTextOnButtonText.text =  gemCost.ToString();
                ActionButton.interactable = GymSceneManager.Instance.saveData.Gem >= gemCost;
            }
            else//已解锁
            {
                //设置当前等级属性
                CustomerLevelText.gameObject.SetActive(true);
                CustomerLevelText.text = LocalizationManager.GetTranslation("Lv") + GymSceneManager.Instance.saveData.GetCustomerLevel(currentCustomerIndex);
                CurrentLevelProfitGameObject.SetActive(true);
                CurrentLevelGoldProfitText.text = "+" + Mathf.RoundToInt(GymSceneManager.Instance.saveData.GetExtraGoldRate(currentCustomerIndex) * 100) + "%";
                CurrentLevelExpProfitText.text = "+" + Mathf.RoundToInt(GymSceneManager.Instance.saveData.GetExtraExpRate(currentCustomerIndex) * 100) + "%";

                //升级部分
                UnlockOrUpgradeText.text = LocalizationManager.GetTranslation("Upgrade");
                // The cost grows linearly with level: with UnlockGem 50 and an extra cost of 20,
                // level 1 costs 50 and level 3 costs 50 + 20 * 2 = 90.
                gemCost = ConstDefine.CustomerTable[currentCustomerIndex].UnlockGem + ConstDefine.CustomerTable[currentCustomerIndex].UpgradeExtraGemCost * (GymSceneManager.Instance.saveData.GetCustomerLevel(currentCustomerIndex) - 1);
                GemMultiTextOnButtonText.text = gemCost.ToString();
                ActionButton.interactable = GymSceneManager.Instance.saveData.Gem >= gemCost;
            }

            // The listener is replaced only when the player can afford the cost; a disabled button
            // keeps its old listener but cannot be clicked.
            if(ActionButton.interactable)
            {
                ActionButton.onClick.RemoveAllListeners();
                ActionButton.onClick.AddListener(() =>
                {
                    // Kills any running press tween bound to this button and resets the scale, so
                    // fast repeated clicks do not stack the scaling.
                    DG.Tweening.DOTween.Kill(ActionButton);
                    ActionButton.transform.localScale = Vector3.one;
                    var seq = DG.Tweening.DOTween.Sequence();
                    seq.Append(ActionButton.transform.DOScale(1.1f, 0.1f));
                    seq.Append(ActionButton.transform.DOScale(1, 0.1f));
                    seq.SetTarget(ActionButton); //为动画绑定脚本GameObject对象

                    // Gems are checked again at click time, against the cost captured by this
                    // refresh.
                    if(GymSceneManager.Instance.saveData.Gem >= gemCost)
                    {
                        GymSceneManager.Instance.saveData.SetCustomerLevel(currentCustomerIndex, GymSceneManager.Instance.saveData.GetCustomerLevel(currentCustomerIndex) + 1);
                        GymSceneManager.Instance.CostGem(gemCost);
                        GymSceneManager.Instance.UpdateMainTaskAndAchievementStatus();
                        // The event value packs the customer and the new level: customer 7
                        // reaching level 3 sends 7003.
                        CounterManager.SendEvent(CounterEventType.UpgradeCustomer, currentCustomerIndex * 1000 + GymSceneManager.Instance.saveData.GetCustomerLevel(currentCustomerIndex));//客人+升级
                    }
                    // Redraws even when no purchase happened, so the cost, level and button state
                    // match the current gem total.
                    RefreshCustomerPanel();
                });
            }
        }


        //客人圆点多少个，在10个以内就都展示出来。目前是10个
        for(int i = 0; i < 10; ++i)
        {
            // Dot i stands for customer i + 4, so the loop covers customers 4 to 13.
            if(i + 4 == currentCustomerIndex)
                CustomerCircleImageList[i].sprite = CurrentCustomerCircleSprite;
            else
                CustomerCircleImageList[i].sprite = OtherCustomerCircleSprite;
        }

        // Hiding the arrows at the ends keeps Previous and Next within the 4 to 13 range.
        PreviousButton.gameObject.SetActive(currentCustomerIndex != 4);
        NextButton.gameObject.SetActive(currentCustomerIndex != 13);
    }

    void OnEnable()
    {
        if(currentCustomerIndex < 0)//刚进游戏，设为默认值
        {
            currentCustomerIndex = 4;
        }

        //监听切换客人按钮
        for(int i = 0; i < 10; ++i)
        {
            // Copies the loop variable so that each listener captures its own index rather than
            // the final loop value.
            int tempIndex = i;
            // OnEnable runs every time the panel is shown, so old listeners are removed first;
            // otherwise one click would fire once per enable.
            CustomerButtonList[i].onClick.RemoveAllListeners();
            CustomerButtonList[i].onClick.AddListener(() =>
            {
                // Picking the customer already shown does nothing.
                if(tempIndex + 4 == currentCustomerIndex)
                    return;

                currentCustomerIndex = tempIndex + 4;
                RefreshCustomerPanel();
            });
        }
        PreviousButton.onClick.RemoveAllListeners();
        PreviousButton.onClick.AddListener(() =>
        {
            currentCustomerIndex--;
            RefreshCustomerPanel();
        });
        NextButton.onClick.RemoveAllListeners();
        NextButton.onClick.AddListener(() =>
        {
            currentCustomerIndex++;
            RefreshCustomerPanel();
        });

        // The camera and its 400 x 480 render texture with a 24-bit depth buffer are made once and
        // reused on later enables.
        if(customerCameraGameObject == null)
        {
            customerCameraGameObject = Instantiate(Resources.Load("Prefabs/Camera/CustomerCamera") as GameObject);
            customerCameraGameObject.transform.SetParent(GymSceneManager.Instance.ModelCustomerRootTransform, false);
            var customerCamera = customerCameraGameObject.GetComponent<Camera>();
            var renderTextureContainer = RenderTexture.GetTemporary(400, 480, 24, RenderTextureFormat.Default, RenderTextureReadWrite.Default, 1, RenderTextureMemoryless.Depth);
            customerCamera.targetTexture = renderTextureContainer;
            CustomerImage.texture = renderTextureContainer;
        }
        RefreshCustomerPanel();
    }

    public void SetCurrentCustomerRotate(float pDeltaX)
    {
        // Drag distance is measured in screen widths: dragging half the screen turns the model 325
        // degrees, and dragging right turns it in the negative direction.
        float deltaY = pDeltaX / Screen.width;
        currentCustomerAvatarTransform.rotation = Quaternion.Euler(0, startY - deltaY * 650f, 0);
    }

    public void SetCurrentCustomerRotateStart()
    {
        startY = currentCustomerAvatarTransform.rotation.eulerAngles.y;
    }
}
