/*
 * Sets up a one-line conversation for the ConvoHandler on the same object, then answers that
 * handler's request flags each frame. Start must run before Update because it fills the handler's
 * settings and builds convoBundles, convoDone and convoIndex, which Update reads. Update picks a
 * bundle index, passes that bundle's segments to the handler and marks it done. It also passes the
 * bundle's choice list, clearing requestNextConvo and requestNextChoices once they are served.
 */
using UnityEngine;

public class FirstAntiquark : MonoBehaviour {

	public tk2dAnimatedSprite myAnim;
	
	public tk2dSprite shine;
	public tk2dSprite hair;
	float shineAngle = 0.0f;
	
	
	//Converstaion
	ConvoHandler myHandler;
	public ConvoBundle[] convoBundles;
	public bool[] convoDone;
	public int convoMax;
	public int convoIndex = -1;
	public int convoReturn = -1;//remembers your last visited nexus
	
	
	// Use this for initialization
	void Start () {
		myHandler = gameObject.GetComponent(typeof(ConvoHandler)) as ConvoHandler;
		myHandler.prefix = "higgs_";
		myHandler.soundFolder = "higgs";
		myHandler.currentState = "f";
		myHandler.nextState = "f";
		myHandler.resetState = "f";
		myHandler.idles = 0;
		myHandler.myColor = new Color(0.95f, 0.95f, 0.6f, 1f);
		myHandler.setupBobAndWeave(true);
		
		myHandler.myAnimations = new string[] {"f"};
		myHandler.myIdles = new string[] {"none"};
		myHandler.myTalks = new string[] {"talk"};
		myHandler.myTransitions = new string[] {"none"};
		
		myAnim = GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
		myHandler.myAnim = myAnim;
		
		myHandler.scRange = 200.0f;
		
		//===============================================//
		
		string speakerPrefix = "higgs_";
		string speechBubblePrefix = "sc_r_";
		ConvoSegment[] segArray_0 = new ConvoSegment[]{
			new ConvoSegment(null,"HACK","CantSkip",true), //delay
			new ConvoSegment(speechBubblePrefix, "FACE", "right", false), //flip
			new ConvoSegment(speechBubblePrefix, "ANIM", "talktoangry", false), //talk
			new ConvoSegment(speechBubblePrefix, "TALK", "talkangry", false, "SC0713", "Hey, who's this guy?"), //talk
			new ConvoSegment(speechBubblePrefix, "ANIM", "angrytotalk", true), //talk
			new ConvoSegment(null,"DONE", null, true)
		};
		//					    question, segSpeeches[], reply []
		convoBundles = new ConvoBundle[1];
		// Choice {-1} makes Update report no choices, and next 0 means the next request after
		// bundle 0 replays bundle 0.
		convoBundles[0] = new ConvoBundle("NEW", segArray_0, new int[] {-1}, 0);
		
		// Holds one flag per bundle, all false at first, set true whenever Update hands that
		// bundle to the handler.
		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;
		convoIndex = -1;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Fires only when this object is more than 512 units left of Character, bundle 0 is done
		// and a second bundle exists. With the single bundle built in Start, it never fires.
		if(transform.position.x - GameObject.Find("Character").transform.position.x < -512 && convoDone[0] && convoBundles.Length > 1) {
			convoIndex = 1;
			myHandler.requestNextConvoIndex = convoIndex;
			convoDone[convoIndex] = false;
		}
		
		
		
		//detect an index change
		if (myHandler.requestNextConvoIndex != -1) {
			if (convoIndex >= convoBundles.Length) {
				Debug.Log ("Invalid Conversation");
			} else {
				convoIndex = myHandler.requestNextConvoIndex;
			}
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;
		//increment
		} else if (myHandler.requestNextConvo) {
			// Priority order is the saved return index, then bundle 0 on the first request, then
			// the current bundle's next. Example: convoIndex -1 gives 0, and the next request
			// gives bundles[0].next, which is 0.
			if (convoReturn != -1) {
				convoIndex = convoReturn;
				convoReturn = -1;
			}
			else if (convoIndex == -1) {
				convoIndex = 0;
			} else {
				convoIndex = convoBundles[convoIndex].next;
			}
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			myHandler.requestNextConvo = false;
			convoDone[convoIndex] = true;
		}
		
		
		
		
		
		//Auto updates the choice data, when this guy asks for it
		if(myHandler.requestNextChoices) {
			if (convoBundles[convoIndex].choice != null) {
				// A first entry of -1 marks a bundle with no follow-up questions.
				if (convoBundles[convoIndex].choice[0] != -1) {
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++) {
						// Slots for bundles already done keep null text and index 0, the default
						// for a new int array.
						if (convoDone[convoBundles[convoIndex].choice[i]] == false) {
							myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
							myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
						}
					}
					
				//exit on break
				} else {
					myHandler.nextChoiceIndex = new int[] {-1};
					myHandler.nextChoiceText = null;
				}
			//exit on break
			} else {
				myHandler.nextChoiceIndex = new int[] {-1};
				myHandler.nextChoiceText = null;
			}
			// Clearing the flag means the choice list is rebuilt only when the handler asks again.
			myHandler.requestNextChoices = false;
		}
	}
}
