/*
 * Shows an extra animated sprite in front of or behind a building's sprite. SetAnimationInfo picks
 * one of three modes: a looping animation created at once, a random mode, or no animation. In
 * random mode, Update waits a random delay and then plays "intro"; IntroFinished switches to
 * "loop"; LoopCompleted counts the loops and starts "outro"; OutroFinished frees the sprite and
 * starts the timer again. Every frame, Update moves the overlay to the building's center and Z.
 * SetAnimationInfo must run before Update, because Update reads mAnimInfo.
 */
using UnityEngine;

public class BuildingAnimation : MonoBehaviour
{
	private BuildingInfo 	mAnimInfo				= null;
	
	/// <summary>
	/// Counts finished loops in the current random cycle; set back to 0 when an intro starts and
	/// when the outro ends.
	/// </summary>
	private int 			mLoopCompleted			= 0;
	
	private Sprite			mBuildingSprite			= null;
	private Sprite			mAnimSprite				= null;
	
	/// <summary>
	/// Added to the building's Z: -1 when AnimFront is set, 1 otherwise, so a building at Z 10 with
	/// AnimFront puts the overlay at 9.
	/// </summary>
	private int 			mZOffset				= 0;
	
	private float 			mTimeToWait				= 0.0f;
	
	private Timer			mRandomTimer			= new Timer();
	
	private bool 			mIsAnimRunning			= true;
	
	public void SetAnimationInfo(BuildingInfo info, Sprite buildingSprite)
	{
		mIsAnimRunning = true;
		
		mAnimInfo = info;
		mBuildingSprite = buildingSprite;		
		
		// Frees any overlay left from an earlier call, so calling this method again does not leak
		// a sprite.
		if( mAnimSprite != null )
		{
			mAnimSprite.FreeSprite();
			mAnimSprite = null;
		}
		
		// AnimLoop is checked first, so it wins when AnimRandom is also set.
		if( mAnimInfo.AnimLoop )
		{			 
			mAnimSprite = SpriteSet.InstanciateAnimatedSprite(buildingSprite.Name);
			mAnimSprite.PlayAnim("loop",true);
		}
		else if ( mAnimInfo.AnimRandom )
		{				
			ResetRandomTimer(); 					
		}
		else
		{
			mIsAnimRunning = false;
		}
	
		// Only the looping mode has a sprite at this point; in random mode Update creates it
		// later.
		if( mAnimSprite == null ) // in case of dummy building
		{ 
			return;
		}
		
	
		if(mAnimInfo.AnimFront)
		{
			mZOffset = -1;
		}
		else
		{
			mZOffset = 1;
		}
		
		mAnimSprite.SetPosition( buildingSprite.GetPosition() );
		
		mAnimSprite.SetZ( mBuildingSprite.GetZ() + mZOffset );			
	}
	
	public void ResetAnimation()
	{	
		mRandomTimer.stopTime();
		// Setting this to false stops Update from starting another random cycle until
		// SetAnimationInfo runs again.
		mIsAnimRunning = false;
		
		if( mAnimSprite != null )
		{
			mAnimSprite.StopAnim();
			mAnimSprite.SetAnimCompleteDelegate( null );
			mAnimSprite.FreeSprite();
			mAnimSprite = null;
		}		
	}
	
	public bool IsAnimationRunning { get { return mIsAnimRunning; } }

	
	/***************************************************************/
	/*********			CALLBACKS ANIM RANDOM		****************/
	/***************************************************************/
	
	private void ResetRandomTimer()
	{
		mTimeToWait = Random.Range( mAnimInfo.AnimRandomMinDelay, mAnimInfo.AnimRandomMaxDelay );			
		mRandomTimer.resetTime();
		mRandomTimer.startTime();
	}
	
	public void IntroFinished()
	{
		mAnimSprite.PlayAnim("loop",true);
		mAnimSprite.SetAnimCompleteDelegate(LoopCompleted);
	}
	
	public void LoopCompleted()
	{
		mLoopCompleted++;
		// With AnimRandomLoopRepetition 3, the third completed loop switches to "outro".
		if( mLoopCompleted >= mAnimInfo.AnimRandomLoopRepetition )
		{
			mAnimSprite.PlayAnim("outro",true);
			mAnimSprite.SetAnimCompleteDelegate(OutroFinished);
		}
	}
	
	public void OutroFinished()
	{
		mLoopCompleted = 0;
		
		mAnimSprite.StopAnim();
		mAnimSprite.SetAnimCompleteDelegate( null );
		mAnimSprite.FreeSprite();
		mAnimSprite = null;
		
		if(mAnimInfo.AnimRandom)
		{
			ResetRandomTimer();
		}
	}
	
	/***************************************************************/
	/*********			MONO BEHAVIOUR UPDATE		****************/
	/***************************************************************/
	
	void Update()
	{
		mRandomTimer.Update();
		
		// Starts a cycle only when random mode is on, the timer is running, the random wait has
		// passed and ResetAnimation has not stopped the animation.
		if( mAnimInfo.AnimRandom && mRandomTimer.IsTimerRunning() && mRandomTimer.getTime() > mTimeToWait && mIsAnimRunning)
		{
			if( mAnimSprite != null )
			{
				mAnimSprite.FreeSprite();
				mAnimSprite = null;
			}
			
			mAnimSprite = SpriteSet.InstanciateAnimatedSprite(mBuildingSprite.Name);
			mLoopCompleted = 0;
			mAnimSprite.PlayAnim("intro",false);
			mAnimSprite.SetAnimCompleteDelegate(IntroFinished);
			
			// Stopping the timer means the intro fires once per wait; OutroFinished starts it
			// again.
			mRandomTimer.stopTime();
		}
		
		if( mAnimSprite != null )
		{			
			// Moves the overlay with the building each frame.
			mAnimSprite.SetCenterPosition( mBuildingSprite.GetCenterPosition() );	
			mAnimSprite.SetZ( mBuildingSprite.GetZ() + mZOffset );
		}	
	}
}
