/*
 * Configures the ConvoHandler on the same GameObject for a second speaker, with idle animations,
 * talk and transition animation names and position values, and builds seven scripted exchanges
 * between the cat and this speaker. Start must run before Update, because Update reads myHandler
 * and convoBundles with no null checks. Each frame, Update serves the handler's
 * requestNextConvoIndex, requestNextConvo and requestNextChoices. It picks a bundle, copies that
 * bundle's segments into the handler, and records the bundle in convoDone. Nothing in this class
 * sets convoReturn, so play starts at bundle 0 unless that public field is set from elsewhere.
 */
using UnityEngine;

public class HeadZoo : MonoBehaviour 
{
    /// <summary>
    /// Fetched in Start and handed to the handler, so both work on the same sprite.
    /// </summary>
    public tk2dAnimatedSprite myAnim;
    /// <summary>
    /// Looked up once in Start; every request and reply passes through this handler's public
    /// fields.
    /// </summary>
    ConvoHandler myHandler;
    public ConvoBundle[] convoBundles;
    /// <summary>
    /// Holds one flag per bundle, set when that bundle is handed to the handler; choice lists leave
    /// out flagged bundles.
    /// </summary>
    public bool[] convoDone;
    public int convoMax;

    /// <summary>
    /// -1 means nothing has played yet, so the first plain request picks bundle 0.
    /// </summary>
    public int convoIndex = -1;
    /// <summary>
    /// One-shot override for the next plain request; it is reset to -1 as soon as Update uses it.
    /// </summary>
    public int convoReturn = -1;

	// Use this for initialization
	void Start () 
    {
        myHandler = gameObject.GetComponent<ConvoHandler>();
        myHandler.prefix = "headzoo_";
        myHandler.soundFolder = "headzoo";
        myHandler.currentState = "f";
        myHandler.nextState = "f";
        myHandler.resetState = "f";
        // Matches the two entries in myIdles below.
        myHandler.idles = 2;
        myHandler.myColor = new Color(0.95f, 0.95f, 0.6f, 1);
        // Unlike the one-speaker setup, this passes true.
        myHandler.setupBobAndWeave(true);
        // The first entry, "f", matches the starting, next and reset states set above.
        myHandler.myAnimations = new string[] { "f", "fscared" };
        myHandler.myIdles = new string[] { "idle1", "idle2" };
        myHandler.myTalks = new string[] { "talk", "talkpoint", "talkgo" };
        myHandler.myTransitions = new string[] { "pointtof", "ftopoint" };
        myAnim = GetComponent<tk2dAnimatedSprite>();
        myHandler.myAnim = myAnim;
        // Each position array holds one value, one for this speaker and one for the cat.
        myHandler.myPositions = new float[] { 0 };
        myHandler.scPositions = new float[] { 200 };
        myHandler.scRange = 300;

        // The two prefixes mark which speaker each segment belongs to; the segments below mix
        // both, and each list ends with a DONE segment whose prefix is null.
        string headzoo = "headzoo_";
        string cat = "sc_r_";

        // FOLLOW
        ConvoSegment[] a_segments = {
										new ConvoSegment(cat,"ANIM","runtostop",false,null,null),
										new ConvoSegment(cat,"SPOT",null,true,null,null),
										new ConvoSegment(cat,"ANIM","ftojump",true,null,null),
										new ConvoSegment(cat,"ANIM","jumptof",true,null,null),
		                                new ConvoSegment(cat,"ANIM","talktoangry",false,null,null),
                                        new ConvoSegment(cat,"TALK","talkangry",false,"SC5101","Is everyone alright?"),
		                                new ConvoSegment(cat,"ANIM","bounce",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5101","Schrödinger’s Cat! You’re here! You made it! "),
                                        new ConvoSegment(cat,"TALK","talkaction",false,"SC5102","What can I do?"),
		                                new ConvoSegment(cat,"ANIM","bounce",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5102","You have to hurry! They’re after the Strange Quark!"),
                                        new ConvoSegment(headzoo,"ANIM","ftopoint",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talkpoint",true,"HE5103","No time to explain, they went thataway! GO GO GO!"),
                                        new ConvoSegment(headzoo,"ANIM","talkgo",false,null,null),
		                                new ConvoSegment(cat,"ANIM","walktotalk",false,null,null),
                                        new ConvoSegment(cat,"TALK","talksad",true,"SC5104","What do you mean, no time to explain? "),
                                        new ConvoSegment(cat,"TALK","talkaction",true,"SC5105","A bit of info might give me the upper hand here. "),
		                                new ConvoSegment(cat,"ANIM","talktosplay",false,null,null),
                                        new ConvoSegment(cat,"TALK","talksplay",false,"SC5106","Besides, in the time it took you to say “No time to explain” you could’ve—"),
		                                new ConvoSegment(cat,"ANIM","thinktotalk",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5104","I kid you not, there is really absolutely no time whatsoever! "),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5105","Not even to tell you what he is or why he’s doing this!"),
		                                new ConvoSegment(cat,"ANIM","slap",false,"Sound/Slap",null),
                                        new ConvoSegment(cat,"TALK","talk",true,"SC5107","But—"),
                                        new ConvoSegment(headzoo,"ANIM","ftopoint",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talkgo",true,"HE5106","JUST GOOOOOO!"),
                                        new ConvoSegment(headzoo,"ANIM","pointtof",false,null,null),
		                                new ConvoSegment(cat,"ANIM","talktosplay",false,null,null),
                                        new ConvoSegment(cat,"TALK","talksplay",true,"SC5108","Okay okay. Sheesh."),
		                                new ConvoSegment(cat,"ANIM","splaytotalk",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talkgo",true,"HE5107","GO GO GO GO GO!"),
										new ConvoSegment(null,"DONE",null,true,null,null)
									 };

        // FOLLOW ACKNOWLEDGE
        ConvoSegment[] b_segments = {   new ConvoSegment(headzoo,"ANIM","ftopoint",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talkgo",true,"HE5107","GO GO GO GO GO!"),
		                                new ConvoSegment(headzoo,"ANIM","pointtof",false,null,null),
                                        new ConvoSegment(null,"DONE",null,true,null,null)										
									 };

        // RUSH ACKNOWLEDGE
        ConvoSegment[] c_segments = {   new ConvoSegment(headzoo,"ANIM","ftopoint",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talkpoint",true,"HE5108","HURRYYYYYYY!"),
		                                new ConvoSegment(headzoo,"ANIM","pointtof",false,null,null),
                                        new ConvoSegment(null,"DONE",null,true,null,null)										
									 };

        // RUSH ACKNOWLEDGE2
        ConvoSegment[] d_segments = {   new ConvoSegment(headzoo,"ANIM","ftopoint",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talkpoint",true,"HE5109","WHAT ARE YOU WAITING FOR JUST RUN FOR IT!"),
		                                new ConvoSegment(headzoo,"ANIM","pointtof",false,null,null),
                                        new ConvoSegment(null,"DONE",null,true,null,null)										
									 };

        // RUSH ACKNOWLEDGE3
        ConvoSegment[] e_segments = {   new ConvoSegment(headzoo,"ANIM","ftopoint",false,null,null),
                                        new ConvoSegment(headzoo,"TALK","talkpoint",true,"HE5111","STOP LOOKING AND GET LEAPING!"),
		                                new ConvoSegment(headzoo,"ANIM","pointtof",false,null,null),
                                        new ConvoSegment(null,"DONE",null,true,null,null)										
									 };

        // NEW CATCH ANNOUNCE
        ConvoSegment[] f_segments = {
										new ConvoSegment(headzoo,"TALK","talk",true,"HE5201","Schrödinger’s Cat! Quick! They went that-a-way!"),
                                        new ConvoSegment(cat,"TALK","talk",true,"SC5201","Strange quark again?"),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5202","Yeah. Probably should have stepped up security a bit."),
                                        new ConvoSegment(cat,"TALK","talk",true,"SC5202","Stay here, I got this."),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5203","HURRRYYYYYY!!!"),						                
										new ConvoSegment(null,"DONE",null,true,null,null)
									 };

        // NEW CATCH DRAW OUT
        ConvoSegment[] g_segments = {
										new ConvoSegment(headzoo,"TALK","talk",true,"HE5204","Schrödinger’s Cat!"),
                                        new ConvoSegment(cat,"TALK","talk",true,"SC5203","Milo!"),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5205","How come every time you come through here you never untie me on your way through?"),
                                        new ConvoSegment(cat,"TALK","talk",true,"SC5204","How come every time I come through here you never tell me anything useful?"),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5206","Good point."),
                                        new ConvoSegment(headzoo,"TALK","talk",true,"HE5207","HURRY HURRY GO GO GO!"),
										new ConvoSegment(null,"DONE",null,true,null,null)
									 };

        // A bundle's position is its index, as the trailing markers note, and every bundle has the
        // question text "NEW" and the list {-1}. Reading the last number as the follow-on index, a
        // fresh run plays 0, then 1, 2, 3 and 4, and then returns to 1, cycling 1 through 4.
        // Bundles 5 and 6 also lead to 1. Nothing in that chain points at 5 or 6, so they are
        // reached only through a direct index request or a convoReturn value.
        convoBundles = new ConvoBundle[]{ new ConvoBundle("NEW",a_segments,new int[]{-1},1),                                           //0
                                          new ConvoBundle("NEW",b_segments,new int[]{-1},2),                                           //1
                                          new ConvoBundle("NEW",c_segments,new int[]{-1},3),                                           //2
                                          new ConvoBundle("NEW",d_segments,new int[]{-1},4),                                           //3
                                          new ConvoBundle("NEW",e_segments,new int[]{-1},1),                                           //4
                                          new ConvoBundle("NEW",f_segments,new int[]{-1},1),                                           //5
                                          new ConvoBundle("NEW",g_segments,new int[]{-1},1)                                            //6
                                        };

        // Sized to the bundle table, so every index the chain or a direct request produces can be
        // flagged.
        convoDone = new bool[convoBundles.Length];
        convoMax = convoBundles.Length;

        // Makes the next plain request start at bundle 0, because no convoReturn is set in this
        // class.
        convoIndex = -1;
    }
	
	// Update is called once per frame
	void Update () 
    {
        // A direct index request is checked before the plain next request, so when both are raised
        // in the same frame, the direct one is served.
        if (myHandler.requestNextConvoIndex != -1)
        {
            if (convoIndex >= convoBundles.Length)
                Debug.Log("Invalid Conversation");
            else
                convoIndex = myHandler.requestNextConvoIndex;

            // The handler receives the segment array and its length together; the length counts
            // the DONE terminator.
            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;
            // Flagging the bundle here hides it from later choice lists.
            convoDone[convoIndex] = true;
        }
        else if (myHandler.requestNextConvo)
        {
            // Sets the order of precedence: a pending convoReturn first, then bundle 0 when
            // nothing has played, and otherwise the current bundle's next index.
            if (convoReturn != -1)
            {
                convoIndex = convoReturn;
                convoReturn = -1;
            }
            else if (convoIndex == -1)
            {
                convoIndex = 0;
            }
            else
            {
                // For example, after bundle 4 this reads its follow-on index and returns to 1, so
                // repeated requests cycle through 1 to 4.
                convoIndex = convoBundles[convoIndex].next;
            }

            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;

            // Clearing the flag stops the chain from advancing again on the next frame.
            myHandler.requestNextConvo = false;
            convoDone[convoIndex] = true;
        }


        // Builds the option list for the current bundle, so convoIndex must already point at a
        // real bundle.
        if (myHandler.requestNextChoices)
        {
            // request from ConvoHandler for the current conversation's choices
            
            if(convoBundles[convoIndex].choice != null)
            {
                // A first element of -1 is the "no options" sentinel.
                if(convoBundles[convoIndex].choice[0] != -1)
                {
                    // Both arrays are sized to the full choice list; slots for targets already
                    // played stay null in the text array and 0 in the index array.
                    myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
                    myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
                    
                    for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++)
                    {
                        // Only targets not yet played are offered, with the target bundle's
                        // question used as the option text.
                        if(!convoDone[convoBundles[convoIndex].choice[i]])
                        {
                            myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
                            myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
                        }
                    }
                }
                else
                {
                    // A lone -1 index with null text tells the handler there is nothing to choose.
                    myHandler.nextChoiceIndex = new int[] { -1 };
                    myHandler.nextChoiceText = null;
                }
            }
            else
            {
                // A bundle with no choice array is answered the same way as the sentinel case.
                myHandler.nextChoiceIndex = new int[] { -1 };
                myHandler.nextChoiceText = null;
            }


            // Clearing the flag means the list is built once per request.
            myHandler.requestNextChoices = false;
        }
        
	}
}
