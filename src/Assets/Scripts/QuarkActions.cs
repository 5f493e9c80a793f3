/*
 * Drives a quark's wandering each frame and its hide and show cycle. Start rolls the first idle
 * length and a random facing. Update does nothing while globals.paused. Otherwise a visible quark
 * alternates between IDLE, counting frames to a random limit, and WALKING, moving walkSpeed units
 * along x per frame for a random number of frames. makeVisible swaps between a launch from
 * respawnPosition and a hidden parking spot that Update keeps enforcing. destroyQuark reports the
 * quark's type to globals.mCache before destroying the object.
 */
using System;
using UnityEngine;

public class QuarkActions : MonoBehaviour
{
    /// <summary>
    /// Frame counters for the current idle or walk phase; each max is re-rolled from its min and
    /// max bounds when its phase begins.
    /// </summary>
    private int idleCounter;
    private int idleCounterMax;
    private int walkCounter;
    private int walkCounterMax;
    private int minIdleCounterMax;
    private int maxIdleCounterMax;
    private int minWalkCounterMax;
    private int maxWalkCounterMax;
    private int walkSpeed;
    private Vector3 tempVect;
    /// <summary>
    /// changeDirection turns "LEFT" into "RIGHT" and any other value into "LEFT".
    /// </summary>
    private string direction;
    /// <summary>
    /// "RUNNING" has an empty branch in Update, so a quark in that state never moves or leaves it.
    /// </summary>
    private string movementState;
    /// <summary>
    /// Set only by makeVisible(false); Update pins a hidden quark here.
    /// </summary>
    private Vector3 pausePosition;
    public Vector3 startPosition;
    public Vector3 respawnPosition;
    public int quarkType;
    public int quarkIndex;
    public int mapStorageIndex;
    public bool isVisible;

    public QuarkActions()
    {
        this.minIdleCounterMax = 200;
        this.maxIdleCounterMax = 1000;
        this.minWalkCounterMax = 50;
        this.maxWalkCounterMax = 100;
        this.walkSpeed = 1;
        this.direction = "RIGHT";
        this.movementState = "IDLE";
        this.isVisible = true;
    }

    private void changeDirection()
    {
        if (this.direction == "LEFT")
        {
            this.direction = "RIGHT";
        }
        else
        {
            this.direction = "LEFT";
        }
    }

    private void Start()
    {
        // Integer Random.Range excludes its upper bound, so the first idle lasts 200 to 999
        // frames.
        this.idleCounterMax = UnityEngine.Random.Range(this.minIdleCounterMax, this.maxIdleCounterMax);
        if (this.isVisible)
        {
            base.rigidbody.useGravity = true;
        }
        // Range(0, 2) returns 0 or 1, a coin flip; flipping the sprite with the direction keeps
        // the art facing the way it will walk.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            this.changeDirection();
            base.GetComponent<tk2dAnimatedSprite>().FlipX();
        }
        // In TUT1, quarks left of x 8300 get a walk length of 0 and speed 0, so each walk phase
        // ends at once and they only turn in place between idles of up to 399 frames.
        if (globals.currentZone.Equals("TUT1"))
        {
            if (base.transform.position.x < 8300f)
            {
                this.minWalkCounterMax = 0;
                this.maxWalkCounterMax = 0;
                this.walkSpeed = 0;
                this.maxIdleCounterMax = 400;
            }
        }
    }

    private void Update()
    {
        if (globals.paused)
        {
            return;
        }
        if (this.isVisible)
        {
            if (this.movementState == "IDLE")
            {
                if (this.idleCounter < this.idleCounterMax)
                {
                    this.idleCounter++;
                }
                else
                {
                    // The sprite and direction flip at the start of every walk, so successive
                    // walks go opposite ways.
                    this.idleCounter = 0;
                    base.GetComponent<QAnim>().walking = true;
                    base.GetComponent<tk2dAnimatedSprite>().FlipX();
                    this.changeDirection();
                    this.movementState = "WALKING";
                    // With the defaults this is 50 to 99 frames, moving 50 to 99 units.
                    this.walkCounterMax = UnityEngine.Random.Range(this.minWalkCounterMax, this.maxWalkCounterMax);
                }
            }
            else if (this.movementState == "WALKING")
            {
                if (this.walkCounter < this.walkCounterMax)
                {
                    this.walkCounter++;
                    if (this.direction.Equals("LEFT"))
                    {
                        this.tempVect = base.transform.position;
                        this.tempVect.x = this.tempVect.x - (float)this.walkSpeed;
                        base.transform.position = this.tempVect;
                    }
                    else
                    {
                        this.tempVect = base.transform.position;
                        this.tempVect.x = this.tempVect.x + (float)this.walkSpeed;
                        base.transform.position = this.tempVect;
                    }
                }
                else
                {
                    this.walkCounter = 0;
                    base.GetComponent<QAnim>().walking = false;
                    this.movementState = "IDLE";
                    this.idleCounterMax = UnityEngine.Random.Range(this.minIdleCounterMax, this.maxIdleCounterMax);
                }
            }
            else if (this.movementState == "RUNNING")
            {
            }
        }
        else
        {
            // Reapplied every frame so physics cannot drift a hidden quark away from its parking
            // spot.
            base.transform.position = this.pausePosition;
            base.rigidbody.velocity = Vector3.zero;
            base.rigidbody.useGravity = false;
        }
    }

    public void destroyQuark()
    {
        // Stays DEAD when quarkType matches none of the four globals values.
        globals.quarkTypes type = globals.quarkTypes.DEAD;
        if (this.quarkType == globals.BottomQ)
        {
            type = globals.quarkTypes.QB;
        }
        else if (this.quarkType == globals.UpQ)
        {
            type = globals.quarkTypes.QU;
        }
        else if (this.quarkType == globals.TopQ)
        {
            type = globals.quarkTypes.QT;
        }
        else if (this.quarkType == globals.DownQ)
        {
            type = globals.quarkTypes.QD;
        }
        // Uses the current position, so the cache entry is removed before the object is gone.
        globals.mCache.removeQuark(base.transform.position, type, this.mapStorageIndex);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public void makeVisible(bool isVis)
    {
        float a;
        if (isVis)
        {
            a = 1f;
            base.transform.position = this.respawnPosition;
            // Gives the respawned quark an upward launch of 300 to 799 units per second before
            // gravity pulls it back.
            base.rigidbody.velocity = new Vector3(0f, (float)UnityEngine.Random.Range(300, 800), 0f);
            base.rigidbody.useGravity = true;
            base.gameObject.GetComponent<QAnim>().found = true;
        }
        else
        {
            a = 0f;
            // Mirrors respawnPosition through the origin and shifts it 1000 further along negative
            // x; respawn (500, 200, 0) parks at (-1500, -200, 0).
            this.pausePosition = new Vector3(-this.respawnPosition.x - 1000f, -this.respawnPosition.y, -this.respawnPosition.z);
            base.transform.position = this.pausePosition;
            base.rigidbody.velocity = Vector3.zero;
            base.rigidbody.useGravity = false;
        }
        this.isVisible = isVis;
        // In testing, only the alpha change is skipped; position and physics still change.
        if (!globals.testing)
        {
            Color color = base.GetComponent<tk2dAnimatedSprite>().color;
            color.a = a;
            base.GetComponent<tk2dAnimatedSprite>().color = color;
        }
    }
}
