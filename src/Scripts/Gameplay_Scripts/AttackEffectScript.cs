using UnityEngine;
using tk2dRuntime.TileMap;

/// <summary>
/// Hit or miss flash that waits delayFrames, plays one random clip once, then destroys its own
/// GameObject.
/// </summary>
public class AttackEffectScript : MonoBehaviour {
	
	// Wait delayFrames on 30FPS till animation actually starts
	public float delayFrames;
	private float delayTime;
	
	// Private reference to sprite animator
	private tk2dAnimatedSprite anim;
	
	// Which effect to start 
	private int animNum;
	
	// Count of available animation effect types
	private int hitNum = 3;
	private int missNum = 3;
	
	// Is effect about hitting or missing?
	public bool wasHit = true;
	
	void Start () {
		anim = GetComponent<tk2dAnimatedSprite>();
		
		// The int Random.Range excludes its upper bound, so animNum is 1 to 3 here, matching clips
		// "hit_1".."hit_3" or "miss_1".."miss_3".
		animNum = (wasHit) ?
			Random.Range(1, hitNum+1) : Random.Range(1, missNum+1);
		
		// Frames are counted at a fixed 30 fps, e.g. 15 frames gives 0.5 s whatever the real frame
		// rate.
		delayTime = delayFrames/30;
		
		anim.Stop();
		// Kept fully transparent during the delay; made opaque when the clip starts.
		anim.color = new Color(0f,0f,0f,0f);
	}
	
	void Update () {
		// Count down
		if(delayTime > 0f) {
			delayTime -= Time.deltaTime;
		} else {
			
			// Play hit or miss special effects
			if(wasHit) {
				// Plays only if not already playing; the completion callback then destroys the
				// object, so the clip runs once.
				if(!anim.IsPlaying("hit_" + animNum)) {
					anim.color = new Color(1f,1f,1f,1f);
					transform.localScale = new Vector3(2,2,2);
					anim.Play("hit_" + animNum);
					anim.animationCompleteDelegate = destroyEffect;
					globals.cameraShake1 = true;
				}
			} else {
				if(!anim.IsPlaying("miss_" + animNum)) {
					anim.color = new Color(1f,1f,1f,1f);
					anim.Play("miss_" + animNum);
					anim.animationCompleteDelegate = destroyEffect;
				}	
			}
		}
	}
	
	void destroyEffect(tk2dAnimatedSprite sprite, int clipId) {
		Destroy(gameObject);
	}
	
}
