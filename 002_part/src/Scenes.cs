/*
 * A component keeping an array of Unity object references in a field named scenes.
 */
using System;
using UnityEngine;

public class Scenes : MonoBehaviour
{
	public UnityEngine.Object[] scenes;
}
