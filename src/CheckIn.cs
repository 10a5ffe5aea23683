/*
 * Runs the daily check-in popup. A NewDay flag in PlayerPrefs decides whether the claim and ad
 * buttons or the tomorrow marker show. CheckInDay counts claims through a seven-day cycle of gem
 * rewards from ConstDefine. Claiming directly, or finishing the ad for double gems, advances the
 * count, clears NewDay and plays the gem effect. When the app resumes, a coroutine fetches the
 * time from a web service and sets NewDay again if the day of year has changed.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CheckIn : MonoBehaviour
{
    public GameObject checkInPop;
    public GameObject[] gettedGOs;
    public Button claimBtn, adBtn;
    public GameObject tomorrow;

    public Transform content;
    public Text[] rewardText;

    static CheckIn instance;
    /// <summary>
    /// Returns whichever instance ran Awake last.
    /// </summary>
    public static CheckIn Instance
    {
        get
        {
            return instance;
        }
    }
    public Text ADNotAvailableText;
    // The time service that tells a new day; the host points it at its own.
    public string TimeServerUrl = "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2";

    private void Awake()
    {
        instance = this;

    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
        checkInPop.SetActive(false);
    }
    void OnApplicationPause(bool pause)
    {
        // Runs only on resume. The running check is stopped by name before a new one starts, which
        // works because it was started by name.
        if (pause == false)
        {
            StopCoroutine("CheckNewDay");
            StartCoroutine("CheckNewDay");
        }
        
    }

    void Init()
    {
        // Expects SignInGemReward to have at least as many entries as rewardText.
        for(int i = 0; i<rewardText.Length; i++)
        {
            rewardText[i].text = "x" + ConstDefine.SignInGemReward[i];
        }
    }
    private void Update()
    {
        // Pressing R sets NewDay, so the next opening offers a claim.
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.SetInt("NewDay", 1);
        }
    }
    public void OnOpenBtn()
    {
        // Killing this object's tweens first lets a repeated open restart the bounce from scale 1
        // instead of stacking tweens.
        DOTween.Kill(this, false);
        transform.localScale = Vector3.one;
        DOTween.Sequence().Append(transform.DOScale(1.1f, 0.1f)).Append(transform.DOScale(1.0f, 0.1f)).SetTarget(this);
        CheckButton();
        checkInPop.SetActive(true);
        content.localScale = Vector3.one;
        // After seven claims, the count wraps to 0 on the next opening and a new cycle begins.
        int days = PlayerPrefs.GetInt("CheckInDay", 0);
        if (days >= 7)
        {
            PlayerPrefs.SetInt("CheckInDay", 0);
            days = 0;
        }
        // Days past the count are cleared, so a new week shows none of the last one's marks.
        for (int i = 0; i < gettedGOs.Length; i++)
        {
            gettedGOs[i].SetActive(i < days);
        }

        // When today's claim is done there is nothing to offer, so the not-available text is
        // hidden and the ad checks are skipped.
        if (tomorrow.activeInHierarchy)
        {
            ADNotAvailableText.gameObject.SetActive(false);
            return;
        }

        if (TGSDKManager.CouldShowAD(TGSDKManager.DOUBLE_SIGNIN))
        {
            ADNotAvailableText.gameObject.SetActive(false);
            adBtn.interactable = true;

        }
        else
        {
            ADNotAvailableText.gameObject.SetActive(true);
            adBtn.interactable = false;
            DOTween.Kill(adBtn, false);
            // Polls every second until the ad service reports an ad. It then enables the button
            // and kills every loop targeted at adBtn, including the text animation below.
            DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
            {
                if (TGSDKManager.CouldShowAD(TGSDKManager.DOUBLE_SIGNIN))
                {
                    ADNotAvailableText.gameObject.SetActive(false);
                    adBtn.interactable = true;
                    DOTween.Kill(adBtn, false);
                }
            }).SetLoops(-1).SetTarget(adBtn);


            ADNotAvailableText.text = LocalizationManager.GetTranslation("AD is not available");
            string currentStr = ADNotAvailableText.text;
            int adLoadingStrCount = 3;

            // Every half second, trims 3, then 2, 1 and 0 trailing characters and repeats, so the
            // message's last three characters appear one at a time.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                ADNotAvailableText.text = currentStr.Substring(0, currentStr.Length - adLoadingStrCount);
                adLoadingStrCount--;
                if(adLoadingStrCount < 0)
                {
                    adLoadingStrCount = 3;
                }
            }).SetLoops(-1).SetTarget(adBtn);
        }

        // The show event is sent only when the ad button ended up enabled here.
        if (adBtn.IsInteractable())
        {
            CounterManager.SendEvent(CounterEventType.ADButtonShow_DoubleSign);
        }
    }
    public void OnCloseBtn()
    {
        checkInPop.SetActive(false);
        content.localScale = Vector3.one;
    }
    public void OnClaimBtn()
    {
        // CheckInDay is the index of today's reward and marker. It is incremented before GetStar,
        // which reads CheckInDay - 1 to find that same marker.
        int days = PlayerPrefs.GetInt("CheckInDay", 0);


        PlayerPrefs.SetInt("CheckInDay", days + 1);
        PlayerPrefs.SetInt("NewDay", 0);
        GetStar(ConstDefine.SignInGemReward[days]);
        gettedGOs[days].SetActive(true);
        // From() grows the marker from scale 0 to its current scale. SetUpdate(true) lets the
        // tween run even when the time scale is zero.
        gettedGOs[days].transform.DOScale(0, 0.2f).From().SetUpdate(true);
        claimBtn.gameObject.SetActive(false);
        adBtn.gameObject.SetActive(false);
        tomorrow.SetActive(true);
        ADNotAvailableText.gameObject.SetActive(false);
    }
    bool CheckAdCouldShow()
    {
        // This always returns true, so it adds no gate in OnAdBtn or CheckButton.
        return true;
    }
    public void OnAdBtn()
    {
        if (CheckAdCouldShow())
        {
            CounterManager.SendEvent(CounterEventType.ADButtonClick_DoubleSign);
            // Nothing is paid here; the doubled reward is granted in OnCompleteAD.
            TGSDKManager.ShowAD(TGSDKManager.DOUBLE_SIGNIN);
        }
    }
    public void OnCompleteAD()
    {
        int days = PlayerPrefs.GetInt("CheckInDay", 0);


        PlayerPrefs.SetInt("CheckInDay", days + 1);
        PlayerPrefs.SetInt("NewDay", 0);
        // Same steps as OnClaimBtn with the reward doubled: a day worth 10 gems pays 20.
        GetStar(ConstDefine.SignInGemReward[days] * 2);
        gettedGOs[days].SetActive(true);
        gettedGOs[days].transform.DOScale(0, 0.2f).From().SetUpdate(true);
        claimBtn.gameObject.SetActive(false);
        adBtn.gameObject.SetActive(false);
        tomorrow.SetActive(true);
    }
    void CheckButton()
    {
        // A missing NewDay key counts as a new day, so a first-time player can claim at once.
        if(PlayerPrefs.GetInt("NewDay", 1) > 0)
        {
            claimBtn.gameObject.SetActive(true);
            adBtn.gameObject.SetActive(true);
            tomorrow.SetActive(false);
        }
        else
        {
            claimBtn.gameObject.SetActive(false);
            adBtn.gameObject.SetActive(false);
            tomorrow.SetActive(true);
        }

        adBtn.interactable = CheckAdCouldShow();
        ADNotAvailableText.gameObject.SetActive(PlayerPrefs.GetInt("NewDay", 1) > 0);

    }
    System.Collections.IEnumerator CheckNewDay()
    {
        UnityWebRequest webRequest = UnityWebRequest.Get(TimeServerUrl);

        yield return webRequest.SendWebRequest();

        if (webRequest.error == null)
        {
            string txt = webRequest.downloadHandler.text;
            webRequest.Dispose();
            int day = PlayerPrefs.GetInt("DayOfYear", 0);
            // Takes the 10 characters after the first '=' in the response as a count of seconds
            // since 1970.
            string data = txt.Split('=')[1].Substring(0, 10);

            System.DateTime origin = System.TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc), System.TimeZoneInfo.Local);
            // Appending seven zeros turns seconds into 100-nanosecond ticks for TimeSpan: 1 second
            // becomes 10,000,000 ticks.
            long lTime = long.Parse(data + "0000000");
            System.TimeSpan toNow = new System.TimeSpan(lTime);
            // The epoch is taken in local time and four hours are subtracted, so the day rolls
            // over at 4 a.m. local time.
            System.DateTime normalTime = origin.Add(toNow).AddHours(-4);
            // Any change of day of year, forward or back, counts as a new day. It also flags the
            // turntable and lights both red points.
            if (normalTime.DayOfYear - day > 0 || normalTime.DayOfYear - day < 0)
            {
                PlayerPrefs.SetInt("DayOfYear", normalTime.DayOfYear);
                PlayerPrefs.SetInt("NewDay", 1);
                PlayerPrefs.SetInt("NewDayForTurnTable", 1);
                GymSceneManager.Instance.CheckInRedPointGameObject.SetActive(PlayerPrefs.GetInt("NewDay", 1) == 1);
                GymSceneManager.Instance.TurnTableRedPointGameObject.SetActive(PlayerPrefs.GetInt("NewDayForTurnTable", 1) == 1);
            }
        }
        else
        {
            webRequest.Dispose();
            // After a failed request, waits 5 real seconds, unaffected by time scale, then starts
            // a fresh check.
            yield return new WaitForSecondsRealtime(5);
            StartCoroutine("CheckNewDay");
        }
    }

    void GetStar(int count)
    {
        GymSceneManager.Instance.ShowAddGemEffectAtPosition(gettedGOs[PlayerPrefs.GetInt("CheckInDay") - 1].transform.position, count);
        GymSceneManager.Instance.CheckInRedPointGameObject.SetActive(false);
        // SignInCount counts every claim and is left untouched by the weekly wrap in OnOpenBtn.
        PlayerPrefs.SetInt("SignInCount", PlayerPrefs.GetInt("SignInCount", 0) + 1);
        GymSceneManager.Instance.UpdateMainTaskAndAchievementStatus();
    }
}
