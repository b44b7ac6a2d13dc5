/*
 * Keeps the object and removes only this component when platformRatio matches PlatformConfig;
 * otherwise it destroys the whole object.
 */
using UnityEngine;

public class iOSPlatformSpecific : MonoBehaviour {	
	
	public PlatformConfig.PlatformRatio platformRatio; 
	void Awake()
	{		
		if( platformRatio == PlatformConfig.RatioEnum )
		{
			Object.Destroy( this );
		}
		else
		{
			Object.Destroy( gameObject );
		}
	}
}
