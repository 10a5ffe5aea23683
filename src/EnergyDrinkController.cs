/*
 * Runs a repeating door scene: when a third customer stands in the queue, that customer turns, a
 * light comes on, the door swings open and shut, and the customer turns back. OnEnable resets the
 * door and light and builds one looping DOTween sequence, and OnDisable stops it by its target.
 */
using DG.Tweening;
using UnityEngine;

public class EnergyDrinkController : MonoBehaviour
{
    public Transform DoorTransform;
    public GameObject LightGameObject;
    /// <summary>
    /// Set by the queue check and read 0.2 seconds later, so the door opens only when that check
    /// passed.
    /// </summary>
    private bool shouldOpen = false;
    private void OnEnable()
    {
        if (DoorTransform)
        {
            DoorTransform.localRotation = Quaternion.identity;
            DoorTransform.localPosition = new Vector3(-0.334f, 0.14871f, 0.341f);
        }
        if (LightGameObject)
        {
            LightGameObject.SetActive(false);
        }
        var lSequence = DOTween.Sequence();
        lSequence.SetTarget(this);
        // One pass takes 9 + 0.2 + 1 + 0.5 = 10.7 seconds, and SetLoops(-1) repeats it until
        // OnDisable kills the tweens targeted at this.
        lSequence.AppendInterval(9);
        lSequence.AppendCallback(() =>
        {
            if (GymSceneManager.Instance.queueCustomerList.Count >= 3 && GymSceneManager.Instance.queueCustomerList[2].CustomerStatus == CustomerStatus.WaitInLineStand)
            {
                shouldOpen = true;
                GymSceneManager.Instance.queueCustomerList[2].RootTransform.DORotate(new Vector3(0, 0, 0), 0.2f);
            }
            else
            {
                shouldOpen = false;
            }
        });
        lSequence.AppendInterval(0.2f);
        lSequence.AppendCallback(() =>
        {
            if (shouldOpen)
            {
                LightGameObject.SetActive(true);
                DoorTransform.DOLocalRotate(new Vector3(0, -90, 0), 0.5f);
            }
        });
        lSequence.AppendInterval(1f);
        lSequence.AppendCallback(() =>
        {
            // Runs whether or not the door opened; turning an already closed door to zero leaves
            // it as it was.
            DoorTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
        });
        lSequence.AppendInterval(0.5f);
        lSequence.AppendCallback(() =>
        {
            LightGameObject.SetActive(false);
            if (GymSceneManager.Instance.queueCustomerList.Count >= 3 && GymSceneManager.Instance.queueCustomerList[2].CustomerStatus == CustomerStatus.WaitInLineStand)
            {
                GymSceneManager.Instance.queueCustomerList[2].RootTransform.DORotate(new Vector3(0, 90, 0), 0.2f);
            }
            
        });
        lSequence.SetLoops(-1);
    }

    private void OnDisable()
    {
        DOTween.Kill(this);
    }
}
