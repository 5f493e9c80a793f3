/*
 * Sets up a speaker on the shared ConvoHandler and answers that handler's requests for the next
 * conversation and the next choices. Start decides from two task flags which of three bundles the
 * first request will start at. Update picks a bundle by explicit index or by following the chain,
 * hands its segments to the handler and marks the bundle done. When the handler asks, Update
 * builds the choice lists from the bundle's choice indices.
 */
using UnityEngine;

public class Strangelets : MonoBehaviour {
	public tk2dAnimatedSprite myAnim;
	ConvoHandler myHandler;
	public int convoIndex = -1;
	/// <summary>
	/// A one-shot override for the next requestNextConvo: it is used once and then reset to -1.
	/// </summary>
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

		myHandler.myColor = new Color(0.95F, 0.95F, 0.6F, 1.0F);
		
		myHandler.setupBobAndWeave(true);

		myHandler.myAnimations = new string[]{"f"};
		myHandler.myIdles = new string[]{"none"};
		myHandler.myTalks = new string[]{"talk"};
		myHandler.myTransitions = new string[]{"none"};
		myAnim = GetComponent<tk2dAnimatedSprite>();
		myHandler.myAnim = myAnim;
		
		myHandler.scRange = 200f;

		
		string h = "higgs_";
		string sc = "sc_r_";
		// All three bundles hold the same SpeedRun HACK followed by DONE; they differ only in
		// index.
		ConvoSegment[] Drunk =
		{
			new ConvoSegment(null,"HACK","SpeedRun",true,null,null),
			new ConvoSegment(null, "DONE", null, true, null, null)
		};

		ConvoSegment[] AntiHiggs =
		{
			new ConvoSegment(null,"HACK","SpeedRun",true,null,null),
			new ConvoSegment(null, "DONE", null, true, null, null)
		};

		ConvoSegment[] Higgs =
		{
			new ConvoSegment(null,"HACK","SpeedRun",true,null,null),
			new ConvoSegment(null, "DONE", null, true, null, null)
		};

		convoBundles = new ConvoBundle[]
		{
			new ConvoBundle("NEW", Drunk, new int[]{-1}, 0),
			new ConvoBundle("NEW", AntiHiggs, new int[]{-1}, 1),
			new ConvoBundle("NEW", Higgs, new int[]{-1}, 2)
		};

		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;
		convoIndex = -1;

		// Played twice before starts at bundle 2, played once at bundle 1. Otherwise convoReturn
		// stays -1 and the first request falls through to bundle 0.
		if(globals.taskArray[globals.TASKplayedTwiceBefore]){
			convoReturn = 2;
		}else if(globals.taskArray[globals.TASKplayedOnceBefore]){
			convoReturn = 1;
		}

	}
	
	// Update is called once per frame
	void Update () {
		// An explicit index from the handler wins over a plain next-convo request in the same
		// frame.
		if(myHandler.requestNextConvoIndex != -1){
			if(convoIndex >= convoBundles.Length){
				Debug.Log("Invalid Conversation");
			}else{
				convoIndex = myHandler.requestNextConvoIndex;
			}
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;
		}else if(myHandler.requestNextConvo){
			// Order of choice: pending override, then bundle 0 on the first request, then the
			// current bundle's next field.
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
		
		// Turns the current bundle's choice indices into parallel question and index arrays on the
		// handler.
		if(myHandler.requestNextChoices){

			if(convoBundles[convoIndex].choice != null){
				// A first entry of -1 means no choices; the handler gets {-1} and null text.
				if(convoBundles[convoIndex].choice[0] != -1){
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					for(int s = 0; s < convoBundles[convoIndex].choice.Length; s++){
						// Choices already done leave their slot at the array defaults, null text
						// and index 0, so the arrays keep the choice list's length.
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
