/*
 * Moves a sprite along a chain of quadratic Bezier segments once StartAnimation is called,
 * carrying along a particle emitter that is parented to the sprite. Start must run first: it
 * creates the hidden sprite and glow effect and reparents the scene object "FairyDust" under the
 * sprite. Each Update advances a parameter through the current segment at that segment's speed
 * and, independently, checks a timer that plays a sound and stops itself on reaching
 * GLOW_EFFECT_TIME. Public methods let other code reposition, scale, fade or hide the pieces.
 */
using UnityEngine;

public class MetaGoalAnimation : MonoBehaviour
{

    // Use this for initialization
    private void Start()
    {
        this.mSprite = SpriteSet.InstanciateSprite("icon_amber");
        this.mSprite.hidden = true;
        this.mSprite.SetDrawLayer(Z_LAYER.BACKGROUND);
        this.mSprite.SetZ(-750f);
        this.mSprite.client.transform.parent = this.gameObject.transform;
        // The sprite starts far outside the visible area; Update overwrites this position as soon
        // as the animation runs.
        this.mSprite.client.transform.localPosition = new Vector3(2000f, 2000f, 0f);

        this.mGlowEffect = SpriteSet.InstanciateAnimatedSprite("construction_complete");
        this.mGlowEffect.hidden = true;
        this.mGlowEffect.SetDrawLayer(Z_LAYER.BACKGROUND);
        this.mGlowEffect.SetZ(-749f);
        this.mGlowEffect.client.transform.parent = this.gameObject.transform;
        this.mGlowEffect.client.transform.localPosition = new Vector3(-50f, 0, -749);


        // GameObject.Find returns null when no active object has this name, so the scene must
        // contain one or GetComponent throws here.
        this.mFairyDust = GameObject.Find("FairyDust").GetComponent<ParticleEmitter>();
        // Parenting to the sprite makes the particles follow the path without further code.
        this.mFairyDust.gameObject.transform.parent = this.mSprite.client.transform;
        this.mFairyDust.gameObject.transform.localPosition = new Vector3(-16f, 0, 1f);
    }

    // Update is called once per frame
    private void Update()
    {
        if (this.mHasBeenStarted)
        {
            this.mTimer.Update();

            if (this.mTimer.getTime() >= this.GLOW_EFFECT_TIME)
            {
                this.mTimer.resetTime();
                this.mTimer.stopTime();
                AudioManager.PlaySFX("033_construction_completed");
            }

            if (!this.mHasReachedEnd)
            {
                // Dividing by the speed value makes it the segment's duration in seconds: at 60
                // fps, segment 0 (0.9) gains about 0.0185 per frame and lasts about 54 frames.
                // segmentSpeed needs at least one entry per entry in controlPoints; both have 15.
                this.BezierTime += Time.deltaTime / this.segmentSpeed[this.mCurrentIndex];
                // On the frame the parameter reaches 1 no position is written, so the sprite rests
                // at the last computed point. Passing the final index sets mHasReachedEnd, which
                // stops any further indexing.
                if (this.BezierTime >= 1)
                {
                    this.BezierTime = 0;
                    this.mCurrentIndex++;
                    if (this.mCurrentIndex >= this.controlPoints.Length)
                    {
                        this.mHasReachedEnd = true;
                    }
                }
                else
                {
                    Vector3 newPos = new Vector3();

                    // Quadratic Bezier (1-t)²P0 + 2t(1-t)P1 + t²P2; for segment 0 at t = 0.5 this
                    // gives x = 44.5 - 325 - 162.5 = -443 and y = -770.
                    newPos.x = (1f - BezierTime) * (1f - BezierTime) * this.controlPoints[this.mCurrentIndex].StartPoint.x +
                    2f * BezierTime * (1f - BezierTime) * this.controlPoints[this.mCurrentIndex].ControlPoint.x +
                    BezierTime * BezierTime * this.controlPoints[this.mCurrentIndex].EndPoint.x;
                    newPos.y = (1f - BezierTime) * (1f - BezierTime) * this.controlPoints[this.mCurrentIndex].StartPoint.y +
                    2f * BezierTime * (1f - BezierTime) * this.controlPoints[this.mCurrentIndex].ControlPoint.y +
                    BezierTime * BezierTime * this.controlPoints[this.mCurrentIndex].EndPoint.y;
                    // Matches the depth given to the sprite in Start.
                    newPos.z = -750f;

                    this.mSprite.client.transform.localPosition = newPos;
                    this.mSprite.Transform();
                }
            }
        }
    }
	
	public void GlowAnimCompleted() {
		this.mGlowEffect.SetAnimCompleteDelegate( null);
		this.mGlowEffect.hidden = true;
	}

    /// <summary>
    /// Needs Start to have run. BezierTime is not reset here, so a restart continues from whatever
    /// fraction was left.
    /// </summary>
    public void StartAnimation()
    {
        this.mCurrentIndex = 0;
        this.mHasBeenStarted = true;
        this.mHasReachedEnd = false;
        this.mSprite.hidden = false;
        this.mFairyDust.enabled = true;
        this.mFairyDust.emit = true;

        this.mTimer.resetTime();
        this.mTimer.startTime();
    }

    public void SetCenterPosition(Vector2 pos)
    {
        // The y axis is flipped before use; converting the Vector2 to a position sets z to 0.
        pos.y = -pos.y;
        this.gameObject.transform.position = pos;
    }

    public void SetGlowSize(Vector2 size)
    {
        Vector2 scale = new Vector2();
        // Each dimension is capped at 150 before being divided by the glow's size, so a width of
        // 200 on a 100-wide glow gives a scale of 1.5. The Vector2 sets the z scale to 0.
        scale.x = Mathf.Min(size.x, 150f) / this.mGlowEffect.width;
        scale.y = Mathf.Min(size.y, 150f) / this.mGlowEffect.height;

        this.mGlowEffect.client.transform.localScale = scale;
    }

    public void StopFairyDustEmission()
    {
        // Only emission is turned off; the emitter stays enabled.
        if (this.mFairyDust.emit)
        {
            this.mFairyDust.emit = false;
        }
    }

    public void SetBeetleAlpha(float percent)
    {
        // The value is used directly as alpha, so 1 is fully opaque and 0 invisible.
        this.mSprite.SetColor(new Color(1f, 1f, 1f, percent));
    }

    public void HideSprite()
    {
        this.mSprite.hidden = true;
    }

    //start, control and end point of one quadratic Bezier segment
    public class Triplet
    {
        public Vector2 StartPoint;
        public Vector2 ControlPoint;
        public Vector2 EndPoint;

        public Triplet(Vector2 start, Vector2 control, Vector2 end)
        {
            this.StartPoint = start;
            this.ControlPoint = control;
            this.EndPoint = end;
        }
    }


    /// <summary>
    /// Segments mostly start where the previous one ends; the last four retrace nearly the same
    /// loop as the four before them.
    /// </summary>
    public Triplet[] controlPoints = new Triplet[] {
    new Triplet(new Vector2(178, -977), new Vector2(-650, -977), new Vector2(-650, -149)),
    new Triplet(new Vector2(-650, -146), new Vector2(-650, 363), new Vector2(-138, 363)),
    new Triplet(new Vector2(-138, 363), new Vector2(178, 363), new Vector2(178, 47)),
    new Triplet(new Vector2(178, 47), new Vector2(178, -149), new Vector2(-17, -149)),
    new Triplet(new Vector2(-17, -149), new Vector2(-138, -149), new Vector2(-138, -29)),
    new Triplet(new Vector2(-138, -29), new Vector2(-138, 45), new Vector2(-64, 45)),
    new Triplet(new Vector2(-64, 45), new Vector2(-17, 45), new Vector2(-17, -1)),
    new Triplet(new Vector2(-17, -1), new Vector2(-17, -29), new Vector2(-43, -29)),
    new Triplet(new Vector2(-43, -29), new Vector2(-71, -28), new Vector2(-71, -1)),
    new Triplet(new Vector2(-71, -1), new Vector2(-71, 24), new Vector2(-43, 24)),
    new Triplet(new Vector2(-43, 24), new Vector2(-17, 24), new Vector2(-17, -1)),

    new Triplet(new Vector2(-17, -1), new Vector2(-17, -29), new Vector2(-43, -29)),
    new Triplet(new Vector2(-43, -29), new Vector2(-71, -29), new Vector2(-71, -1)),
    new Triplet(new Vector2(-71, -1), new Vector2(-71, 24), new Vector2(-43, 24)),
    new Triplet(new Vector2(-43, 24), new Vector2(-17, 24), new Vector2(-17, -1))
	};

    //these are animation speed control
    private float[] segmentSpeed = new float[] {
    0.9f, 0.7f, 0.5f, 0.325f, 0.225f,
    0.3f, 0.375f, 0.45f, 0.45f, 0.45f,
    0.45f, 0.45f, 0.45f, 0.45f, 0.45f };

    /// <summary>
    /// Fraction from 0 to 1 through the segment at mCurrentIndex.
    /// </summary>
    private float BezierTime;
    private int mCurrentIndex;
    private Sprite mSprite;
    private Sprite mGlowEffect;
    private bool mHasBeenStarted = false;
    private Timer mTimer = new Timer();
    private bool mHasReachedEnd = false;
    private ParticleEmitter mFairyDust;
    private readonly float GLOW_EFFECT_TIME = 3.5f;
}
