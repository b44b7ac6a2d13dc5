/*
 * An empty MonoBehaviour component type with nothing declared inside its body.
 */
using UnityEngine;

public class ChartBoostEventListener : MonoBehaviour
{
	
}
