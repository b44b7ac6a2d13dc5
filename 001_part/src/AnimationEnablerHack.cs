using UnityEngine;
using System.Collections;

public class AnimationEnablerHack : MonoBehaviour
{
	/// <summary>
	/// Lives about one frame: its first Update queues destruction for that frame's end.
	/// </summary>
	private IEnumerator SelfDestruct()
	{
		yield return new WaitForEndOfFrame();
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		StartCoroutine(SelfDestruct());
	}
}
