/*
 * Animates a looping ambient scene. Start begins a looped audio clip and records each sprite's
 * starting local position. Update then offsets every sprite from that recorded base by sine waves
 * driven by one shared clock, bgAngle. Because offsets are added to the stored base rather than
 * the current position, motion stays bounded and does not drift. All eighteen sprite fields must
 * be assigned before Start, as each one is read there and in Update.
 */
using UnityEngine;

public class StrangeletScript : MonoBehaviour
{
	MobileInput mi;
	AudioSource fxPlayer;
	float bgSize = 1;
	float mgSize = 1;
	float fgSize = 1;
	float fxTimer = 0;
	bool startFx = false;

	public tk2dSprite bgSprite;
	public tk2dSprite bgSprite2;
	public tk2dSprite spin1Sprite;
	public tk2dSprite spin2Sprite;
	public tk2dSprite mgSprite;
	public tk2dSprite fgSprite;
	public tk2dSprite s1;
	public tk2dSprite s2;
	public tk2dSprite s3;
	public tk2dSprite s4;
	public tk2dSprite s5;
	public tk2dSprite s6;
	public tk2dSprite s7;
	public tk2dSprite s8;
	public tk2dSprite s9;
	public tk2dSprite s10;
	public tk2dSprite s11;
	public tk2dSprite s12;

	/// <summary>
	/// Only bgAngle advances: it accumulates elapsed seconds and feeds every wave below, so all
	/// sprites keep a fixed phase relation to each other.
	/// </summary>
	float bgAngle;
	float mgAngle;
	float fgAngle;
	Vector3 bgSpritePos;
	Vector3 bgSprite2Pos;
	Vector3 spin1SpritePos;
	Vector3 spin2SpritePos;
	Vector3 mgSpritePos;
	Vector3 fgSpritePos;
	Vector3 s1Pos;
	Vector3 s2Pos;
	Vector3 s3Pos;
	Vector3 s4Pos;
	Vector3 s5Pos;
	Vector3 s6Pos;
	Vector3 s7Pos;
	Vector3 s8Pos;
	Vector3 s9Pos;
	Vector3 s10Pos;
	Vector3 s11Pos;
	Vector3 s12Pos;

	// Use this for initialization
	void Start()
	{
		mi = GameObject.Find("Character").GetComponentInChildren<MobileInput>();

		fxPlayer = gameObject.AddComponent<AudioSource>();
		// Volume is read from the global level once here; this script does not update it later.
		fxPlayer.volume = globals.soundLevel;
		fxPlayer.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/StrangeletLoop");
		fxPlayer.loop = true;
		fxPlayer.Play();

		bgSpritePos = bgSprite.transform.localPosition;
		bgSprite2Pos = bgSprite2.transform.localPosition;
		spin1SpritePos = spin1Sprite.transform.localPosition;
		spin2SpritePos = spin2Sprite.transform.localPosition;
		mgSpritePos = mgSprite.transform.localPosition;
		fgSpritePos = fgSprite.transform.localPosition;
		s1Pos = s1.transform.localPosition;
		s2Pos = s2.transform.localPosition;
		s3Pos = s3.transform.localPosition;
		s4Pos = s4.transform.localPosition;
		s5Pos = s5.transform.localPosition;
		s6Pos = s6.transform.localPosition;
		s7Pos = s7.transform.localPosition;
		s8Pos = s8.transform.localPosition;
		s9Pos = s9.transform.localPosition;
		s10Pos = s10.transform.localPosition;
		s11Pos = s11.transform.localPosition;
		s12Pos = s12.transform.localPosition;


	}
	
	// Update is called once per frame
	void Update()
	{
		bgAngle+=Time.deltaTime;
		// Sin spans ±1, so this sprite sways up to 20 units sideways and 2 units vertically,
		// completing one cycle every 2π, about 6.3 seconds.
		bgSprite.transform.localPosition = bgSpritePos+new Vector3(20*Mathf.Sin(bgAngle), 2*Mathf.Sin(bgAngle),0);
		// Moves opposite to the first background layer, with twice its horizontal swing.
		bgSprite2.transform.localPosition = bgSprite2Pos+new Vector3(-40*Mathf.Sin(bgAngle), -2*Mathf.Sin(bgAngle),0);
		mgSprite.transform.localPosition = mgSpritePos+new Vector3(10*Mathf.Sin(bgAngle*1.5f), 10*Mathf.Sin(bgAngle*1.2f),0);
		fgSprite.transform.localPosition = fgSpritePos+new Vector3(4*Mathf.Sin(bgAngle*1.2f), 15*Mathf.Sin(bgAngle*1.1f),0);
		spin1Sprite.transform.localPosition = spin1SpritePos + new Vector3(4*Mathf.Sin(bgAngle*2f), 60*Mathf.Sin(bgAngle*1.1f),0);
		// Rotation is bgAngle times 50 degrees, so a full turn takes 7.2 seconds; spin2 below
		// turns at the same rate the other way.
		spin1Sprite.transform.localRotation = Quaternion.AngleAxis(bgAngle*50,Vector3.forward);
		spin2Sprite.transform.localPosition = spin2SpritePos + new Vector3(-5*Mathf.Sin(bgAngle*2.5f), 50*Mathf.Sin(bgAngle*1.1f),0);
		spin2Sprite.transform.localRotation = Quaternion.AngleAxis(-bgAngle*50,Vector3.forward);
		
		// Each small sprite has its own amplitude and frequency. A multiplier of 12, as on s2's y,
		// gives a cycle of about 0.52 seconds, while 0.8 gives about 7.9 seconds.
		s1.transform.localPosition = s1Pos + new Vector3(30*Mathf.Sin(bgAngle*2f), 6*Mathf.Sin(bgAngle*2.3f),0);
		s2.transform.localPosition = s2Pos + new Vector3(60*Mathf.Sin(bgAngle*1.8f), 11*Mathf.Sin(bgAngle*12f),0);
		s3.transform.localPosition = s3Pos + new Vector3(10*Mathf.Sin(bgAngle*2.4f), 3*Mathf.Sin(bgAngle*9f),0);
		s4.transform.localPosition = s4Pos + new Vector3(15*Mathf.Sin(bgAngle*1.1f), 18*Mathf.Sin(bgAngle*2f),0);
		s5.transform.localPosition = s5Pos + new Vector3(20*Mathf.Sin(bgAngle*5f), 9*Mathf.Sin(bgAngle*1.5f),0);
		s6.transform.localPosition = s6Pos + new Vector3(25*Mathf.Sin(bgAngle*5.2f), 33*Mathf.Sin(bgAngle*6f),0);
		s7.transform.localPosition = s7Pos + new Vector3(30*Mathf.Sin(bgAngle*3.5f), 26*Mathf.Sin(bgAngle*1.2f),0);
		s8.transform.localPosition = s8Pos + new Vector3(35*Mathf.Sin(bgAngle*2.1f), 4*Mathf.Sin(bgAngle*1.3f),0);	
		s9.transform.localPosition = s9Pos + new Vector3(40*Mathf.Sin(bgAngle*2.5f), 15*Mathf.Sin(bgAngle*1.4f),0);	
		s10.transform.localPosition = s10Pos + new Vector3(45*Mathf.Sin(bgAngle*1.9f), 8*Mathf.Sin(bgAngle*1.6f),0);	
		s11.transform.localPosition = s11Pos + new Vector3(50*Mathf.Sin(bgAngle*0.8f), 6*Mathf.Sin(bgAngle*1f),0);	
		s12.transform.localPosition = s12Pos + new Vector3(55*Mathf.Sin(bgAngle*11f), 28*Mathf.Sin(bgAngle*0.8f),0);
	}
}
