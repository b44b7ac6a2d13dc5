using UnityEngine;

/// <summary>
/// Keeps its GameObject (a sprite manager) alive across level loads.
/// </summary>
public class DontDestroyOnLoadBehavior : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
