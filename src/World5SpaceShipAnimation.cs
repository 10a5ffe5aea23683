using DG.Tweening;
using UnityEngine;

public class World5SpaceShipAnimation : MonoBehaviour
{
    private Vector3 originPos;

    /// <summary>
    /// Loops between 1.2 and 3.0 units above the position the object had when enabled, 1 s each
    /// way.
    /// </summary>
    private void OnEnable()
    {
        originPos = this.transform.position;
        // Snaps to the loop's lower end first so the first leg starts from the loop's own start
        // point.
        this.transform.position = originPos + new Vector3(0,1.2f,0);
        DOTween.Kill(gameObject);
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOMove(originPos + new Vector3(0, 3.0f, 0), 1.0f).SetEase(Ease.Linear));
        seq.Append(transform.DOMove(originPos + new Vector3(0, 1.2f, 0), 1.0f).SetEase(Ease.Linear));
        seq.SetLoops(-1);
        seq.SetTarget(gameObject);
    }

    private void OnDisable()
    {
        DOTween.Kill(gameObject);
        // Back to the origin, so the next enable starts from it and not from the raised position.
        this.transform.position = originPos;
    }
}
