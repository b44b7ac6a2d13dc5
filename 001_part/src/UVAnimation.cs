/*
 * Steps through an ordered frame list taken from an AnimationInfo, with its settings read from the
 * first frame. Callers set the cursor and direction with Reset or PlayInReverse, then call
 * GetNextFrame until it returns false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UVAnimation
{
	protected IList<Spriteoid> frames;
	protected int curFrame;
	protected int stepDir = 1;

	public string name;
	public bool	loopReverse;
	public float framerate;
	public bool	flipAnimation;
	public bool autoPause;
	public int pauseDelay;
	public int pauseFrame;
	public int minPauseDelay;
	public int maxPauseDelay;

	public UVAnimation(SubSprite sprite, AnimationInfo animInfo) {
		name = animInfo.Name;
		frames = animInfo.Spriteoids;
		// Flip, pause and framerate settings come only from frame 0, so an empty frame list throws
		// here.
		flipAnimation = frames[0].flip;
		pauseFrame = frames[0].pause;
		minPauseDelay = frames[0].MinPauseDelay;
		maxPauseDelay = frames[0].MaxPauseDelay;
		framerate = frames[0].duration;
	}

	public void Reset() {
		curFrame = 0;
		stepDir = 1;
	}

	public void ResetRandom() {
		Reset();
		// Unity's integer Range excludes the upper bound, so the last frame is never picked as a
		// random start.
		curFrame = UnityEngine.Random.Range(0, frames.Count - 1);
	}

	public void PlayInReverse() {
		stepDir = -1;
		curFrame = frames.Count - 1;
	}

	public Spriteoid GetCurrentFrame()
	{
		if (frames != null && curFrame < frames.Count) {
			return frames[curFrame]; 					 
		}
		
		return null;
	}
	
	public bool GetNextFrame(out Spriteoid spriteoid)
	{				
        // With 3 frames played forward, frames 0 to 2 are returned and the fourth call ends the
        // pass.
        if (curFrame + stepDir > frames.Count || curFrame + stepDir < -1) {
            if (stepDir > 0 && loopReverse) {
                stepDir = -1;
                curFrame += stepDir;
                spriteoid = frames[curFrame];
            } else {
			    spriteoid = frames[frames.Count-1];
				return false;
            }
		} else {
			spriteoid = frames[curFrame];			
			curFrame += stepDir;
		}
		return true;
	}
	
	public int GetCurrentFrameID()
	{
		return curFrame;
	}
	
	public void SetCurrentFrameID(int frameID)
	{
		if (frameID >= frames.Count) {
			frameID = frames.Count - 1;
		}
		curFrame = frameID;
	}

	public int GetFrameCount()
	{
		if (frames != null)
			return frames.Count;

		return 0;
	}
}
