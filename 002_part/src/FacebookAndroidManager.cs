/*
 * On Start, gives its GameObject a fixed name and keeps it across scene loads.
 */
using UnityEngine;

public class FacebookAndroidManager : MonoBehaviour
{
	void Start()
	{
		gameObject.name = "FacebookAndroidManager";
		DontDestroyOnLoad( gameObject );
	}
}
