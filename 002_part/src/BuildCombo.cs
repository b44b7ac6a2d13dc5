/*
 * A component exposing an inspector array of GameObject references named buildTargets.
 */
using UnityEngine;

public class BuildCombo : MonoBehaviour
{
	public GameObject[] buildTargets;
}
