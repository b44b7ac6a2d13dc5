/*
 * Cross-fades from one camera to another using four helper cameras and four planes created by
 * InitCam, which must run first and parks them all at (-1024, -1024, 0). CrossFadePro places each
 * helper camera at a fixed offset from the outgoing camera and renders it once, and places each
 * plane at an offset from the incoming camera. It then switches the cameras over and lowers mAlpha
 * from 1 toward 0. The host's per-frame Update call copies mAlpha into the planes' material alpha.
 * At the end, cleanup turns off the outgoing camera and parks everything again.
 */
using UnityEngine;
using System.Collections;

public class ScreenWipe {
	
	/// <summary>
	/// Slot i of obj, renderCamera, CamPos and PlanePos belong together.
	/// </summary>
	GameObject[] obj = new GameObject[4];
	Camera[] renderCamera = new Camera[4];
	
	Vector3[] CamPos = new Vector3[4];
	Vector3[] PlanePos = new Vector3[4];

    /// <summary>
    /// Remembers whether the incoming camera's AudioListener was enabled, so that cleanup
    /// re-enables it only if setup was the one that turned it off.
    /// </summary>
    private bool reEnableListener;
    /// <summary>
    /// Shared state: AlphaTimer writes this value and Update applies it to the planes.
    /// </summary>
    float mAlpha;
    
    void CameraSetup (Camera cam1, Camera cam2, bool cam1Active, bool enableThis)
    {
		cam1.gameObject.active = cam1Active;
		cam2.gameObject.active = true;
      
		AudioListener l = cam2.GetComponent<AudioListener>();
        if (l)
        {
          reEnableListener = l.enabled;
          l.enabled = false;
        }
     }

    /// <summary>
    /// Moves every plane and helper camera back to the same parking position InitCam uses.
    /// </summary>
    void CameraCleanup (Camera cam1, Camera cam2)
    {
        AudioListener l = cam2.GetComponent<AudioListener>();
        if (l && reEnableListener) l.enabled = true;
     
	   	cam1.gameObject.active = false;
		
		for( int i = 0; i < 4; i++)
		{
			obj[i].transform.position = new Vector3( -1024, -1024, 0 );
			renderCamera[i].transform.position = new Vector3( -1024, -1024, 0);
		}
    }
	
	/// <summary>
	/// index is 1-based (1 to 4) and maps to array slot index-1. The plane's alpha is forced to 1
	/// so that it starts fully opaque.
	/// </summary>
	public void Render( int index, Camera cam1, Camera cam2  )
	{
		obj[index - 1].transform.position = PlanePos[index-1] + cam2.transform.position;
		
		float r = obj[index-1].renderer.material.color.r;
		float g = obj[index-1].renderer.material.color.g;
		float b = obj[index-1].renderer.material.color.b;
		
		Color c = new Color( r, g, b, 1);
		
		obj[index-1].renderer.material.color = c;
		renderCamera[index - 1].transform.position = CamPos[index-1] + cam1.transform.position;
		renderCamera[index - 1].camera.Render();
	}
		
    /// <summary>
    /// The helper renders come before CameraSetup, so they still see both cameras in their pre-fade
    /// state. AlphaTimer is stepped by hand once per frame, so the fade lasts about time seconds.
    /// </summary>
    public IEnumerator CrossFadePro (Camera cam1, Camera cam2, float time)
    {
		Render( 1, cam1, cam2 );
		Render( 2, cam1, cam2 );
		Render( 3, cam1, cam2 );
		Render( 4, cam1, cam2 );
		
		CameraSetup (cam1, cam2, true, true);
        IEnumerator alphaTimer = AlphaTimer(time);
        while (alphaTimer.MoveNext())
        {
            yield return null;
        }
        CameraCleanup (cam1, cam2);
    }

    /// <summary>
    /// Lowers mAlpha by deltaTime/time on each frame; for example, time 2 at 60 fps takes about 120
    /// frames. The loop ends once mAlpha is zero or below.
    /// </summary>
    public IEnumerator AlphaTimer(float time)
    {
        float rate = 1.0f / time;
        mAlpha = 1.0f;
        while (mAlpha > 0.0f)
        {
            yield return null;
            mAlpha -= Time.deltaTime * rate;
        }
        yield return 1;
    }
	
	public void InitCam()
	{
		for( int i = 0; i < 4; i++ )
		{
			obj[i] = Object.Instantiate(AssetLoader.Load<GameObject>("Cinematic_crossfade/CrossfadeRT" + ( i + 1 ).ToString() )) as GameObject;
			obj[i].transform.position = new Vector3( -1024, -1024, 0 );
			GameObject go = Object.Instantiate(AssetLoader.Load<GameObject>("Cinematic_crossfade/CameraRT" + ( i + 1 ).ToString() )) as GameObject;
			renderCamera[i] = go.GetComponent<Camera>();
			renderCamera[i].transform.position = new Vector3( -1024, -1024, 0 );
		}
		
		CamPos[0] = new Vector3(.5f,-.5f, 0 );
		CamPos[1] = new Vector3(.5f,.25f, 0 );
		CamPos[2] = new Vector3(-.5f,.25f, 0 );
		CamPos[3] = new Vector3(-.5f,-.5f, 0 );
		
		PlanePos[0] = new Vector3(.5f,-.5f, -3 );
		PlanePos[1] = new Vector3(.5f,.25f, -3 );
		PlanePos[2] = new Vector3(-.5f,.25f, -3 );
		PlanePos[3] = new Vector3(-.5f,-.5f, -3 );
	}
	
	public void Update()
	{
		// A finished fade usually leaves mAlpha below zero, which stops the planes from being
		// touched. Before InitCam runs, the obj entries are null and are skipped.
		if( mAlpha < 0)
			return;
		if( obj == null )
			return;
		
			for( int i = 0; i < 4; i++ )
			{
				if( obj[i] == null )
					continue;
				
				float r = obj[i].renderer.material.color.r;
				float g = obj[i].renderer.material.color.g;
				float b = obj[i].renderer.material.color.b;
				
				Color c = new Color( r, g, b, mAlpha);
				obj[i].renderer.material.color = c;
			}
	}
}
