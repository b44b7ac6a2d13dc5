/*
 * Holds a hard-coded cinematic script and turns it into tween components when the scene starts.
 * The constructor builds a list of groups. Each group is an array of named objects, and each
 * object carries four lists of timed steps: position, rotation, alpha and scale. Start reads the
 * first group, finds each object in the scene by name and attaches a UnityTween. It then copies
 * every step into the matching tween array, converting the interpolation enum through
 * FromInterpolationToEase.
 */
using UnityEngine;
using System.Collections.Generic;

public class CinematicElementsLoader: MonoBehaviour {	

	/// <summary>
	/// One scene object and its steps; Start looks it up by mObjectName, so the name must match the
	/// scene object's name exactly.
	/// </summary>
	public class CinematicAnimatedObject
	{
		public string mObjectName;
		public List<CinematicAnimation> mTranslationList;
		public List<CinematicAnimation> mRotationList;
		public List<CinematicAnimation> mAlphaList;
		public List<CinematicAnimation> mScaleList;

		public CinematicAnimatedObject(string objectname, List<CinematicAnimation> translationlist, List<CinematicAnimation> rotationlist, List<CinematicAnimation> alphalist, List<CinematicAnimation> scalelist)
		{
			mObjectName = objectname;
			mTranslationList = translationlist;
			mRotationList = rotationlist;
			mAlphaList = alphalist;
			mScaleList = scalelist;
		}
	}

	/// <summary>
	/// One timed step. mParam is boxed: Start unboxes it as float for alpha steps and as Vector3
	/// for the other kinds, so an alpha value stored as a double or int would throw
	/// InvalidCastException at that cast.
	/// </summary>
	public class CinematicAnimation
	{
		public float mStartTime;
		public float mDuration;
		/// <summary>
		/// Start sets each tween's type from the list the step sits in, not from this field.
		/// </summary>
		public TweenType mFunction;
		public Interpolation mInterpolation;
		public object mParam;

		public CinematicAnimation(float start, float duration, TweenType func, object param, Interpolation inter)
		{
			mStartTime = start;
			mDuration = duration;
			mFunction = func;
			mParam = param;
			mInterpolation = inter;
		}
	}

	public enum Interpolation {
		Linear,
		Exp,
		Cubic,
		Sine,
	}

	const float fade_duration = 0f;

	/// <summary>
	/// The outer index selects a group; Start reads index 0 only.
	/// </summary>
	readonly List<CinematicAnimatedObject[]> AnimationElementsList;

	public CinematicElementsLoader()
	{
		List<CinematicAnimatedObject[]> AnimationElement = new List<CinematicAnimatedObject[]>();
		
		List<CinematicAnimation> mTranslation13 = new List<CinematicAnimation>	{
			new CinematicAnimation(0.0f, 0.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, -1.0f), Interpolation.Linear),
		};
		List<CinematicAnimation> mRotation13 = new List<CinematicAnimation>	{
			new CinematicAnimation(4.0f, 1.0f, TweenType.TweenRotation, new Vector3(0.0f, 0.0f, 90.0f), Interpolation.Linear),
		};
		List<CinematicAnimation> mAlpha13 = new List<CinematicAnimation>	{
			new CinematicAnimation(0.0f, 0.0f, TweenType.TweenAlpha, 0.5f, Interpolation.Linear),
		};
		// An empty list gives a zero-length scale array in Start, and its copy loop adds nothing.
		List<CinematicAnimation> mScale13 = new List<CinematicAnimation>{};
		
		// The length must equal the number of slots filled below, because Start reads the fields
		// of every entry and an unfilled slot stays null.
		CinematicAnimatedObject[] AnimationElement13 = new CinematicAnimatedObject[3];
		
		AnimationElement13[0] = new CinematicAnimatedObject("12_hapou_gene", mTranslation13, mRotation13, mAlpha13, mScale13);
		// Three position steps. The first sets (1,1,0) at time 0 with zero duration. The next two
		// start at 6 and 10, each lasting 4, and target (1,1,2) and then (1,1,-2). Start copies
		// them as delays 0, 6, 10 and totalTimes 0, 4, 4.
		List<CinematicAnimation> mTranslation14 = new List<CinematicAnimation>{
			new CinematicAnimation(0.0f, 0.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, 0.0f), Interpolation.Linear),
			new CinematicAnimation(6.0f, 4.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, 2.0f), Interpolation.Linear),
			new CinematicAnimation(10.0f, 4.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, -2.0f), Interpolation.Linear)
		};
		List<CinematicAnimation> mRotation14 = new List<CinematicAnimation>
		{
			new CinematicAnimation(4.0f, 1.0f, TweenType.TweenRotation, new Vector3(0.0f, 0.0f, 90.0f), Interpolation.Linear),
		};
		List<CinematicAnimation> mAlpha14 = new List<CinematicAnimation>{
			new CinematicAnimation(0.0f, 0.0f, TweenType.TweenAlpha, 0.5f, Interpolation.Linear),
		};
		List<CinematicAnimation> mScale14 = new List<CinematicAnimation>{
			new CinematicAnimation(1.0f, 2.0f, TweenType.TweenScale, new Vector3(2.0f, 2.0f, 2.0f), Interpolation.Linear),
		};
		AnimationElement13[1] = new CinematicAnimatedObject("12_hapou_gene2", mTranslation14, mRotation14, mAlpha14, mScale14);

		List<CinematicAnimation> mTranslation15 = new List<CinematicAnimation>{
			new CinematicAnimation(0.0f, 0.0f, TweenType.TweenPosition, new Vector3(1.0f, 1.0f, 1.0f), Interpolation.Linear),
		};
		List<CinematicAnimation> mRotation15 = new List<CinematicAnimation>	{
			new CinematicAnimation(4.0f, 1.0f, TweenType.TweenRotation, new Vector3(0.0f, 0.0f, 90.0f), Interpolation.Linear),
		};
		List<CinematicAnimation> mAlpha15 = new List<CinematicAnimation>
		{
			new CinematicAnimation(0.0f, 0.0f, TweenType.TweenAlpha, 0.5f, Interpolation.Linear),
		};
		List<CinematicAnimation> mScale15 = new List<CinematicAnimation>{};
		AnimationElement13[2] = new CinematicAnimatedObject("12_hapou_gene3", mTranslation15, mRotation15, mAlpha15, mScale15);

		AnimationElement.Add(AnimationElement13);
		// Groups 1 to 4 are empty arrays holding no objects.
		AnimationElement.Add (new CinematicAnimatedObject[0]); //１
		AnimationElement.Add (new CinematicAnimatedObject[0]); //２
		AnimationElement.Add (new CinematicAnimatedObject[0]); //３
		AnimationElement.Add (new CinematicAnimatedObject[0]); //４ 	
		AnimationElementsList = AnimationElement;
	}

	/// <summary>
	/// Maps each interpolation to the ease-in form of the same curve; any other value, such as an
	/// integer cast outside the four members, falls through to Linear.
	/// </summary>
	private Ease FromInterpolationToEase(Interpolation inter)
	{
		switch (inter) {
		case Interpolation.Cubic:
			return Ease.EaseInCubic;
			
		case Interpolation.Exp:
			return Ease.EaseInExpo;
			
		case Interpolation.Linear:
			return Ease.Linear;
			
		case Interpolation.Sine:
			return Ease.EaseInSine;
		}
		
		return Ease.Linear;
	}

	// Use this for initialization
	void Start () {
		// Only group 0 is turned into tweens.
		foreach (CinematicAnimatedObject element in AnimationElementsList[0]) {
			// GameObject.Find searches active objects only and returns null when none matches, so
			// each named object must exist and be active when Start runs.
			GameObject o = GameObject.Find(element.mObjectName);
			UnityTween tween = o.AddComponent<UnityTween>();
			
			// Each tween array is sized from its list's Count, so the index i used below stays in
			// range.
			tween.scales = new TweenScaleObject[element.mScaleList.Count];
			
			tween.rotations = new TweenRotationObject[element.mRotationList.Count];
			
			tween.alphas = new TweenAlphaObject[element.mAlphaList.Count];
			
			tween.positions = new TweenPositionObject[element.mTranslationList.Count];
			
			// i is the write index into the current tween array; it is reset before each list
			// because every array starts at 0.
			int i = 0;
			
			foreach (CinematicAnimation ca in element.mAlphaList)
			{
				TweenAlphaObject elem = new TweenAlphaObject();
				elem.tweenValue = (float)ca.mParam;
				elem.delay = ca.mStartTime;
				elem.totalTime = ca.mDuration;
				// The type comes from which list is being copied, so a step placed in the wrong
				// list takes that list's type, and its mParam must match that list's cast.
				elem.tweenType = TweenType.TweenAlpha;
				elem.ease = FromInterpolationToEase(ca.mInterpolation);
				tween.alphas[i] = elem;
				i ++;
			}
			
			i = 0;
			
			foreach (CinematicAnimation ca in element.mRotationList)
			{
				TweenRotationObject elem = new TweenRotationObject();
				elem.tweenValue = (Vector3)ca.mParam;
				elem.delay = ca.mStartTime;
				elem.totalTime = ca.mDuration;
				elem.tweenType = TweenType.TweenRotation;
				elem.ease = FromInterpolationToEase(ca.mInterpolation);
				tween.rotations[i] = elem;
				i ++;
			}
			
			i = 0;
			
			foreach (CinematicAnimation ca in element.mTranslationList)
			{
				TweenPositionObject elem = new TweenPositionObject();
				elem.tweenValue = (Vector3)ca.mParam;
				elem.delay = ca.mStartTime;
				elem.totalTime = ca.mDuration;
				elem.tweenType = TweenType.TweenPosition;
				elem.ease = FromInterpolationToEase(ca.mInterpolation);
				tween.positions[i] = elem;
				i ++;
			}
			
			i = 0;
			
			foreach (CinematicAnimation ca in element.mScaleList)
			{
				TweenScaleObject elem = new TweenScaleObject();
				elem.tweenValue = (Vector3)ca.mParam;
				elem.delay = ca.mStartTime;
				elem.totalTime = ca.mDuration;
				elem.tweenType = TweenType.TweenScale;
				elem.ease = FromInterpolationToEase(ca.mInterpolation);
				tween.scales[i] = elem;
				i ++;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
