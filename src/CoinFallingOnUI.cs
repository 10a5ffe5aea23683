/*
 * Animates one UI coin icon in a falling-coin effect. Start places it just above the top of the
 * canvas at a random x and starts an endless spin tween in a random direction. Update moves it
 * straight down each frame, and once it is fully below the bottom it either reappears at the top
 * or is destroyed, as NeedReBorn decides. Canvas size is read only once, in Start.
 */
using UnityEngine;
using DG.Tweening;

public class CoinFallingOnUI : MonoBehaviour
{
    public RectTransform rectTransform;

    private float iconWidth;

    private float iconHeight;

    private float screenWidth;

    private float screenHeight;

    private float speed;

    private Vector2 direction;

    public bool NeedReBorn = true;

    //旋转
    void Start()
    {
        // The spin tween is tagged with SetTarget(gameObject), so killing by that target here and
        // in OnDestroy removes it and keeps no orphan tween running.
        DOTween.Kill(gameObject, false);
        iconWidth = rectTransform.sizeDelta.x;
        iconHeight = rectTransform.sizeDelta.y;

        screenWidth = GymSceneManager.Instance.CanvasRectTransform.sizeDelta.x;
        screenHeight = GymSceneManager.Instance.CanvasRectTransform.sizeDelta.y;

        rectTransform.anchoredPosition = new Vector2(Random.Range(iconWidth / 2, screenWidth - iconWidth / 2), screenHeight + iconHeight / 2);

        // The speed is about a quarter of the canvas height per second, give or take 20%. With a
        // canvas 1920 high that gives 384 to 576 units per second, so one fall takes about 3.3 to
        // 5 seconds.
        speed = (screenHeight / 4) * Random.Range(0.8f, 1.2f);

        transform.DORotate(new Vector3(0, 0, Random.value > 0.5f ? -360 : 360), 1.8f * Random.Range(0.8f, 1.2f), RotateMode.FastBeyond360)
           .SetLoops(-1, LoopType.Incremental)
           .SetEase(Ease.Linear).SetTarget(gameObject);
    }

    void Update()
    {
        rectTransform.anchoredPosition += new Vector2(0, -1) * Time.deltaTime * speed;
        // The check uses half the icon height, so the coin only counts as gone once its top edge
        // has passed below the bottom of the canvas.
        if (rectTransform.anchoredPosition.y < -iconHeight / 2)
        {
            if (NeedReBorn)
            {
                rectTransform.anchoredPosition = new Vector2(Random.Range(iconWidth / 2, screenWidth - iconWidth / 2), screenHeight + iconHeight / 2);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    void OnDestroy()
    {
        DOTween.Kill(gameObject, false);
    }
}
