/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using ByteDance.Union;
using UnityEngine;

public class UMengManager : MonoBehaviour
{

}
