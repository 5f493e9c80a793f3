/*
 * Animates a found quark as it travels from its pickup spot toward the CloudObject or a
 * checkpoint, with a shine burst and a floating score readout. Start spawns the shine and one or
 * two digit sprites. Update then steps through phases: a rising jump until the FOUND clip
 * completes, a short spinning delay, then steering with bobbing layered on top. Reaching a
 * checkpoint sets destroyMe, and finalDestroy removes the object only once shineScale passes 1.
 * realPosition holds the steered path, and bobPosition holds the wobble added to it.
 */
using System;
using UnityEngine;

public class CloudQuarkScript : MonoBehaviour
{
    public tk2dAnimatedSprite anim;
    public tk2dAnimatedSprite scoreOnesFrames;
    public tk2dAnimatedSprite scoreTensFrames;
    public GameObject Cloud;
    public GameObject Shine;
    public GameObject ScoreOnes;
    public GameObject ScoreTens;
    public Vector3 checkpointPosition;
    public int score;
    public int quarkType;
    private float onesAdjust;
    private float tensAdjust;
    public int quarkMoveSpeed;
    private int quarkMoveSpeedMax;
    private int distanceCount;
    private Vector3 tempVect;
    private Vector3 realPosition;
    private Vector3 bobPosition;
    private Vector3 weavePosition;
    private Vector3 movementVector;
    public Vector3 target;
    public Vector3 distanceVect;
    private int delayMax;
    private int delayMin;
    private int targetAreaWidth;
    private int targetAreaHeight;
    private float bobAngle;
    private float bobSpeed;
    private float bobAmplitude;
    private float weaveAngle;
    private float weaveSpeed;
    private float weaveAmplitude;
    private float offsetX;
    private float offsetY;
    private float delayTime;
    private float flipTime;
    private float maxFlipTime;
    private float xAngle;
    private float floatAwayX;
    private float floatAwayY;
    private float floatMoveSpeed;
    public float checkpointMoveSpeed;
    /// <summary>
    /// Cap on scareFactor, rerolled each time a scare begins.
    /// </summary>
    private float maxScareFactor;
    private float scareFactor;
    /// <summary>
    /// Radius around the target inside which the quark stops steering; it is reduced to 32 once the
    /// quark heads for a checkpoint.
    /// </summary>
    private float maxDistanceFromCenter;
    public float shineScale;
    private bool isFound;
    private bool collectMe;
    private bool destroyMe;
    public bool destroyOnComplete;
    public bool isScared;
    public bool eaten;
    private int destroyCount;
    private float jumpHeight;
    /// <summary>
    /// Indexed by quarkType, so quarkType must be 0 to 3. The zero alpha is replaced by doShine.
    /// </summary>
    private Color[] quarkColors;

    public CloudQuarkScript()
    {
        this.checkpointPosition = Vector3.zero;
        this.quarkMoveSpeedMax = 500;
        this.delayMax = 150;
        this.delayMin = 50;
        this.targetAreaWidth = 100;
        this.targetAreaHeight = 100;
        this.checkpointMoveSpeed = 50f;
        this.destroyCount = 3;
        this.maxFlipTime = 0.2f;
        this.maxScareFactor = 2f;
        this.scareFactor = 1f;
        this.maxDistanceFromCenter = 75f;
        this.jumpHeight = 50f;
        this.quarkColors = new Color[]
		{
			new Color(1f, 0.5647059f, 0.5019608f, 0f),
			new Color(0.7529412f, 0.8784314f, 1f, 0f),
			new Color(0.7529412f, 1f, 0.2509804f, 0f),
			new Color(1f, 1f, 0.4509804f, 0f)
		};
    }

    private void Start()
    {
        base.transform.localScale = new Vector3(globals.quarkScale, globals.quarkScale, 1f);
        this.Shine = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("QuarkCloud/Shine"), base.transform.position, Quaternion.identity);
        // globals.quarkCount[quarkType] is read only here, so later count changes do not update
        // this readout.
        this.score = globals.quarkCount[this.quarkType];
        this.ScoreOnes = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("QuarkCloud/ScoreSprite"), base.transform.position, Quaternion.identity);
        this.scoreOnesFrames = this.ScoreOnes.GetComponent<tk2dAnimatedSprite>();
        this.scoreOnesFrames.color = this.quarkColors[this.quarkType];
        // PlayFromFrame then Stop freezes the score sprite on the frame whose index equals the
        // digit. For a score of 27, this sprite shows frame 7 and the tens sprite shows frame 2.
        this.scoreOnesFrames.PlayFromFrame(this.score % 10);
        this.scoreOnesFrames.Stop();
        this.onesAdjust = 0f;
        if (this.score >= 10)
        {
            this.ScoreTens = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("QuarkCloud/ScoreSprite"), base.transform.position, Quaternion.identity);
            this.scoreTensFrames = this.ScoreTens.GetComponent<tk2dAnimatedSprite>();
            this.scoreTensFrames.color = this.quarkColors[this.quarkType];
            this.scoreTensFrames.PlayFromFrame(this.score / 10);
            this.scoreTensFrames.Stop();
            Bounds bounds = this.scoreTensFrames.GetBounds();
            // The two digits are spread half a sprite width to each side for scores of 20 and up,
            // and a full width for 10 to 19.
            if (this.score >= 20)
            {
                this.onesAdjust = bounds.size.x / 2f;
                this.tensAdjust = -bounds.size.x / 2f;
            }
            else
            {
                this.onesAdjust = bounds.size.x;
                this.tensAdjust = -bounds.size.x;
            }
        }
        this.xAngle = (float)UnityEngine.Random.Range(-1000, 1000) / 100f;
        this.anim = base.GetComponent<tk2dAnimatedSprite>();
        this.anim.Play("FOUND");
        this.anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.toF);
        // Random.Range(50, 150) / 150 gives a delay of about 0.33 to 0.99 seconds.
        this.delayTime = (float)UnityEngine.Random.Range(this.delayMin, this.delayMax) / (float)this.delayMax;
        this.flipTime = this.maxFlipTime;
        this.Cloud = GameObject.Find("CloudObject");
        this.bobAngle = 0f;
        this.bobSpeed = (float)UnityEngine.Random.Range(1, 5);
        this.bobAmplitude = (float)UnityEngine.Random.Range(5, 30);
        this.weaveAngle = 0f;
        this.weaveSpeed = (float)UnityEngine.Random.Range(1, 50) / 25f;
        this.weaveAmplitude = (float)UnityEngine.Random.Range(25, 100);
        this.offsetX = (float)UnityEngine.Random.Range(0, 80) - 40f;
        this.offsetY = (float)UnityEngine.Random.Range(0, 50) - 25f;
        this.jumpHeight = (float)UnityEngine.Random.Range(100, 200);
        this.shineScale = 0f;
        this.bobPosition = new Vector3(0f, 0f, 0f);
        this.realPosition = base.transform.position;
        this.isScared = false;
        this.target = new Vector3(this.Cloud.transform.position.x + this.offsetX, this.Cloud.transform.position.y + this.offsetY, this.Cloud.transform.position.z);
    }

    private void toScared(tk2dAnimatedSprite sprite, int clipId)
    {
        this.anim.Play("F_SCARED");
        this.anim.animationCompleteDelegate = null;
    }

    private void toF(tk2dAnimatedSprite sprite, int clipId)
    {
        this.isFound = true;
        this.anim.animationCompleteDelegate = null;
    }

    private void flipAndRepeat(tk2dAnimatedSprite sprite, int clipId)
    {
        this.anim.FlipX();
        this.anim.Play("FOUND_SCARED");
        this.anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.flipAndRepeat);
    }

    /// <summary>
    /// While scared, scareFactor climbs 0.01 per frame toward a cap between 1.1 and 2.0, rolled
    /// when the factor is exactly 1 as the scare starts. When calm, it falls back toward 1. The
    /// exact equality tests rely on the clamps at the end pinning the factor to 1 or to the cap.
    /// </summary>
    private void scareCheck()
    {
        if (this.isScared)
        {
            if (this.scareFactor == 1f)
            {
                this.maxScareFactor = (float)UnityEngine.Random.Range(11, 21) / 10f;
                // The scared intro starts from a random frame from 0 to 4 and hands over to the
                // looping F_SCARED clip through toScared. It is skipped while FOUND is still
                // playing.
                if (!this.anim.IsPlaying("FOUND_SCARED") && !this.anim.IsPlaying("FOUND"))
                {
                    this.anim.Play("FOUND_SCARED");
                    this.anim.PlayFromFrame(UnityEngine.Random.Range(0, 5));
                    this.anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.toScared);
                }
            }
            this.scareFactor += 0.01f;
        }
        else
        {
            // Calming down replays F once, on the first calm frame after the factor has sat at its
            // cap.
            if (this.scareFactor == this.maxScareFactor && !this.anim.IsPlaying("F") && !this.anim.IsPlaying("FOUND"))
            {
                this.anim.Play("F");
                this.anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.toF);
            }
            this.scareFactor -= 0.01f;
        }
        if (this.scareFactor < 1f)
        {
            this.scareFactor = 1f;
        }
        if (this.scareFactor > this.maxScareFactor)
        {
            this.scareFactor = this.maxScareFactor;
        }
    }

    private void Update()
    {
        this.doShine();
        this.scareCheck();
        // Until shineScale passes 1, finalDestroy only sets flags and releases the shine objects,
        // so processing continues below.
        if (this.destroyMe)
        {
            this.finalDestroy();
        }
        if (globals.isDead)
        {
            if (!this.anim.IsPlaying("FOUND_SCARED"))
            {
                this.anim.Play("FOUND_SCARED");
                this.anim.PlayFromFrame(UnityEngine.Random.Range(0, 5));
                this.anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.flipAndRepeat);
            }
            // The extra 0.2 is added after scareCheck has clamped, so bob sees at most 0.2 above
            // the cap. The next scareCheck clamps it again.
            this.scareFactor += 0.2f;
            this.bob();
            this.move(this.Cloud.transform.position);
            return;
        }
        if (this.eaten)
        {
            this.anim.color = new Color(0f, 0f, 0f, 0f);
            this.finalDestroy();
            return;
        }
        // Until the FOUND clip completes and toF sets isFound, the quark rises at jumpHeight, 100
        // to 199 units per second. realPosition follows it, so steering starts from the point it
        // reached.
        if (!this.isFound)
        {
            Vector3 position = base.transform.position;
            position.y += this.jumpHeight * Time.deltaTime;
            base.transform.position = position;
            this.realPosition = position;
            return;
        }
        if (this.delayTime > 0f)
        {
            this.delayTime -= Time.deltaTime;
            if (this.flipTime > 0f)
            {
                this.flipTime -= Time.deltaTime;
            }
            else
            {
                this.flipTime = 0f;
                // Once the spin has ended, a quark marked destroyOnComplete or destroyMe calls
                // finalDestroy on every remaining frame of the delay.
                if (this.destroyOnComplete || this.destroyMe)
                {
                    this.finalDestroy();
                }
            }
            // flipAngle falls from 360 to 0 over the 0.2 second flipTime, spinning the quark about
            // z, and the scale swings by up to 0.2 around quarkScale.
            float flipAngle = 360f * this.flipTime / this.maxFlipTime;
            base.transform.localRotation = Quaternion.AngleAxis(flipAngle, Vector3.forward);
            float flipScale = globals.quarkScale + 0.2f * Mathf.Sin(flipAngle);
            base.transform.localScale = new Vector3(flipScale, flipScale, 1f);
            return;
        }
        if (this.destroyMe)
        {
            this.anim.Play("ZIP");
            Vector3 catPosition = GameObject.Find("Character").transform.position;
            // Keeping destroyCount at least 1 avoids a division by zero below.
            if (this.destroyCount <= 0)
            {
                this.destroyCount = 1;
            }
            // Each step sets the position 1/destroyCount of the way across the remaining gap to a
            // point 32 units above Character. Starting from 3, that is a third, then half, then
            // the whole of what is left.
            base.transform.position = (catPosition + new Vector3(0f, 32f, 0f) - base.transform.position) / (float)this.destroyCount + base.transform.position;
            this.destroyCount--;
            if (this.destroyCount <= 0)
            {
                this.finalDestroy();
            }
        }
        this.bob();
        // A zero checkpointPosition means there is no checkpoint, so the quark heads for the
        // cloud.
        if (this.checkpointPosition != Vector3.zero)
        {
            this.move(this.checkpointPosition);
        }
        else
        {
            this.move(this.Cloud.transform.position);
        }
        this.animate();
    }

    /// <summary>
    /// Restarts the shine and marks the quark eaten. Update then hides the sprite and calls
    /// finalDestroy every frame until shineScale passes 1.
    /// </summary>
    public void eat()
    {
        this.createShine();
        this.eaten = true;
    }

    /// <summary>
    /// Setting shineScale to 0 makes doShine replay the effect, recreating Shine if it was
    /// destroyed. Digit sprites that were already destroyed are not recreated.
    /// </summary>
    public void createShine()
    {
        this.shineScale = 0f;
    }

    /// <summary>
    /// shineScale grows 1.5 per second, so the effect lasts about two thirds of a second. Past 0.5,
    /// the shine alpha falls linearly from 1 to 0, and the doubled score alpha also falls to 0. At
    /// 0.75 both are 0.5. Digits rise 128 units per unit of shineScale and are drawn at a sixth of
    /// its scale.
    /// </summary>
    private void doShine()
    {
        float shineAlpha = 1f;
        float scoreAlpha = 0.5f;
        // Once shineScale reaches 1 it stops growing, because this return comes before the
        // increment.
        if (this.shineScale >= 1f)
        {
            this.destroyShine();
            return;
        }
        if (this.shineScale == 0f && this.Shine == null)
        {
            this.Shine = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("QuarkCloud/Shine"), base.transform.position, Quaternion.identity);
        }
        this.shineScale += Time.deltaTime * 1.5f;
        if (this.shineScale > 0.5f)
        {
            shineAlpha = 1f - (this.shineScale * 2f - 1f);
            scoreAlpha = 1f - this.shineScale;
        }
        if (this.Shine != null)
        {
            this.Shine.transform.localScale = new Vector3(this.shineScale, this.shineScale, 1f);
            this.Shine.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, shineAlpha);
        }
        if (this.ScoreOnes != null)
        {
            this.ScoreOnes.transform.localScale = new Vector3(this.shineScale / 6f, this.shineScale / 6f, 1f);
            this.ScoreOnes.transform.localPosition = new Vector3(base.transform.localPosition.x + this.onesAdjust * this.shineScale / 6f, base.transform.localPosition.y + this.shineScale * 128f, -10f);
            this.scoreOnesFrames.color = new Color(this.scoreOnesFrames.color.r, this.scoreOnesFrames.color.g, this.scoreOnesFrames.color.b, scoreAlpha * 2f);
        }
        if (this.ScoreTens != null)
        {
            this.ScoreTens.transform.localScale = new Vector3(this.shineScale / 6f, this.shineScale / 6f, 1f);
            this.ScoreTens.transform.localPosition = new Vector3(base.transform.localPosition.x + this.tensAdjust * this.shineScale / 6f, base.transform.localPosition.y + this.shineScale * 128f, -10f);
            this.scoreTensFrames.color = new Color(this.scoreTensFrames.color.r, this.scoreTensFrames.color.g, this.scoreTensFrames.color.b, scoreAlpha * 2f);
        }
    }

    private void bob()
    {
        // scareFactor speeds up both angles and scales both amplitudes, so a scared quark wobbles
        // faster and wider.
        this.bobAngle += this.bobSpeed * Time.deltaTime * this.scareFactor;
        this.weaveAngle += this.weaveSpeed * Time.deltaTime * this.scareFactor;
        this.bobPosition = new Vector3(this.scareFactor * this.weaveAmplitude * Mathf.Sin(this.weaveAngle), this.scareFactor * this.bobAmplitude * Mathf.Sin(this.bobAngle), 0f);
        float tiltAngle = Mathf.Sin(this.weaveAngle) * 10f;
        base.transform.localRotation = Quaternion.AngleAxis(tiltAngle, Vector3.forward);
    }

    /// <summary>
    /// Steers realPosition toward myPos, then sets the transform to realPosition plus the bob
    /// offset. A checkpoint is approached exactly, with a 32 unit arrival radius; any other target
    /// gets the quark's random offset added. Speed grows with distance beyond the radius: with
    /// radius 75 and distance 150, speed is 500 × 75 / 75 = 500 units per second.
    /// </summary>
    private void move(Vector3 myPos)
    {
        // The comparison is exact: only a myPos equal to checkpointPosition counts as the
        // checkpoint.
        bool toCheckpoint = myPos.Equals(this.checkpointPosition);
        if (toCheckpoint)
        {
            this.target = new Vector3(myPos.x, myPos.y, myPos.z);
            this.maxDistanceFromCenter = 32f;
        }
        else
        {
            this.target = new Vector3(myPos.x + this.offsetX, myPos.y + this.offsetY, myPos.z);
        }
        float distance = Vector3.Distance(this.target, base.transform.position);
        if (distance > this.maxDistanceFromCenter)
        {
            this.movementVector = this.target - base.transform.position;
            this.movementVector.Normalize();
            float speed = (float)this.quarkMoveSpeedMax * (distance - this.maxDistanceFromCenter) / this.maxDistanceFromCenter;
            if (toCheckpoint)
            {
                speed += this.checkpointMoveSpeed;
                // The amplitudes halve on every frame spent outside the radius, so the wobble
                // fades quickly on the way to a checkpoint.
                this.bobAmplitude *= 0.5f;
                this.weaveAmplitude *= 0.5f;
            }
            // After death, speed comes from floatMoveSpeed instead. It stays 0 until the quark
            // first enters the radius, then becomes a random fraction from 0 to 0.99 of 500.
            if (globals.isDead)
            {
                speed = this.floatMoveSpeed * (float)this.quarkMoveSpeedMax;
            }
            this.realPosition += this.movementVector * speed * Time.deltaTime;
            // The sign of localScale.x mirrors the sprite so it faces the direction of travel.
            if (this.movementVector.x < 0f)
            {
                base.transform.localScale = new Vector3(-Mathf.Abs(base.transform.localScale.x), base.transform.localScale.y, base.transform.localScale.z);
            }
            else
            {
                base.transform.localScale = new Vector3(Mathf.Abs(base.transform.localScale.x), base.transform.localScale.y, base.transform.localScale.z);
            }
        }
        else
        {
            if (toCheckpoint)
            {
                // Reaching the checkpoint spawns a BurstEffect and sets destroyMe, which starts
                // the step toward Character in Update.
                this.destroyMe = true;
                UnityEngine.Object.Instantiate(Resources.Load("BurstEffect"), base.transform.position, Quaternion.identity);
            }
            else
            {
                this.floatAwayX = base.transform.position.x + (float)UnityEngine.Random.Range(-200, 200);
                this.floatAwayY = base.transform.position.y + (float)UnityEngine.Random.Range(-100, 100);
                this.floatMoveSpeed = (float)UnityEngine.Random.Range(0, 100) / 100f;
            }
        }
        base.transform.position = this.realPosition + this.bobPosition;
    }

    private void animate()
    {
    }

    /// <summary>
    /// Nulling the fields lets doShine recreate Shine later and keeps it from touching destroyed
    /// objects.
    /// </summary>
    private void destroyShine()
    {
        if (this.Shine != null)
        {
            UnityEngine.Object.Destroy(this.Shine);
            this.Shine = null;
        }
        if (this.ScoreOnes != null)
        {
            UnityEngine.Object.Destroy(this.ScoreOnes);
            this.ScoreOnes = null;
        }
        if (this.ScoreTens != null)
        {
            UnityEngine.Object.Destroy(this.ScoreTens);
            this.ScoreTens = null;
        }
    }

    public void destroy()
    {
        this.destroyMe = true;
    }

    /// <summary>
    /// Destroys the quark object only once shineScale exceeds 1. Before that, it only sets
    /// destroyMe and releases any shine and digit objects.
    /// </summary>
    public void finalDestroy()
    {
        this.destroyMe = true;
        if (this.Shine != null)
        {
            this.destroyShine();
        }
        if (this.shineScale > 1f)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
