/*
 * Sets up a ConvoHandler on the same GameObject with the "higgs_" prefix, colour, animations and a
 * single conversation bundle. Each frame it then answers the handler's request flags. It loads the
 * segments of a requested or next bundle into the handler, and builds the choice list for the
 * current bundle. The fields convoIndex and convoDone carry the shared state between these steps.
 */
using UnityEngine;

public class GluonEnd : MonoBehaviour {
	
	
	public tk2dAnimatedSprite myAnim;
	public tk2dSprite shine;
	public tk2dSprite hair;
	
	private float shineAngle;
	
	private ConvoHandler myHandler;
	
	public ConvoBundle[] convoBundles;
	public bool[] convoDone;
	public int convoMax;
	/// <summary>
	/// A value of -1 means no bundle has been loaded yet, so the first requestNextConvo picks
	/// bundle 0.
	/// </summary>
	public int convoIndex = -1;
	
	/// <summary>
	/// When this is not -1, it overrides the bundle's next link on the following requestNextConvo
	/// and is then reset.
	/// </summary>
	public int convoReturn = -1;
	
	void Start () {
		// Get handlers
		myHandler = gameObject.GetComponent<ConvoHandler>();
		
		// Set the conversation's prefix
		myHandler.prefix = "higgs_";
		myHandler.soundFolder = "higgs";
		
		// Set the initial anim, next anim, and reset anim
		myHandler.currentState = "f";
		myHandler.nextState = "f";
		myHandler.resetState = "f";
		
		// Set idles to zero
		myHandler.idles = 0;
		
		// Set the color
		myHandler.myColor = new Color (0.95f,0.95f,0.6f,1);
		
		// Set the conversation weave and bob
		myHandler.setupBobAndWeave(true);
		
		// Config the animations
		myHandler.myAnimations = new string[]{"f"};
		myHandler.myIdles = new string[]{"none"};
		myHandler.myTalks = new string[]{"talk"};
		myHandler.myTransitions = new string[]{"none"};
		
		myAnim = GetComponent<tk2dAnimatedSprite>();
		
		myHandler.myAnim = myAnim;
		
		myHandler.scRange = 200;
		
		string proto = "sc_r_";
		
		ConvoSegment[] bundle1 = new ConvoSegment[5]{
			new ConvoSegment(null, "HACK", "CantSkip", true, null, null),
			new ConvoSegment(proto, "FACE", "right", true, null, null),
			new ConvoSegment(proto, "FACE", "right", false, null, null),
			new ConvoSegment(proto, "TALK", "talkkick", true, "SC0617", "They should name a constant after me."),
			new ConvoSegment(null, "DONE", null, true, null, null)
		};
		
		// Only one bundle exists, so convoDone and convoMax are both sized to one below.
		convoBundles = new ConvoBundle[1]{
			new ConvoBundle("NEW",bundle1,new int[1]{-1},0)
		};
		
		// Each entry turns true once its bundle has been loaded, and loaded bundles are left out
		// when choices are built.
		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;
		convoIndex = -1;
	}
	
	void Update () {
		
		if (((transform.position.x - GameObject.Find("Character").transform.position.x) < -512) && convoDone[0] && convoBundles.Length > 1) {
			convoIndex = 1;
			myHandler.requestNextConvoIndex = 1;
			convoDone[1] = false;
		}
		
		
		if (myHandler.requestNextConvoIndex != -1) {
			if (convoIndex >= convoBundles.Length) {
				Debug.Log("Invalid Conversation");
			} else {
				convoIndex = myHandler.requestNextConvoIndex;
			}
			
			// The handler receives its own copy of the segment reference and length, so it can
			// step through the segments without knowing about bundles.
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;
		} else if (myHandler.requestNextConvo) {
			if (convoReturn != -1) {
				convoIndex = convoReturn;
				convoReturn = -1;
			} else if (convoIndex == -1) {
				convoIndex = 0;
			} else {
				// After bundle 0 has played, convoIndex becomes convoBundles[0].next.
				convoIndex = convoBundles[convoIndex].next;
			}
			
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			myHandler.requestNextConvo = false;
			convoDone[convoIndex] = true;
		}
		
		// A choice array whose first entry is -1 means no choices. The handler then gets {-1} and
		// null text.
		if (myHandler.requestNextChoices) {
			
			if (convoBundles[convoIndex].choice != null) {
				
				if (convoBundles[convoIndex].choice[0] != -1) {
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++) {
						// Bundles already done are skipped, which leaves that slot at its default
						// of null text and index 0.
						if (!convoDone[convoBundles[convoIndex].choice[i]])
						{
							myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
							myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
						}
					}
				} else {
					myHandler.nextChoiceIndex = new int[1]{-1};
					myHandler.nextChoiceText = null;
				}
			} else {
				myHandler.nextChoiceIndex = new int[1]{-1};
				myHandler.nextChoiceText = null;
			}	
			
			// Clearing the flag means choices are rebuilt only when the handler asks again.
			myHandler.requestNextChoices = false;
		}
	}
}
