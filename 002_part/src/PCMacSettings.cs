/*
 * A component holding a productName and width and height integers that default to 1024 by 768.
 */
using UnityEngine;

public class PCMacSettings : MonoBehaviour
{
	public string productName;
	public int width = 1024;
	public int height = 768;
	
}
