/*
 * A MonoBehaviour with an empty body, adding no state or callbacks.
 */
using UnityEngine;
 
public class AdMobAndroidManager : MonoBehaviour
{
}
