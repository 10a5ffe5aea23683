/*
 * Turns horizontal drags into rotation calls on CustomerTabController. Drag start records the
 * pointer x and tells it rotation begins; each drag step passes the offset from that start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Customer3DAvatarController : MonoBehaviour,IBeginDragHandler,IDragHandler
{
    public CustomerTabController CustomerTabController;
    
    float startX;
    
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnBeginDrag(PointerEventData pEventData)
    {
        startX = pEventData.position.x;
        CustomerTabController.SetCurrentCustomerRotateStart();
    }

    public void OnDrag(PointerEventData pEventData)
    {
        // This offset is the total from the drag start, not a per-frame delta. For example,
        // starting at x 100 and now at 160 gives 60.
        float currentOffSet = pEventData.position.x - startX;
        CustomerTabController.SetCurrentCustomerRotate(currentOffSet);
    }
}
