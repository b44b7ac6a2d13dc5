/*
 * Keeps the object alive across scene loads until its audio clip's length elapses, then destroys
 * it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class AudioSelfDestruct : MonoBehaviour
{
	private float length;

	private IEnumerator selfDestruct()
	{
		yield return new WaitForSeconds(length);
		Destroy(gameObject);
	}

	void Start()
	{
		length = audio.clip.length;
		DontDestroyOnLoad(this);
		StartCoroutine(selfDestruct());
	}
}
