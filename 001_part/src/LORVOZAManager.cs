/*
 * Survives scene loads and loads "Menu" on notification, ignoring the string argument.
 */
using UnityEngine;

public class LORVOZAManager: MonoBehaviour
{
		public static void Init ()
		{
		}

		public void Awake ()
		{
				DontDestroyOnLoad (gameObject);
		
		}

		public void MainMenuNotification (string empty)
		{
			LoadLevelHelper.LoadLevel ("Menu");
		}
	
}
