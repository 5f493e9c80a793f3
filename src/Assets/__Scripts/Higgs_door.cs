/*
 * Configures the ConvoHandler on the same GameObject with this speaker's prefix, sound folder,
 * colour and animation names, builds eight scripted conversation bundles, and then answers the
 * handler's requests for what to play. Start must run before Update, because Update reads
 * myHandler and convoBundles with no null checks. Each frame, Update looks at
 * requestNextConvoIndex, requestNextConvo and requestNextChoices on the handler. For a
 * conversation request it picks a bundle index, copies that bundle's segment array and length into
 * the handler, and marks the bundle in convoDone. convoIndex and convoReturn carry the position in
 * the conversation chain from one request to the next.
 */
using UnityEngine;

public class HiggsDoor : MonoBehaviour 
{
    /// <summary>
    /// Fetched in Start and also handed to the handler, so the handler and this component drive the
    /// same sprite.
    /// </summary>
    public tk2dAnimatedSprite myAnim;
    /// <summary>
    /// Looked up once in Start; every exchange with the conversation system goes through this
    /// handler's public fields.
    /// </summary>
    ConvoHandler myHandler;
    public ConvoBundle[] convoBundles;
    /// <summary>
    /// Holds one flag per bundle, set whenever that bundle is handed to the handler; choice
    /// building skips any bundle whose flag is already set.
    /// </summary>
    public bool[] convoDone;
    /// <summary>
    /// Set to the bundle count in Start.
    /// </summary>
    public int convoMax;

    /// <summary>
    /// -1 means nothing has played yet, so the first plain request starts at bundle 0 unless
    /// convoReturn overrides it.
    /// </summary>
    public int convoIndex = -1;
    /// <summary>
    /// One-shot override for the next plain request; Update consumes it and resets it to -1, so it
    /// applies once.
    /// </summary>
    public int convoReturn = -1;

	// Use this for initialization
	void Start () 
    {
        // A ConvoHandler must sit on the same GameObject; every line below writes into it.
        myHandler = gameObject.GetComponent<ConvoHandler>();
        myHandler.prefix = "higgs_";
        myHandler.soundFolder = "higgs";
        myHandler.currentState = "f";
        myHandler.nextState = "f";
        myHandler.resetState = "f";
        myHandler.idles = 0;
        myHandler.myColor = new Color(0.95f, 0.95f, 0.6f, 1);
        myHandler.setupBobAndWeave(false);
        myHandler.myAnimations = new string[] { "f" };
        myHandler.myIdles = new string[] { "none" };
        myHandler.myTalks = new string[] { "talk"};
        myHandler.myTransitions = new string[] { "none" };
        // The same sprite component is stored here and passed to the handler on the next line.
        myAnim = GetComponent<tk2dAnimatedSprite>();
        myHandler.myAnim = myAnim;
        myHandler.scRange = 100;

        string higgs = "higgs_";
        // Speaker prefix passed as the first argument of every segment below, except the DONE
        // terminators, which pass null; only this speaker talks in these conversations.
        string cat = "sc_r_";

        // RUN PREROG
        ConvoSegment[] a_segments = {
										new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",false,"SC4301","HELLOOOO?"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
										new ConvoSegment(cat,"ANIM","talktonervous",false,null,null),
                                        new ConvoSegment(cat,"WAIT","1",false,"1",null),
                                        new ConvoSegment(cat,"ANIM","nervoustotalk",false,null,null),
										new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",true,"SC4302","HIIIIIIIGGS!"),
                                        new ConvoSegment(cat,"TALK","shout",true,"SC4303","HERE, HIGGSY BOY!"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",true,null,null),
                                        new ConvoSegment(cat,"TALK","talk",true,"SC4305","That seems somehow disrespectful."),
										new ConvoSegment(null,"DONE",null,true,null,null)
									 };

        // RUN REROG RESPONSE
        ConvoSegment[] b_segments = {   
                                        new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",false,"SC4702","Higgs?"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
										new ConvoSegment(cat,"ANIM","talktonervous",false,null,null),
                                        new ConvoSegment(cat,"WAIT","1",false,"1",null),
                                        new ConvoSegment(cat,"ANIM","nervoustotalk",false,null,null),
										new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",false,"SC4703","Higgsy!"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
                                        new ConvoSegment(cat,"WAIT","1",false,"1",null),
                                        new ConvoSegment(cat,"ANIM","talktosplay",false,null,null),
                                        new ConvoSegment(cat,"ANIM","splaytotalk",true,null,null),
										new ConvoSegment(null,"DONE",null,true,null,null)
									 };

        // RUN REROG KEEP TRYING
        ConvoSegment[] c_segments = {   
                                        new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",false,"SC4702","Higgs?"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
										new ConvoSegment(cat,"ANIM","talktonervous",false,null,null),
                                        new ConvoSegment(cat,"WAIT","1",false,"1",null),
                                        new ConvoSegment(cat,"ANIM","nervoustotalk",false,null,null),
										new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",false,"SC4703","Higgsy!"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
                                        new ConvoSegment(cat,"WAIT","1",false,"1",null),
                                        new ConvoSegment(cat,"ANIM","talktosplay",false,null,null),
                                        new ConvoSegment(cat,"ANIM","splaytotalk",true,null,null),
										new ConvoSegment(null,"DONE",null,true,null,null)
									 };

        // RUN REROG KEEP TRYING FAST! (USE)
        ConvoSegment[] d_segments = {
										new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",false,"SC4304","HIGGSY-HIGGSY-HIGGSY- HIGGSY-HIGGS!"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
										new ConvoSegment(cat,"ANIM","talktonervous",false,null,null),
                                        new ConvoSegment(cat,"WAIT","1",false,"1",null),
                                        new ConvoSegment(cat,"ANIM","nervoustotalk",false,null,null),
                                        new ConvoSegment(cat,"ANIM","talktothink",false,null,null),
                                        new ConvoSegment(cat,"TALK","talkthink",false,"SC4306","Knew it couldn't be that easy."),
                                        new ConvoSegment(cat,"ANIM","thinktotalk",true,null,null),
										new ConvoSegment(null,"DONE",null,true,null,null)
									 };

        // RUN REROG PROG
        ConvoSegment[] e_segments = {   new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",false,"SC4702","Higgs?"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
                                        new ConvoSegment(null,"DONE",null,true,null,null)
									 };

        // RUN REROG FOLLOWUP
        ConvoSegment[] f_segments = {   new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",false,"SC4703","Higgsy!"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
                                        new ConvoSegment(null,"DONE",null,true,null,null)
                                     };

        // RUN REROG R1 PROG
        ConvoSegment[] g_segments = {   new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",true,"SC4302","HIIIIIIIGGS!"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
                                        new ConvoSegment(null,"DONE",null,true,null,null)										
									 };

        // RUN REROG R1 PROGFOLLOW
        ConvoSegment[] h_segments = {   new ConvoSegment(cat,"ANIM","talktoshout",false,null,null),
						                new ConvoSegment(cat,"TALK","shout",true,"SC4303","HERE, HIGGSY BOY!"),
                                        new ConvoSegment(cat,"ANIM","shouttotalk",false,null,null),
                                        new ConvoSegment(null,"DONE",null,true,null,null)										
									 };

        // A bundle's position in this array is the index used by convoIndex, convoReturn and
        // convoDone, as the trailing markers show. Every bundle has the question text "NEW" and
        // the list {-1}. Reading the last number as the follow-on index that Update's chain walk
        // reads, a fresh run plays 0, then 3, 4, 5, 6 and 7, and then loops back to 3. A start at
        // 1 or 2 goes to 5 next, then 6, 7, 3 and so on.
        convoBundles = new ConvoBundle[]{ new ConvoBundle("NEW",a_segments,new int[]{-1},3),                                              //0
                                          new ConvoBundle("NEW",b_segments,new int[]{-1},5),                                              //1
                                          new ConvoBundle("NEW",c_segments,new int[]{-1},5),                                              //2
                                          new ConvoBundle("NEW",d_segments,new int[]{-1},4),                                              //3
                                          new ConvoBundle("NEW",e_segments,new int[]{-1},5),                                              //4
                                          new ConvoBundle("NEW",f_segments,new int[]{-1},6),                                              //5
                                          new ConvoBundle("NEW",g_segments,new int[]{-1},7),                                              //6
                                          new ConvoBundle("NEW",h_segments,new int[]{-1},3),                                              //7
                                        };



        // Sized to match the bundle table, so any valid bundle index can be flagged.
        convoDone = new bool[convoBundles.Length];
        convoMax = convoBundles.Length;

        // Makes the first plain request start the chain from the beginning, or from convoReturn
        // when that is set just below.
        convoIndex = -1;

        // Returning players skip the opening: the twice flag is tested first, so it wins when both
        // flags are set, and it starts the chain at bundle 2. With only the once flag set, the
        // chain starts at 1. With neither set, convoReturn stays -1 and play starts at 0.
        if(globals.taskArray[globals.TASKplayedTwiceBefore])
        {
            convoReturn = 2;
        }
        else if(globals.taskArray[globals.TASKplayedOnceBefore])
        {
            convoReturn = 1;
        }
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

            // The handler receives the array reference and its length together; the length counts
            // the DONE terminator as well.
            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;
            // Flagging the bundle here hides it from later choice lists.
            convoDone[convoIndex] = true;
        }
        else if (myHandler.requestNextConvo)
        {
            // Sets the order of precedence: a pending convoReturn first, then the start at bundle
            // 0 when nothing has played, and otherwise the current bundle's next index. For
            // example, with convoReturn = 2 the first request plays bundle 2, and the next request
            // reads bundle 2's follow-on index.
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
                // Follows the current bundle's follow-on link, so from bundle 7 the walk goes back
                // to 3.
                convoIndex = convoBundles[convoIndex].next;
            }

            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;

            // Clearing the flag stops the chain from advancing again on the following frame.
            myHandler.requestNextConvo = false;
            convoDone[convoIndex] = true;
        }


        // Builds the option list for the current conversation. This needs convoIndex to be a real
        // bundle, so a conversation must already have been chosen.
        if (myHandler.requestNextChoices)
        {
            // request from ConvoHandler for the current conversation's choices
            
            if(convoBundles[convoIndex].choice != null)
            {
                // A first element of -1 marks the list as "no options", and the handler then gets
                // the {-1} signal below instead of text.
                if(convoBundles[convoIndex].choice[0] != -1)
                {
                    // Both arrays are sized to the full choice list. Entries that point at bundles
                    // already played are left null in the text array and 0 in the index array, so
                    // the handler can see gaps at those positions.
                    myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
                    myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
                    
                    for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++)
                    {
                        // Only targets not yet played are offered, using the target bundle's
                        // question as the option text.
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
                // Bundles with no choice array at all are answered the same way as the -1
                // sentinel.
                myHandler.nextChoiceIndex = new int[] { -1 };
                myHandler.nextChoiceText = null;
            }


            // Clearing the flag means the list is built once per request, not on every frame.
            myHandler.requestNextChoices = false;
        }
        
	}
}
