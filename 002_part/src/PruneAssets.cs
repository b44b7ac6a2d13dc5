/*
 * A component exposing one inspector-editable array whose elements are of type Platform.
 */
using UnityEngine;
	
public class PruneAssets : MonoBehaviour
{
	public Platform[] platforms;
}
