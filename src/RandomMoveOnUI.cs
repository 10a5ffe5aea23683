/*
 * Moves a UI icon around the canvas inside a band, then sends it off-screen and hides it. Reset
 * must run before each appearance: it places the icon just outside the left or right edge, aims it
 * at the canvas centre, and starts a looping wobble tween tagged with the game object. Update
 * moves it each frame and reflects it at the band edges until the time limit. After that it keeps
 * its last direction at 2.5 times the speed, deactivates once fully outside the canvas, and clears
 * the scene manager's showing flag.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class RandomMoveOnUI : MonoBehaviour
{

    public RectTransform rectTransform;
    float minX;
    float minY;

    float maxX;
    float maxY;

    float speed = 0;

    float absSpeedX = 0;
    float absSpeedY = 0;

    Vector2 direction;



    float lastTime;

    float iconWidth;
    float iconHeight;

    bool isFlyingAway = false;
    public void Reset()
    {
        var canvasRect = GymSceneManager.Instance.CanvasRectTransform.sizeDelta;
        isFlyingAway = false;
        DOTween.Kill(this.gameObject);
        lastTime = 0;
        iconWidth = rectTransform.sizeDelta.x;
        iconHeight = rectTransform.sizeDelta.y;
        //范围

        minX = iconWidth / 2;
        maxX = canvasRect.x - iconWidth / 2;
        // The vertical band runs from 25% to 80% of canvas height, inset by half the icon height.
        minY = canvasRect.y * 0.25f + iconHeight / 2;
        maxY = canvasRect.y * 0.8f - iconHeight / 2;
        rectTransform.anchoredPosition = new Vector2(UnityEngine.Random.value <= 0.5f ? -iconWidth / 2f : canvasRect.x + iconWidth / 2f, UnityEngine.Random.Range(minY, maxY));

        // Straight horizontal travel would cross the canvas width in about five seconds.
        speed = canvasRect.x / 5;
        direction = ((canvasRect / 2) - rectTransform.anchoredPosition).normalized;
        // Update reflects each axis by switching between these magnitudes, so the direction keeps
        // unit length.
        absSpeedX = Mathf.Abs(direction.x);
        absSpeedY = Mathf.Abs(direction.y);
        rectTransform.rotation = Quaternion.Euler(0, 0, direction.x >= 0 ? -30 : 30);

        var sequence = DOTween.Sequence();
        sequence.SetTarget(gameObject);
        sequence.Append(transform.DOShakeRotation(2, new Vector3(0, 0, 13), 10, 90));
        sequence.SetLoops(-1);

    }



    void Update()
    {
        lastTime += Time.deltaTime;
        rectTransform.anchoredPosition += (direction * speed * Time.deltaTime) * (isFlyingAway ? 2.5f : 1);
        float x = rectTransform.anchoredPosition.x;
        float y = rectTransform.anchoredPosition.y;

        if (lastTime < ConstDefine.FloatingBonusADOccurLastTime)
        {
            float previousDirectionX = direction.x;
            direction.x = (x <= minX) ? absSpeedX : ((x >= maxX) ? -absSpeedX : direction.x);
            direction.y = (y <= minY) ? absSpeedY : ((y >= maxY) ? -absSpeedY : direction.y);

            // Only a flip on x tilts the icon toward its new heading and restarts the wobble; a
            // bounce on y alone leaves the running tween as it is.
            if (Math.Abs(direction.x - previousDirectionX) > 0.001f)
            {
                rectTransform.rotation = Quaternion.Euler(0, 0, direction.x >= 0 ? -30 : 30);
                DOTween.Kill(this.gameObject);
                var sequence = DOTween.Sequence();
                sequence.SetTarget(gameObject);
                sequence.Append(transform.DOShakeRotation(2, new Vector3(0, 0, 13), 10, 90));
                sequence.SetLoops(-1);
            }
        }
        else
        {
            isFlyingAway = true;
            if (x < -iconWidth / 2f || x > GymSceneManager.Instance.CanvasRectTransform.sizeDelta.x + iconWidth / 2 || y < -iconHeight / 2f || y > GymSceneManager.Instance.CanvasRectTransform.sizeDelta.y + iconHeight / 2f)
            {
                GymSceneManager.Instance.IsFloatShowing = false;
                gameObject.SetActive(false);
            }
        }
    }

    void OnDisable()
    {
        DOTween.Kill(this.gameObject);
    }
}
