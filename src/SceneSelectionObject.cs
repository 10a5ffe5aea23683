/*
 * Tags a scene object with a SceneSelectionObjectType value held in a public field.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneSelectionObject : MonoBehaviour
{
    public SceneSelectionObjectType Type;

}
