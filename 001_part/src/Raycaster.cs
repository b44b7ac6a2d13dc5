/*
 * Holds a public flag marking whether raycasting is on.
 */
using UnityEngine;

public class Raycaster : MonoBehaviour
{
	public bool mRaycasting = true;
}
