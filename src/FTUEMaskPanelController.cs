/*
 * Drives a tutorial overlay that freezes the game and frames one screen target with four panels,
 * or covers the whole screen. SetData is the entry point for each step. It activates the object,
 * which sets the time scale to 0 through OnEnable, and hides every icon. It then schedules two
 * unscaled 1.5 second delays, after which the step's button becomes usable and five clicks
 * anywhere close the overlay. Every tween runs on unscaled time so it still moves while the game
 * is frozen. HideMask stops the gameObject-tagged tweens and restores the time scale to 1.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class FTUEMaskPanelController : MonoBehaviour
{
    /// <summary>
    /// Canvas-space corners of the framed target, measured from the canvas's lower-left corner,
    /// written by SetMaskTarget.
    /// </summary>
    private Vector2 leftDownCorner;
    private Vector2 rightUpCorner;
    public RectTransform UpMaskPanel;
    public RectTransform DownMaskPanel;
    public RectTransform LeftMaskPanel;
    public RectTransform RightMaskPanel;
    public RectTransform ClickFingerRectTransform;
    public Text DescriptionText;
    public Text ButtonText;
    public GameObject ButtonGameObject;
    public RectTransform ClickAccPanelRectTransform;
    public GameObject ClickAccCircleGameObject;
    
    public RectTransform ManagerRectTransform;
    public GameObject ShopIconGameObject;
    public GameObject CheckInIconGameObject;
    public GameObject TurnTableIconGameObject;
    public GameObject CoinIconGameObject;

    /// <summary>
    /// Callback for the "next step" buttons.
    /// </summary>
    public delegate void OnClickButton();
    
    /// <summary>
    /// Builds a hole around the target out of four panels: Up and Down span the full width above
    /// and below it, and Left and Right fill the sides at the target's height.
    /// </summary>
    private void SetMaskTarget(RectTransform pTargetRectTransform)
    {
        ClickFingerRectTransform.gameObject.SetActive(true);
        // ScreenToViewportPoint gives 0..1 coordinates, and scaling by the canvas size turns them
        // into canvas units.
        Vector2 lCenter = GymSceneManager.Instance.MainCamera.ScreenToViewportPoint(pTargetRectTransform.position);
        Vector2 lRealCenter = new Vector2(lCenter.x * GymSceneManager.Instance.CanvasRectTransform.sizeDelta.x, lCenter.y * GymSceneManager.Instance.CanvasRectTransform.sizeDelta.y);
        Vector2 lSize = pTargetRectTransform.sizeDelta;
        Vector2 lPivot = pTargetRectTransform.pivot;
        // For example, on a 1080x1920 canvas a 200x100 target with pivot 0.5 whose centre maps to
        // (0.5, 0.25) sits at (540, 480). Its corners come out as (440, 430) and (640, 530).
        leftDownCorner = lRealCenter - new Vector2(lSize.x * lPivot.x, lSize.y * lPivot.y);
        rightUpCorner = lRealCenter + new Vector2(lSize.x * (1 - lPivot.x), lSize.y * (1 - lPivot.y));
        var lWidth = GymSceneManager.Instance.CanvasRectTransform.sizeDelta.x;
        var lHeight = GymSceneManager.Instance.CanvasRectTransform.sizeDelta.y;
        // Continuing the example, Up gets size 1080x1390 centred at y 1225 and Down gets size
        // 1080x430 centred at y 215. Left is 440x100 centred at (220, 480), and Right is 440x100
        // centred at (860, 480).
        UpMaskPanel.sizeDelta = new Vector2(lWidth, lHeight - rightUpCorner.y);
        UpMaskPanel.anchoredPosition = new Vector2(lWidth / 2, lHeight - (lHeight - rightUpCorner.y) / 2);
        DownMaskPanel.sizeDelta = new Vector2(lWidth, leftDownCorner.y);
        DownMaskPanel.anchoredPosition = new Vector2(lWidth / 2, leftDownCorner.y / 2);
        LeftMaskPanel.sizeDelta = new Vector2(leftDownCorner.x, rightUpCorner.y - leftDownCorner.y);
        LeftMaskPanel.anchoredPosition = new Vector2(leftDownCorner.x / 2, leftDownCorner.y + (rightUpCorner.y - leftDownCorner.y) / 2);
        RightMaskPanel.sizeDelta = new Vector2(lWidth - rightUpCorner.x, rightUpCorner.y - leftDownCorner.y);
        RightMaskPanel.anchoredPosition = new Vector2(lWidth - (lWidth - rightUpCorner.x) /2, leftDownCorner.y + (rightUpCorner.y - leftDownCorner.y) / 2);

        ClickFingerRectTransform.anchoredPosition = (leftDownCorner + rightUpCorner) / 2 + new Vector2(0, -10);
        // Flips the finger 180 degrees about x when the target lies in the lower half of the
        // viewport.
        ClickFingerRectTransform.rotation = Quaternion.Euler(lCenter.y < 0.5f ? 180 : 0, 0, 0);
        
        // Clears the previous finger bob. Because it kills by the gameObject target, it also stops
        // the button sequence SetData just created, and the steps that call this method hide the
        // button anyway.
        DOTween.Kill(this.gameObject);
        var lSequence = DOTween.Sequence();
        // Bobs the finger 10 units above and below the target centre, 0.3 seconds each way.
        lSequence.Append(ClickFingerRectTransform.DOAnchorPos((leftDownCorner + rightUpCorner) / 2 + new Vector2(0, 10), 0.3f).SetUpdate(true));
        lSequence.Append(ClickFingerRectTransform.DOAnchorPos((leftDownCorner + rightUpCorner) / 2 + new Vector2(0, -10), 0.3f).SetUpdate(true));
        lSequence.SetUpdate(true).SetTarget(this.gameObject).SetLoops(-1);
        lSequence.Play();
    }

    /// <summary>
    /// The Up panel covers the whole canvas and the rest collapse to zero, so no target is framed.
    /// </summary>
    private void SetWholeMask()
    {
        var lWidth = GymSceneManager.Instance.CanvasRectTransform.sizeDelta.x;
        var lHeight = GymSceneManager.Instance.CanvasRectTransform.sizeDelta.y;
        UpMaskPanel.sizeDelta = new Vector2(lWidth, lHeight);
        UpMaskPanel.anchoredPosition = new Vector2(lWidth / 2, lHeight / 2);
        DownMaskPanel.sizeDelta = Vector2.zero;
        LeftMaskPanel.sizeDelta = Vector2.zero;
        RightMaskPanel.sizeDelta = Vector2.zero;
    }

    /// <summary>
    /// Collapses all four panels, so nothing is covered.
    /// </summary>
    private void SetNoMask()
    {
        UpMaskPanel.sizeDelta = Vector2.zero;
        DownMaskPanel.sizeDelta = Vector2.zero;
        LeftMaskPanel.sizeDelta = Vector2.zero;
        RightMaskPanel.sizeDelta = Vector2.zero;
    }

    public void HideMask()
    {
        DOTween.Kill(this.gameObject);
        this.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Counts clicks once countingLock is on; five of them close the overlay.
    /// </summary>
    private int lockCount = 0;
    private bool countingLock = false;

    private void OnEnable()
    {
        lockCount = 0;
        // Freezes scaled-time gameplay while the overlay is shown, and HideMask restores it.
        Time.timeScale = 0;
    }

    public void Update()
    {
        // Input polling still works at time scale 0, so these clicks are counted while the game is
        // frozen.
        if (Input.GetMouseButtonDown(0))
        {
            if (countingLock)
            {
                lockCount++;
                if (lockCount >= 5)
                {
                    HideMask();
                }
            }
        }
    }

    /// <summary>
    /// pHeight is a fraction of the canvas height; for example, 0.3 on a 1920-unit canvas places
    /// the panel at y 576. pTargetRectTransform is used only by the Finger step. onClickButton must
    /// be non-null for ShowWelcome, Next and ShowShopButton, whose buttons invoke it when clicked.
    /// </summary>
    public void SetData(FTUEType pFtueType, string pText, float pHeight, RectTransform pTargetRectTransform = null, OnClickButton onClickButton = null)
    {
        // Activating an inactive object runs OnEnable, which resets the click count and stops
        // time.
        this.gameObject.SetActive(true);
        countingLock = false;
        lockCount = 0;
        var lHeight = GymSceneManager.Instance.CanvasRectTransform.sizeDelta.y;
        ManagerRectTransform.anchoredPosition = new Vector2(0, pHeight * lHeight);

        ButtonText.gameObject.SetActive(false);
        ShopIconGameObject.SetActive(false);
        CheckInIconGameObject.SetActive(false);
        TurnTableIconGameObject.SetActive(false);
        ClickFingerRectTransform.gameObject.SetActive(false);
        CoinIconGameObject.SetActive(false);
        ButtonGameObject.GetComponent<Button>().interactable = false;
        ClickAccCircleGameObject.SetActive(false);
        
        // Replaces any earlier lock delay that is still pending, so every step waits its own 1.5
        // seconds before clicks count.
        transform.DOKill();
        var lSequence = DOTween.Sequence();
        lSequence.SetUpdate(true);
        lSequence.SetTarget(transform);
        lSequence.AppendInterval(1.5f);
        lSequence.AppendCallback(() =>
        {
            countingLock = true;
        });
        DOTween.Kill(this.gameObject);
        var lButtonSequence = DOTween.Sequence();
        lButtonSequence.SetUpdate(true);
        lButtonSequence.SetTarget(this.gameObject);
        lButtonSequence.AppendInterval(1.5f);
        lButtonSequence.AppendCallback(() =>
        {
            ButtonGameObject.GetComponent<Button>().interactable = true;
            ButtonText.gameObject.SetActive(true);
        });
        switch (pFtueType)
        {
            case FTUEType.Close:
                SetWholeMask();
                ButtonText.text = LocalizationManager.GetTranslation("Close");
                ButtonGameObject.SetActive(true);
                // Clearing first stops listeners from earlier steps piling up on the shared
                // button.
                ButtonGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                ButtonGameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    HideMask();
                });
                break;
            case FTUEType.ShowWelcome:
                SetWholeMask();
                ButtonText.text = LocalizationManager.GetTranslation("NextStep");
                ButtonGameObject.SetActive(true);
                ButtonGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                ButtonGameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    onClickButton.Invoke();
                });
                CoinIconGameObject.SetActive(true);
                break;
            case FTUEType.Next:
                SetWholeMask();
                ButtonText.text = LocalizationManager.GetTranslation("NextStep");
                ButtonGameObject.SetActive(true);
                ButtonGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                ButtonGameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    onClickButton.Invoke();
                });
                break;
            case FTUEType.Finger:
                ButtonGameObject.SetActive(false);
                SetMaskTarget(pTargetRectTransform);
                break;
            case FTUEType.ShowClickAcc:
                ButtonGameObject.SetActive(false);
                SetMaskTarget(ClickAccPanelRectTransform);
                // Overrides the flip chosen in SetMaskTarget and tilts the finger diagonally
                // instead.
                ClickFingerRectTransform.rotation = Quaternion.Euler(0,0,135);
                ClickAccCircleGameObject.SetActive(true);
                ClickAccCircleGameObject.transform.localScale = Vector3.one * 0.8f;
                // Tagged with the gameObject, so the next step or HideMask stops this pulse.
                var lCircleSequence = DOTween.Sequence();
                lCircleSequence.SetTarget(this.gameObject);
                lCircleSequence.Append(ClickAccCircleGameObject.transform.DOScale(1.2f, 0.2f));
                lCircleSequence.Append(ClickAccCircleGameObject.transform.DOScale(0.8f, 0.2f));
                lCircleSequence.SetUpdate(true);
                lCircleSequence.SetLoops(-1);
                // Runs after SetMaskTarget has placed the finger and panels, then removes every
                // panel so the highlighted area and the whole screen stay clickable.
                SetNoMask();
                break;
            case FTUEType.ShowShopButton:
                SetWholeMask();
                ButtonText.text = LocalizationManager.GetTranslation("NextStep");
                ButtonGameObject.SetActive(true);
                ButtonGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                ButtonGameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    onClickButton.Invoke();
                });
                ShopIconGameObject.SetActive(true);
                break;
            case FTUEType.ShowCheckInTurnTable:
                SetWholeMask();
                ButtonText.text = LocalizationManager.GetTranslation("Close");
                ButtonGameObject.SetActive(true);
                ButtonGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                ButtonGameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    HideMask();
                });
                CheckInIconGameObject.SetActive(true);
                TurnTableIconGameObject.SetActive(true);
                break;
        }
        DescriptionText.text = pText;

    }
}
