using UnityEngine;

/// <summary>
/// Sits on the root of the player's swim trail effect and sizes the trail: 0 at normal speed, 1 at
/// full tap boost.
/// </summary>
public class PlayerSwimEffectController : MonoBehaviour
{
    public void SetEffectSize(float pSize)
    {
        transform.localScale = Vector3.one * (1f + pSize);
    }
}
