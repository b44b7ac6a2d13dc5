/*
 * Repositions a Button, or else the transform, as its base position plus the iPhoneOffset, and
 * repeats this whenever the screen size changes.
 */
using UnityEngine;

public class PlatformPosition : MonoBehaviour 
{
	public Vector3 iPhoneOffset = Vector3.zero;
	
	/// <summary>
	/// Screen size at the last reposition; Update compares against it to detect a resize.
	/// </summary>
	float lastW;
	float lastH;
	Vector2 basePos;
	Vector3 basePos3;
	
	/// <summary>
	/// The base position is captured once, so later repositions start from it and do not stack the
	/// offset.
	/// </summary>
	void Start()
	{
		Button pButton = gameObject.GetComponent<Button>();
		
		if ( pButton != null )	
			basePos = pButton.ScreenPosition;
		else
			basePos3 = transform.position;
		
		UpdatePosition();
	}
	
	public void Update()
	{
		if ( Screen.width != lastW || Screen.height != lastH )
			UpdatePosition();
	}
	
	void UpdatePosition ()
	{
		Button pButton = gameObject.GetComponent<Button>();
		
		if ( pButton != null )	
		{
			pButton.ScreenPosition = basePos + Vector2.zero.Offset3_2( (Vector2)iPhoneOffset );
			pButton.UpdatePosition();
		}
		else
		{
			transform.position = basePos3 + Vector3.zero.Offset3_2( iPhoneOffset );
		}
		
		lastW = Screen.width;
		lastH = Screen.height;
	}
}
