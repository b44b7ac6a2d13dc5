/*
 * An empty MonoBehaviour; its class body declares no fields or methods.
 */
using UnityEngine;

public class AndroidTool : MonoBehaviour
{
	
}
