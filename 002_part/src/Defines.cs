/*
 * A component keeping an inspector-editable string array, initialized empty rather than null.
 */
using UnityEngine;

public class Defines : MonoBehaviour
{
	public string[] defines = {};
}
