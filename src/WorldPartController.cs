using UnityEngine;

public class WorldPartController : MonoBehaviour
{
    /// <summary>
    /// Declared as the base Renderer so either a sprite or a mesh renderer can be assigned.
    /// </summary>
    public Renderer SwimHouseRenderer; // can be sprite renderer or mesh renderer
}
