/*
 * A component holding two inspector-editable flags, both false unless they are set in the scene.
 */
using UnityEngine;

public class BinaryConfig : MonoBehaviour
{
	public bool TxtToBinary = false;
	public bool BinaryToTxt = false;

}
