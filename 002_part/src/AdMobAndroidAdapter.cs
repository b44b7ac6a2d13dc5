/*
 * An empty MonoBehaviour; attaching it adds no fields or behavior of its own.
 */
using UnityEngine;
 
public class AdMobAndroidAdapter : MonoBehaviour
{
}
