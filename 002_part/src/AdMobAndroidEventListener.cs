/*
 * An empty MonoBehaviour subclass; it defines no members, so it serves only as a component type.
 */
using UnityEngine;
 
public class AdMobAndroidEventListener : MonoBehaviour
{
	
}
