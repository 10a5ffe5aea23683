/*
 * Caps the application frame rate at 60 once, on Start.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    private void Start()
    {
        Application.targetFrameRate = 60;
    }
}
