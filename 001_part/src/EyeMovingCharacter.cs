/*
 * Draws two eye sprites over a background sprite and moves each pupil toward a target point,
 * clamped to a circle of MAX_RADIUS around that eye's center. Init must run first, because it
 * creates the sprites that every other method moves. Update handles two modes. In one, the eyes
 * follow the mouse. In the other, they follow a tweened GameObject that glides to a random entry
 * of a point array after a random number of timer units. SetFreeLookingEye and
 * SetEyeOffsetFromCenter switch the mode, and LookAt aims the eyes at any point directly.
 */
using UnityEngine;
using System;

public class EyeMovingCharacter {
	
	public enum EyeMovementType {
		LookAtMouse = 0,
		LookAtPoint,
		LookAtRandomArrayPoints,
	}
	
	
	private Sprite mRightEyeSprite = null;
	private Sprite mLeftEyeSprite = null;
	private Sprite mEyeBackgroundSprite = null;
	private Vector3 mLeftEyeCenterPosition = Vector3.zero;
	private Vector3 mRightEyeCenterPosition = Vector3.zero;
	private Vector3 mEyeBackgroundPosition = Vector3.zero;
	
	private float mZIndex;
	
	private EyeMovementType mEyeMovementType;
	
	/// <summary>
	/// This is the farthest a pupil may move from its center, in the same units as the positions.
	/// Targets beyond it are clamped to the circle's edge.
	/// </summary>
	private readonly float MAX_RADIUS = 3.0f;
	
	private Vector2[] mLookAtPosition = null;
	/// <summary>
	/// This is the timer value that triggers the next random target. It is re-rolled after each
	/// jump, between mMinFrequency inclusive and mMaxFrequency exclusive.
	/// </summary>
	private int mFrequency;
	private int mMinFrequency;
	private int mMaxFrequency;
	private Timer mTimer = new Timer();
	private GameObject mFollowPoint = null;
	private UnityTween mTweenComponent = null;
	
	private int mCurrentLookAtPosition = 0;

	public EyeMovingCharacter () {
	}
	
	public void Init(string rightEyeSpriteName,string leftEyeSpriteName,
					 string eyeBackgroundSpriteName,
		              Vector2 rightEyeCenterPosition,Vector2 leftEyeCenterPosition, 
		              Vector2 eyeBackgroudPosition,
					  float zIndex) {
		mZIndex = zIndex;		
		mRightEyeCenterPosition = rightEyeCenterPosition;
		mLeftEyeCenterPosition = leftEyeCenterPosition;	
		mEyeBackgroundPosition = eyeBackgroudPosition;
		
		mRightEyeSprite = SpriteSet.InstanciateSprite(rightEyeSpriteName);
		mRightEyeSprite.hidden = false;
		mRightEyeSprite.SetCenterPosition(mRightEyeCenterPosition);
		mRightEyeSprite.SetDrawLayer(Z_LAYER.FOREGROUND);
		// Pupils use zIndex + 1 and the background uses zIndex + 2. RepositionEye reapplies the
		// same + 1 after every move.
		mRightEyeSprite.SetZ(mZIndex + 1.0f);
		mRightEyeSprite.Transform();
		
		mLeftEyeSprite = SpriteSet.InstanciateSprite(leftEyeSpriteName);
		mLeftEyeSprite.hidden = false;
		mLeftEyeSprite.SetCenterPosition(mLeftEyeCenterPosition);
		mLeftEyeSprite.SetDrawLayer(Z_LAYER.FOREGROUND);
		mLeftEyeSprite.SetZ(mZIndex + 1.0f);
		mLeftEyeSprite.Transform();
		
		mEyeBackgroundSprite = SpriteSet.InstanciateSprite(eyeBackgroundSpriteName);
		mEyeBackgroundSprite.hidden = false;
		mEyeBackgroundSprite.SetPosition(mEyeBackgroundPosition);
		mEyeBackgroundSprite.SetDrawLayer(Z_LAYER.BACKGROUND);
		mEyeBackgroundSprite.SetZ(mZIndex + 2.0f);
		mEyeBackgroundSprite.Transform();
	}
	
	public void Update() {
		// The mode field defaults to LookAtMouse (value 0), so the eyes follow the mouse until
		// another mode is set. LookAtPoint does nothing per frame, so its offset stays fixed.
		if (mEyeMovementType == EyeMovementType.LookAtMouse) {
			RepositionEye(mRightEyeSprite,mRightEyeCenterPosition);
			RepositionEye(mLeftEyeSprite,mLeftEyeCenterPosition);
		} else if (mEyeMovementType == EyeMovementType.LookAtRandomArrayPoints) {
			mTimer.Update();
			if (mTimer.getTime() >= mFrequency) {
				// The integer Random.Range excludes the upper bound, so the index stays within the
				// array. The same point can be picked twice in a row.
				mCurrentLookAtPosition = UnityEngine.Random.Range(0,mLookAtPosition.Length);
				mTweenComponent.positions[0].tweenValue = mLookAtPosition[mCurrentLookAtPosition];
				mTweenComponent.Start();
				mFrequency = UnityEngine.Random.Range(mMinFrequency,mMaxFrequency);
				mTimer.resetTime();
				mTimer.startTime();
			}
			// The tween moves the follow point, and the eyes read its position every frame, so
			// they glide rather than jump.
			LookAt(mFollowPoint.transform.position);
		}
	}
	
	private void RepositionEye(Sprite eyeSprite,Vector3 eyeCenterPosition) {
		Vector3 screenPosition = GetMouseToScreenPosition();
		RepositionEye(eyeSprite,eyeCenterPosition,screenPosition);
	}
	
	private Vector3 GetMouseToScreenPosition() {
		Camera camera = UnityEngine.Camera.mainCamera;
		Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, camera.nearClipPlane));
		// Y and Z are negated before the point is used as a sprite position.
		return new Vector3(worldPoint.x,-worldPoint.y, -worldPoint.z);	
	}
	
	private void RepositionEye(Sprite eyeSprite,Vector3 eyeCenterPosition, Vector3 screenPosition) {
	    // The first vector reduces to (0, -MAX_RADIUS), a fixed reference. Acos only yields 0 to
	    // π, so the side is fixed below.
	    float angle = GetCircleAngle(eyeCenterPosition - new Vector3(0,MAX_RADIUS) - eyeCenterPosition, screenPosition - eyeCenterPosition);
		
		// Targets left of center get 2π minus the angle. For example, center (0,0) and target
		// (-5,0) give π/2, which becomes 3π/2. GetCircumferencePoints then returns (-3,0), while
		// target (5,0) gives (3,0).
		if (screenPosition.x < eyeCenterPosition.x) {
			angle = (2*Mathf.PI) - angle;
		}
				
		// Only x and y are compared, using squared lengths to avoid a square root. Inside the
		// circle, the pupil sits exactly on the target.
		if (((Vector2)(eyeCenterPosition-screenPosition)).sqrMagnitude > MAX_RADIUS*MAX_RADIUS) {
			eyeSprite.SetCenterPosition(GetCircumferencePoints(MAX_RADIUS,eyeCenterPosition,angle));
		} else {
			eyeSprite.SetCenterPosition(screenPosition);	
		}
		
		eyeSprite.SetZ(mZIndex + 1.0f);

	}
	
	public void LookAt(Vector3 screenPosition) {
		RepositionEye(mRightEyeSprite,mRightEyeCenterPosition,screenPosition);
		RepositionEye(mLeftEyeSprite,mLeftEyeCenterPosition,screenPosition);
	}
	
	public void SetEyeOffsetFromCenter(Vector3 eyeOffset) {
		// The offset is absolute from the stored centers, not cumulative, and Update stops moving
		// the eyes in this mode.
		mEyeMovementType = EyeMovementType.LookAtPoint;
		mRightEyeSprite.SetCenterPosition(mRightEyeCenterPosition + eyeOffset);
		mRightEyeSprite.SetZ(mZIndex + 1.0f);
		mLeftEyeSprite.SetCenterPosition(mLeftEyeCenterPosition + eyeOffset);
		mLeftEyeSprite.SetZ(mZIndex + 1.0f);
	}
	
	/// <summary>
	/// Each call creates a new follow GameObject. An empty positions array fails when it is
	/// indexed.
	/// </summary>
	public void SetFreeLookingEye(Vector2[] positions,int minFrequency,int maxFrequency) {
		mEyeMovementType = EyeMovementType.LookAtRandomArrayPoints;
		mFollowPoint = new GameObject("MovingEyeFollowPoint");
		mLookAtPosition = positions;
		mCurrentLookAtPosition = UnityEngine.Random.Range(0,positions.Length);
		mFollowPoint.transform.position = positions[mCurrentLookAtPosition];
		mTweenComponent = mFollowPoint.AddComponent<UnityTween>();
		mTweenComponent.positions = new TweenPositionObject[1];
		mTweenComponent.positions[0] = new TweenPositionObject();
		mTweenComponent.positions[0].delay = 0;
		mTweenComponent.positions[0].ease = Ease.EaseInOutSine;
		// The tween moves the follow point over one time unit with a sine ease. Update writes
		// tweenValue before each Start.
		mTweenComponent.positions[0].totalTime = 1;
		LookAt(mFollowPoint.transform.position);
		mMinFrequency = minFrequency;
		mMaxFrequency = maxFrequency;
		// This is the delay before the first jump.
		mFrequency = UnityEngine.Random.Range(minFrequency,maxFrequency);
		mTimer.resetTime();
		mTimer.startTime();
	}

	
	private float GetCircleAngle(Vector2 v1, Vector2 v2) {
		float cosTheta =  Vector2.Dot(v1.normalized,v2.normalized);
		return Mathf.Acos(cosTheta);
	}
	
	
	/// <summary>
	/// An angle of 0 gives (Origin.x, Origin.y - Radius), which matches the reference vector in
	/// RepositionEye. The angle turns toward +x.
	/// </summary>
	private Vector2 GetCircumferencePoints(float Radius, Vector2 Origin, float Angle) { 
		Vector2 points;
		points.x = Origin.x + (Radius * Mathf.Sin(Angle));
		points.y = Origin.y + (Radius * -Mathf.Cos(Angle)); 
		return points;
	}
	
}
