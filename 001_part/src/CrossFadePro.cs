/*
 * Cross-fades between two cameras using an owned ScreenWipe, switching direction on each accepted
 * call and ignoring calls made while a fade is still running.
 */
using UnityEngine;
using System.Collections;

public class CrossFadePro : MonoBehaviour
{
	
	public float fadeTime = 5.0f;
	public Camera camera1;
	public Camera camera2;
	ScreenWipe screenWipe = new ScreenWipe();
	
	bool inProgress = false;
	bool swap;
	
	void Start()
	{
		screenWipe.InitCam();
	}
	
	void Update()
	{
		
		screenWipe.Update();
	}
	
	public void DoCrossFade()
	{
		StartCoroutine( DoFade() );
	}
	
	public IEnumerator DoFade()
	{
		if(inProgress )
			yield break;
		
		
		inProgress = true;
		

		// The first accepted call fades from camera1 to camera2, and the next one fades back
		// again.
		swap = !swap;

		yield return StartCoroutine( screenWipe.CrossFadePro( swap ? camera1 : camera2,  swap ? camera2 : camera1, fadeTime ) );
		
		
		inProgress = false;
	}
}
