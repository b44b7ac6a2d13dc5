/*
 * Forwards animation event calls to the CinematicLoader set by RegisterOwner, trimming object
 * names and mapping FadeIn and FadeOut onto one fade call with a direction flag.
 */
using UnityEngine;

public class CutsceneEventReceiver : MonoBehaviour
{
	// name      : "CutsceneEventReceiver"
	// type      : script

	private CinematicLoader mOwner;

	/// <summary>
	/// Must be called before any event arrives, because every handler uses mOwner without a null
	/// check.
	/// </summary>
	public void RegisterOwner(CinematicLoader Owner)
	{
		mOwner = Owner;
	}

	public void CutsceneEvent(string text)
	{
		mOwner.CutsceneEvent(text);
	}

	public void ShowObject(string name)
	{
		mOwner.ShowObject(name.Trim());
	}

	public void HideObject(string name)
	{
		mOwner.HideObject(name.Trim());
	}

	public void FadeIn(float time)
	{
		mOwner.FadeEvent(true, time);
	}

	public void FadeOut(float time)
	{
		mOwner.FadeEvent(false, time);
	}

    public void CinematicEndEvent()
    {
        mOwner.CinematicEndEvent();
    }

    public void MuteEvent()
    {
        mOwner.MuteEvent();
    }
    
    public void CameraCutEvent()
    {
        mOwner.CameraCutEvent();
    }
}
