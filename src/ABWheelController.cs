/*
 * Makes this object trail a target each frame once SetData has given one. It always faces world +X
 * and sits at height 0.06, 0.231 behind the target in z.
 */
using UnityEngine;

public class ABWheelController : MonoBehaviour
{
    Transform followTransform;

    bool isBeenUsing = false;

    // Update is called once per frame
    void Update()
    {
        if (isBeenUsing && followTransform)
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
            transform.position = new Vector3(followTransform.position.x, 0.06f, followTransform.position.z-0.231f);
        }
    }

    public void SetData(Transform pFollowTransform)
    {
        followTransform = pFollowTransform;
        isBeenUsing = true;
    }
}
