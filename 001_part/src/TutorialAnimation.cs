using UnityEngine;

//----------------------------------------------------------------------
// TutorialAnimation.cs
// The tutorial pointer on the "TutorialAnimation" object. DisplayTutorialAnimation puts it at a point in
// screen pixels (y down; world (x, -y) like the buttons), where it bounces up and down until another
// one is shown; "none" stops it. DoPause holds it still while the game is paused.
//----------------------------------------------------------------------
public class TutorialAnimation : MonoBehaviour
{
	private const float BOUNCE_HEIGHT = 10f;	// pixels
	private const float BOUNCE_PERIOD = .6f;	// seconds

	private TutorialAnimationType mType = TutorialAnimationType.none;
	private Vector2 mScreenPosition;
	private float mTime;
	private bool mPaused;

	public void DisplayTutorialAnimation(Vector2 screenPos, TutorialAnimationType type)
	{
		mScreenPosition = screenPos;
		mType = type;
		mTime = 0;
		UpdatePosition();
	}

	public void DoPause(bool pause)
	{
		mPaused = pause;
	}

	void Update()
	{
		if (mType == TutorialAnimationType.none || mPaused)
			return;

		mTime += Time.deltaTime;
		UpdatePosition();
	}

	private void UpdatePosition()
	{
		// 0 at the point, BOUNCE_HEIGHT above it half a period later
		float bounce = (1 - Mathf.Cos(mTime * 2 * Mathf.PI / BOUNCE_PERIOD)) / 2 * BOUNCE_HEIGHT;
		transform.position = new Vector3(mScreenPosition.x, -mScreenPosition.y + bounce, transform.position.z);
	}
}
