/*
 * A component that exposes an editable Euler vector.
 */
using UnityEngine;

public class iPhoneCameraAutoRotator : MonoBehaviour 
{	
	public Vector3 Euler = new Vector3( 0,0,0 );
	
	public void Init ()
	{
	}
}
