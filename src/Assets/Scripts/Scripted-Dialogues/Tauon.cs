/*
 * Scripts a single cutscene speaker on the shared ConvoHandler. Start configures the handler,
 * registers one bundle of segments and sets skipping. Update hides the sprite once the bundle has
 * played and the character is far away. It also serves the handler's next-conversation and
 * next-choices requests the same way Strangelets does. Tauon adds a path that resets every done
 * flag when the last bundle is requested by index, and a rewrite of choices while at bundle 3.
 */
using UnityEngine;

public class Tauon : MonoBehaviour {
	public tk2dAnimatedSprite myAnim;
	ConvoHandler myHandler;
	public int convoIndex = -1;
	public int convoReturn = -1;
	public ConvoBundle[] convoBundles;
	public bool[] convoDone;
	public int convoMax;
	
	// Use this for initialization
	void Start () {
		myHandler = gameObject.GetComponent<ConvoHandler>();
		
		myHandler.prefix = "higgs_";
		myHandler.soundFolder = "higgs";
		
		myHandler.currentState = "f";
		myHandler.nextState = "f";
		myHandler.resetState = "f";
		
		myHandler.idles = 0;
		
		myHandler.myColor = new Color(0.8F, 0.95F, 1.0F, 1.0F);

		// Skip indices are set to -1 here alongside the other handler defaults.
		myHandler.convoSkipIndex = -1;
		myHandler.convoSkipTwiceIndex = -1;
		
		myHandler.setupBobAndWeave(false);
		
		myHandler.myAnimations = new string[]{"f"};
		// Empty idle and transition lists, unlike the other speakers, which give one name each.
		myHandler.myIdles = new string[]{}; 
		myHandler.myTalks = new string[]{"f"};
		myHandler.myTransitions = new string[]{};
		myAnim = GetComponent<tk2dAnimatedSprite>();
		myHandler.myAnim = myAnim;
		
		// Larger than the 200 that Strangelets sets.
		myHandler.scRange = 700F;
		
		string h = "higgs_";
		string sc = "sc_r_";

		// One scripted sequence: HACK segments around the player character's facing, animation and
		// talk segments, then DONE. The segments that pass sc carry the player character's sound
		// prefix rather than this speaker's.
		ConvoSegment[] Tauon1 =
		{
			new ConvoSegment(null, "HACK", "CantSkip", true, null, null),
			new ConvoSegment(null, "HACK", "SCFall", true, null, null),
			new ConvoSegment(sc, "FACE", "right", true, null, null),
			new ConvoSegment(null, "HACK", "TauonRoar", true, null, null),
			new ConvoSegment(sc, "ANIM", "water", true, "Animal/Muon3", null),
			new ConvoSegment(null, "HACK", "Shake", true, null, null),
			new ConvoSegment(sc, "ANIM", "talktonervous", false, null, null),
			new ConvoSegment(sc, "TALK", "talknervous", false, "SC0707", "What the...?"),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", false, null, null),
			new ConvoSegment(sc, "ANIM", "talktothink", false, null,null),
			new ConvoSegment(sc, "TALK", "talkthink", false, "SC4006", "Oh."),
			new ConvoSegment(sc, "ANIM", "talktonervous", false, null, null),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", false, null, null),
			new ConvoSegment(null,"HACK","SpeedRun",true,null,null),
			new ConvoSegment(sc, "FACE", "right", false, null, null),
			new ConvoSegment(sc, "FACE", "right", true, null, null),
			new ConvoSegment(null, "DONE", null, true, null, null)
		};

		convoBundles = new ConvoBundle[]
		{
			new ConvoBundle("NEW", Tauon1, new int[]{-1}, 0)
		};
		
		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;
		convoIndex = -1;

		// Set last, after the handler and bundles are configured.
		myHandler.skipping = true;
	}
	
	// Update is called once per frame
	void Update () {
		// After bundle 0 has played, the sprite turns fully transparent while the object named
		// "Character" is more than 1024 units away horizontally. The object is looked up by name
		// every frame, so it must exist under that name.
		if(Mathf.Abs(GameObject.Find("Character").transform.position.x - transform.position.x) > 1024 && convoDone [0]){
			myAnim.color = Color.clear;
		}

		if(myHandler.requestNextConvoIndex != -1){

			if(myHandler.requestNextConvoIndex == convoBundles.Length - 1){
				convoBundles[convoBundles.Length-2].choice = convoBundles[convoIndex].choice;
				for(int q = 0; q < convoBundles.Length; q++){
					convoDone[q] = false;
				}

			}

			if(convoIndex >= convoBundles.Length){
				Debug.Log("Invalid Conversation");
			}else{
				convoIndex = myHandler.requestNextConvoIndex;
			}
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;
		}else if(myHandler.requestNextConvo){
			// Same order as Strangelets: pending override, then bundle 0, then the current
			// bundle's next field.
			if(convoReturn != -1){
				convoIndex = convoReturn;
				convoReturn = -1;
			}else if(convoIndex == -1){ 
				convoIndex = 0;
			}else{
				convoIndex = convoBundles[convoIndex].next; 
			}
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			myHandler.requestNextConvo = false;
			convoDone[convoIndex] = true;
		}
		
		if(myHandler.requestNextChoices){

			if(convoIndex == 3){
			
				if(!convoDone [1]){
					convoBundles[1].choice = new int[]{4, 2, 1};
				}

				if(!convoDone[2]){
					convoBundles[2].choice = new int[]{4, 2, 1};
				}
			

			}

			// A null or {-1} choice list yields {-1} and null text. Otherwise, choices already
			// done keep default slots, as in Strangelets.
			if(convoBundles[convoIndex].choice != null){
				if(convoBundles[convoIndex].choice[0] != -1){
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					for(int s = 0; s < convoBundles[convoIndex].choice.Length; s++){
						if(!convoDone[convoBundles[convoIndex].choice[s]]){
							myHandler.nextChoiceText[s] = convoBundles[convoBundles[convoIndex].choice[s]].question;
							myHandler.nextChoiceIndex[s] = convoBundles[convoIndex].choice[s];
						}
					}
				}else{
					myHandler.nextChoiceIndex = new int[]{-1};
					myHandler.nextChoiceText = null;
				}
			}else{
				myHandler.nextChoiceIndex = new int[]{-1};
				myHandler.nextChoiceText = null;
			}
			myHandler.requestNextChoices = false;
		}
	}
}
