/*
 * Exposes a material resource name as a serialized field; Awake does nothing.
 */
using UnityEngine;
using System.Security.Cryptography;


public class PlatformMaterial : MonoBehaviour
{
	public string ResourceMaterial = string.Empty;

	public void Awake()
	{
	}
}
