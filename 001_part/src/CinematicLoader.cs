using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the cutscene the "CinematicParamObject" describes: instantiates its asset (under the
/// object named AttachToName, if any), plays its sound, and handles the events the cutscene's
/// CutsceneEventReceiver relays: subtitles, showing and hiding objects, fades, mute, camera cuts
/// and the end, which it reports to the params' onAnimationFinished.
/// </summary>
public class CinematicLoader : MonoBehaviour
{
	/// <summary>
	/// Told when a cutscene ends.
	/// </summary>
	public interface ICinematicOnAnimationFinished
	{
		void OnAnimationFinished(int cinematicIndex);
	}

	private CinematicParamsObject mParams;
	private GameObject mCutscene;
	private AudioSource mSound;
	// Subtitle lines of SubtitleAsset, "id=text", by id.
	private Dictionary<string, string> mSubtitles = new Dictionary<string, string>();
	private string mSubtitle = string.Empty;
	private Texture2D mFadeTexture;
	private bool mFadeIn;
	private float mFadeStart;
	private float mFadeTime;
	// Black over the screen: 0 none, 1 all.
	private float mFadeAlpha = 0f;

	void Start()
	{
		mParams = CinematicParamsObject.GetOrCreate();

		mCutscene = Object.Instantiate(AssetLoader.Load<GameObject>(mParams.AssetToLoad)) as GameObject;
		if (mParams.AttachToName.Length > 0)
		{
			mCutscene.transform.parent = GameObject.Find(mParams.AttachToName).transform;
		}
		CutsceneEventReceiver receiver = mCutscene.GetComponent<CutsceneEventReceiver>();
		if (receiver == null)
		{
			receiver = mCutscene.AddComponent<CutsceneEventReceiver>();
		}
		receiver.RegisterOwner(this);

		if (mParams.SubtitleAsset.Length > 0)
		{
			foreach (string line in AssetLoader.Load<TextAsset>(mParams.SubtitleAsset).text.Split('\n'))
			{
				int equals = line.IndexOf('=');
				if (equals > 0)
				{
					mSubtitles[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
				}
			}
		}

		if (mParams.SoundAsset.Length > 0)
		{
			mSound = gameObject.AddComponent<AudioSource>();
			mSound.clip = AssetLoader.Load<AudioClip>(mParams.SoundAsset);
			mSound.Play();
		}

		if (Camera.main != null)
		{
			Camera.main.orthographic = mParams.ortho;
		}

		mFadeTexture = new Texture2D(1, 1);
		mFadeTexture.name = "fade";
		mFadeTexture.SetPixel(0, 0, Color.black);
		mFadeTexture.Apply();
	}

	void Update()
	{
		if (mFadeTime > 0f)
		{
			float p = Mathf.Clamp01((Time.time - mFadeStart) / mFadeTime);
			mFadeAlpha = mFadeIn ? 1f - p : p;
		}
	}

	void OnGUI()
	{
		if (mFadeAlpha > 0f)
		{
			Color color = GUI.color;
			GUI.color = new Color(0f, 0f, 0f, mFadeAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), mFadeTexture);
			GUI.color = color;
		}
		if (mSubtitle.Length > 0)
		{
			GUI.Label(new Rect(0, Screen.height - 80, Screen.width, 60), mSubtitle);
		}
	}

	/// <summary>
	/// Shows the subtitle line of that id (the text itself when SubtitleAsset lacks it); an empty
	/// text clears it.
	/// </summary>
	public void CutsceneEvent(string text)
	{
		string line;
		mSubtitle = mSubtitles.TryGetValue(text, out line) ? line : text;
	}

	public void ShowObject(string name)
	{
		GameObject.Find(name).GetComponent<Renderer>().enabled = true;
	}

	public void HideObject(string name)
	{
		GameObject.Find(name).GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// Fades from black (fadeIn) or to black over time seconds.
	/// </summary>
	public void FadeEvent(bool fadeIn, float time)
	{
		mFadeIn = fadeIn;
		mFadeStart = Time.time;
		mFadeTime = time;
		mFadeAlpha = fadeIn ? 1f : 0f;
	}

	public void CinematicEndEvent()
	{
		if (mParams.onAnimationFinished != null)
		{
			mParams.onAnimationFinished.OnAnimationFinished(mParams.cinematicIndex);
		}
		Object.Destroy(mCutscene);
	}

	public void MuteEvent()
	{
		if (mSound != null)
		{
			mSound.mute = true;
		}
	}

	/// <summary>
	/// Cuts to the other camera of the scene's CrossFadePro, cross-fading.
	/// </summary>
	public void CameraCutEvent()
	{
		foreach (CrossFadePro crossFade in Object.FindObjectsOfType(typeof(CrossFadePro)))
		{
			crossFade.DoCrossFade();
		}
	}
}
