/*
 * Chooses which tk2d clip a quark plays each frame from flags that other scripts set. Update
 * checks death, found, walking and running in that order, and otherwise counts frames toward a
 * random idle flourish. The clip name is built from a state word plus an optional idle number and
 * a "_SCARED" suffix. playAnimation restarts a clip only when it is not already playing. For idle
 * and POP clips it installs toF as the completion callback, which returns the state to the plain F
 * clip.
 */
using System;
using UnityEngine;

public class QAnim : MonoBehaviour
{
    private tk2dAnimatedSprite anim;
    private string state;
    private string currentAnim;
    private bool playing;
    public bool running;
    public bool walking;
    public bool zipping;
    public bool found;
    public bool scared;
    /// <summary>
    /// Frames since the last idle flourish, counted per frame rather than per second.
    /// </summary>
    private int idleCount;
    private int idleMax;
    private int minIdleMax;
    private int maxIdleMax;
    private int option;
    private string idleOption;
    private string addScared;

    public QAnim()
    {
        this.state = "F";
        this.currentAnim = "F";
        this.minIdleMax = 150;
        this.maxIdleMax = 350;
        this.idleOption = string.Empty;
        this.addScared = string.Empty;
    }

    private void Start()
    {
        this.anim = base.GetComponent<tk2dAnimatedSprite>();
        this.idleMax = UnityEngine.Random.Range(this.minIdleMax, this.maxIdleMax);
        base.transform.localScale = new Vector3(globals.quarkScale, globals.quarkScale, 1f);
        this.found = false;
    }

    private void Update()
    {
        if (globals.paused)
        {
            return;
        }
        if (this.scared)
        {
            this.addScared = "_SCARED";
        }
        else
        {
            this.addScared = string.Empty;
        }
        if (globals.isDead)
        {
            // On death the scared clip starts at a random frame from 0 to 4, and flipAndRepeat
            // then replays it mirrored after every completion. The IsPlaying check keeps it from
            // restarting every frame.
            if (!this.anim.IsPlaying("FOUND_SCARED"))
            {
                this.anim.Play("FOUND_SCARED");
                this.anim.PlayFromFrame(UnityEngine.Random.Range(0, 5));
                this.anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.flipAndRepeat);
            }
            return;
        }
        if (this.found)
        {
            this.currentAnim = "POP";
            this.playAnimation(this.currentAnim);
            return;
        }
        if (this.walking)
        {
            this.state = "WALK";
            this.currentAnim = this.state + this.addScared;
            this.playAnimation(this.currentAnim);
            return;
        }
        if (this.running)
        {
            this.state = "RUN";
            this.currentAnim = this.state + this.addScared;
            this.playAnimation(this.currentAnim);
            return;
        }
        this.idleCount++;
        if (this.idleCount > this.idleMax)
        {
            this.state = "IDLE";
            this.playing = true;
            this.idleCount = 0;
            // Random.Range with ints excludes the upper bound, so option is 1 or 2, giving clips
            // such as IDLE1 or IDLE2_SCARED.
            this.option = UnityEngine.Random.Range(1, 3);
            this.idleOption = this.option.ToString();
            this.idleMax = UnityEngine.Random.Range(this.minIdleMax, this.maxIdleMax);
        }
        // A state left over from WALK or RUN falls back to F here, while IDLE persists until toF
        // runs at the end of the clip.
        if (this.state != "IDLE")
        {
            this.state = "F";
        }
        if (this.state.Equals("IDLE"))
        {
            this.currentAnim = this.state + this.idleOption + this.addScared;
        }
        else
        {
            this.currentAnim = this.state + this.addScared;
        }
        this.playAnimation(this.currentAnim);
    }

    private void playAnimation(string myAnim)
    {
        if (!this.anim.IsPlaying(myAnim))
        {
            this.anim.Play(myAnim);
            // Other clips clear the callback, so a leftover toF cannot reset the state when, for
            // example, a WALK clip completes.
            if (this.state.Equals("IDLE") || myAnim.Equals("POP"))
            {
                this.anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.toF);
            }
            else
            {
                this.anim.animationCompleteDelegate = null;
            }
        }
    }

    private void toF(tk2dAnimatedSprite sprite, int clipId)
    {
        this.state = "F";
        this.playing = false;
        this.found = false;
        this.idleOption = string.Empty;
    }

    private void flipAndRepeat(tk2dAnimatedSprite sprite, int clipId)
    {
        this.anim.Play("FOUND_SCARED");
        this.anim.FlipX();
        this.anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(this.flipAndRepeat);
    }
}
