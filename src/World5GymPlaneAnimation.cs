/*
 * Moves the object up and down forever: on enable it rises 1.5 units and returns in two linear
 * half-second tweens, and on disable the tweens are killed.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 用于飞船特效的控制
/// </summary>
public class World5GymPlaneAnimation : MonoBehaviour
{
    private void OnEnable()
    {
        Vector3 originPos = this.transform.position;
        this.transform.position = originPos;
        DOTween.Kill(gameObject);
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOMove(originPos + new Vector3(0, 1.5f, 0), 0.5f).SetEase(Ease.Linear));
        seq.Append(transform.DOMove(originPos + new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear));
        seq.SetLoops(-1);
        // Tagging the sequence with the GameObject lets DOTween.Kill(gameObject) find and stop it.
        seq.SetTarget(gameObject);
    }

    private void OnDisable()
    {
        DOTween.Kill(gameObject);
    }
}
