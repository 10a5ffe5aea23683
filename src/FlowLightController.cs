/*
 * Slides a rect to the right at 250 units per second and wraps it from x 200 back to -200, so each
 * pass takes 400 / 250 = 1.6 seconds.
 */
using UnityEngine;

public class FlowLightController : MonoBehaviour
{
    public RectTransform rectTransform;

    private void Update()
    {
        if (rectTransform)
        {
            rectTransform.anchoredPosition += new Vector2(Time.deltaTime * 250, 0);
            // The check runs after the move, so the rect can pass 200 by up to one frame's step
            // before it jumps back.
            if (rectTransform.anchoredPosition.x >= 200)
            {
                rectTransform.anchoredPosition = new Vector2(-200, 0);
            }
        }
    }
}
