/*
 * Sets up a character's dialogue on a ConvoHandler on the same GameObject and keeps choosing which
 * conversation that handler plays. Start fills the handler with this character's prefix, sound
 * folder, colour and animation names, then builds 21 ConvoBundle entries from ConvoSegment arrays.
 * It then reads global task flags to pick a starting conversation through convoReturn. Update
 * re-reads those flags every frame to change idle state, facing and the queued conversation. It
 * also answers the handler's three requests (a given index, the next conversation, or the choice
 * list) by handing back a segment array or question list. convoIndex, convoReturn and convoDone
 * are the state shared between these steps.
 */
using UnityEngine;

public class Weinberg : MonoBehaviour {
	/// <summary>
	/// Assigned in Start from the sprite on this GameObject, so any Inspector value is replaced;
	/// the same reference is shared with the handler.
	/// </summary>
	public tk2dAnimatedSprite myAnim;
	/// <summary>
	/// Requests from this handler are polled and answered in Update; it is never created here, only
	/// looked up.
	/// </summary>
	ConvoHandler myHandler;

	/// <summary>
	/// Indexed by literal numbers in Start and Update, so the order of entries matters as much as
	/// their content.
	/// </summary>
	public ConvoBundle[] convoBundles;

	/// <summary>
	/// One flag per bundle, set whenever a bundle is handed to the handler; choices whose bundle is
	/// flagged are left out of the choice list.
	/// </summary>
	public bool[] convoDone;

	/// <summary>
	/// -1 means nothing has played yet, which makes the first plain request start at bundle 0.
	/// </summary>
	public int convoIndex = -1;
	public int convoMax;

	/// <summary>
	/// A one-shot override: when not -1 it wins over the bundle's next link at the next plain
	/// request and is then reset to -1.
	/// </summary>
	public int convoReturn = -1;

	/// <summary>
	/// Records whether FlipX has been applied, so the sprite is flipped once on the way to facing
	/// left and once back, not every frame.
	/// </summary>
	bool facingLeft;

	/// <summary>
	/// Selects bundle 9 over 15 or 8 when the sprite turns back after the block is cleared; set in
	/// Start when the block is already cleared, and in Update on the leptons path without the
	/// tunneler.
	/// </summary>
	bool clearedBosons;

	void Start() {
		// GetComponent returns null when no ConvoHandler is attached, and the next line would then
		// throw, so the component must sit on this GameObject.
		myHandler = gameObject.GetComponent<ConvoHandler>();
		myHandler.prefix = "weinberg_";

		myHandler.soundFolder = "weinberg";

		// All three states start at "f", the first entry of myAnimations below, so the handler
		// begins and returns to the same pose.
		myHandler.currentState = "f";
		myHandler.nextState = "f";
		myHandler.resetState = "f";
		// Matches the two names in myIdles; Update sets it to 0 once the tunneler is delivered.
		myHandler.idles = 2;
		
		myHandler.myColor = new Color(0.9f, 0.9f, 0.8f, 1.0f);

		myHandler.setupBobAndWeave(false);

		// The handler is given plain animation names; the prefix set above is prepended when one
		// is played, as the Play call near the end of Start shows.
		myHandler.myAnimations = new string[]  {"f", "point", "preptunneler", "turn", "tunneleron"};
		myHandler.myIdles =      new string[]  {"idle1", "idle2"};
		myHandler.myTalks =      new string[]  {"talk", "talktunneler", "talkturn"};
		myHandler.myTransitions =new string[]     {"ftopoint", "pointtof", "ftoturn", "turntof"};

		// Fetched here rather than trusted from the Inspector, so the handler and this script
		// always animate the same sprite.
		myAnim = GetComponent<tk2dAnimatedSprite>();
		myHandler.myAnim = myAnim;

		myHandler.scRange = 350;

		// me equals the handler prefix and sc is the other speaker's prefix; segments with a null
		// speaker are control steps such as TASK, WAIT, HACK and DONE.
		string me = "weinberg_";
		string sc = "sc_r_";

		// Segments run in array order and every array here closes with a DONE segment; the handler
		// is given the array length together with it.
		ConvoSegment[] Convo_W_NEW = {
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC2901", "Hey, do you work here?"),
			new ConvoSegment(me, "ANIM", "idle1", true),
			new ConvoSegment(me, "ANIM", "ftoturn", false), 
			new ConvoSegment(me, "WAIT", "1", true, "1"), 
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(me, "TALK", "talk", true, "WE2901", "Yeah, well, obviously."), 
			new ConvoSegment(me, "ANIM", "ftoturn", false), 
			new ConvoSegment(sc, "TALK", "talk", true, "SC2902",  "Is this the way to the Bosons?"),
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(me, "TALK", "talk", true, "WE2902", "Pfft, yeah, well, it, like, WAS..."),
			new ConvoSegment(sc, "TALK", "talksad", true, "SC2903", "And why has it stopped being that, exactly?"),
			new ConvoSegment(sc, "ANIM", "talkfacescowl", false),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(me, "TALK", "talkturn", true, "WE2903", "Yeah, well, duh. See this collapse? It’s like, all collapsed and that."),
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Offered as a choice after bundles 0 to 2; the question text comes from the bundle entry,
		// not from these segments.
		ConvoSegment[] Convo_W_ANOTHERWAY = {
			new ConvoSegment(sc, "ANIM", "talktosplay", false),
			new ConvoSegment(sc, "TALK", "talksplay", false, "SC2904", "Is there another way to the Bosons?"),
			new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			new ConvoSegment(me, "TALK", "talk", true, "WE2904", "Like, no. But, like, they’re not really that interesting, or whatever. "),
			new ConvoSegment(sc, "TALK", "talk", true, "SC2905", "No, you don’t understand. I’m Schrödinger’s Cat."),
			new ConvoSegment(sc, "ANIM", "talkfaceyay", false),
			new ConvoSegment(me, "TALK", "talk", true, "WE2905", "Like, and?"),
			new ConvoSegment(sc, "TALK", "talksad", true, "SC2906", "You called me to help get this place back into shape. "),
			new ConvoSegment(sc, "ANIM", "talkfacescowl", false),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(me, "TALK", "talkturn", false, "WE2906", "Well, like, there’s a shovel. Join the party."),
			new ConvoSegment(me, "ANIM", "turntof", true),
			new ConvoSegment(null, "DONE", null, true)
		};

		ConvoSegment[] Convo_W_FASTERWAY = {
			new ConvoSegment(sc, "TALK", "talksad", true, "SC2907", "Is there any way to make this go faster?"),
			new ConvoSegment(sc, "ANIM", "talkfacescowl", false),
			new ConvoSegment(me, "TALK", "talk", true, "WE3001", "Whatever..."),
			new ConvoSegment(sc, "ANIM", "talktothink", false),
			new ConvoSegment(sc, "TALK", "talkthink", false, "SC2908", "What about blasting through with quarks?"),
			new ConvoSegment(sc, "ANIM", "thinktotalk", false),
			new ConvoSegment(me, "TALK", "talk", true, "WE2908", "Ugh, that’s like so mean and stuff. You wanna throw quarks at it? Ugh."),
			new ConvoSegment(sc, "ANIM", "talktosplay", false),
			new ConvoSegment(sc, "TALK", "talksplay", true, "SC2909", "No no, they like doing it."),
			new ConvoSegment(sc, "ANIM", "splaytotalk", false),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(me, "TALK", "talkturn", true, "WE2909", "Yeah, well, like, you keep telling yourself that."),
			new ConvoSegment(me, "ANIM", "turntof", true),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Opens by passing the spokenToWeinberg task id as text, so the flag is set as soon as
		// this conversation starts and Start will later choose bundle 4 or a tunneler bundle.
		ConvoSegment[] Convo_W_LEPTONSNOTUNNELER = {
			new ConvoSegment(null, "TASK", globals.TASKspokenToWeinberg.ToString(), true),
			new ConvoSegment(sc, "ANIM", "talktonervous", false),
			new ConvoSegment(sc, "TALK", "talknervous", false, "SC2910", "Look, I’m gonna go see about clearing out the Leptons..."),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC2911", "I’ll be back to help as soon as I can."),
			new ConvoSegment(me, "TALK", "talkturn", false, "WE2910", "Whatever."),
			new ConvoSegment(me, "ANIM", "turntof", true),
			new ConvoSegment(me, "TALK", "talk", true, "WE2911", "Oh, hey, like, when you said leptons just now I had this original thought?"),
			new ConvoSegment(me, "TALK", "talk", true, "WE2912", "Yeah, like, see if you can find a guy named Thomson. "),
			new ConvoSegment(me, "ANIM", "ftoturn", true),
			new ConvoSegment(me, "TALK", "talkturn", true, "WE2913", "He’s got this Electron Tunneler thing. Should be able to dig through this in, like, whatever."),
			new ConvoSegment(me, "ANIM", "turntof", true),
			new ConvoSegment(me, "TALK", "talk", true, "WE2914", "Then I could, like, go home and stuff."),
			new ConvoSegment(sc, "TALK", "talkaction", true, "SC3001", "Well, rest assured I’ll do whatever I can in the quest for helping you to go home."),
			new ConvoSegment(me, "TALK", "talk", true, "WE3001", "Whatever. "),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Part of the idle cycle that bundle 4 starts: bundles 4, 5 and 6 link 4 to 5 to 6 and
		// back to 4.
		ConvoSegment[] Convo_W_LEPTONSONLY = {
			new ConvoSegment(me, "TALK", "talk", true, "WE3005", "Hey, wanna hear a funny story? Me and this neutron walked into a bar, right?"),
			new ConvoSegment(me, "TALK", "talk", true, "WE3006", "And we got, like, sooooo messed up. It was awesome."),
			new ConvoSegment(null, "DONE", null, true)
		};

		ConvoSegment[] Convo_W_HIGGSONLY = {
			new ConvoSegment(me, "TALK", "talk", true, "WE3003", "You know what I completely find unrewarding? Hard work."),
			new ConvoSegment(null, "DONE", null, true)
		};

		ConvoSegment[]	Convo_W_LEPTONSONLY1 = {
			new ConvoSegment(me, "ANIM", "ftoturn", true),
			new ConvoSegment(me, "TALK", "talkturn", true, "WE3004", "This is taking, like, literally, picoseconds."),
			new ConvoSegment(me, "ANIM", "turntof", true),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Plays when the tunneler is held but not yet delivered; its TASK step sets
		// tunnelerToWeinberg in the middle, which Update then sees and answers by switching the
		// idle state to "tunneller".
		ConvoSegment[] Convo_W_TUNNELERONLY = {
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3801", "Hey buddy —"),
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(me, "TALK", "talk", false, "WE3801", "Weinberg."),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3802", "Hey Weinberg, I’m back with that Electron Tunneler!"),
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(sc, "WALK", "walk", true, "100"),
			new ConvoSegment(sc, "ANIM", "ftopickup", false),
			new ConvoSegment(me, "ANIM", "ftunneller", false),
			new ConvoSegment(null, "TASK", globals.TASKtunnelerToWeinberg.ToString(), true),
			new ConvoSegment(sc, "ANIM", "pickuptof", false),
			new ConvoSegment(sc, "WALK", "walk", true, "200"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3802", "Wow, like, usually Thomson doesn’t like anyone else using it, like. How’d you convince him and stuff?"),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "ANIM", "talktonervous", false),
			new ConvoSegment(sc, "TALK", "talkfacenervous", false, "SC3803", "Er..."),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3803", "Whatever, like, I don't really care. "),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3804", "Should have us through in, like, whatever and stuff."),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3805", "Look, like, this may, like, take a bit, or whatever, so if you, like want to, like, you know, whatever, and stuff."),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3804", "Uh, yeah, I’ll just go and, uh, whatever."),
			new ConvoSegment(me, "TALK", "talktunneller", true, "WE3806", "Whatever."),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunneler"),
			new ConvoSegment(me, "ANIM", "tunnelleron", false),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Chosen when the tunneler was delivered earlier and the leptons talk has since happened;
		// it links on to bundle 9.
		ConvoSegment[] Convo_W_TUNNELERONLY1 = {
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3805", "Holy mother of Garfield! Nice work!"),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3810", "Yeah, like, whatever."),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3809", "Hey, anything you can tell me about Bosons before I go?"),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3811", "Uh... don’t kick the blue ones."),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "ANIM", "talktocoo", false),
			new ConvoSegment(sc, "TALK", "talkcoo", false, "SC3810", "Ooh, is that what happened to you?"),
			new ConvoSegment(sc, "ANIM", "coototalk", false),
			new ConvoSegment(sc, "ANIM", "talkfaceeww", false),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3812", "Like, what’s that supposed to mean?"),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunneler"),
			new ConvoSegment(me, "ANIM", "tunnelleron", false),
			new ConvoSegment(sc, "ANIM", "talktonervous", false),
			new ConvoSegment(sc, "TALK", "talknervous", false, "SC3811", "Oh! Er... wish me luck!"),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunnelerOff"),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Bundles 9, 10 and 11 link to each other in a loop, so repeated taps after the block is
		// cleared cycle these three single lines.
		ConvoSegment[] Convo_W_DEFAULT = {
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3001", "...whatever..."),
			new ConvoSegment(null, "DONE", null, true)
		};

		ConvoSegment[] Convo_W_DEFAULTTTUNNELLEROFF = {
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3806", "...whatever..."),
			new ConvoSegment(null, "DONE", null, true)
		};

		ConvoSegment[] Convo_W_DEFAULTHIGGSOFF = {
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3009", "...whatever..."),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Unlike bundle 7 it also runs the clearBosonBlock TASK mid-conversation, after which
		// Update takes the cleared branch and turns the sprite back to the right.
		ConvoSegment[] Convo_W_TUNNELERONLYAFTER = {
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3801", "Hey buddy —"),
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(me, "TALK", "talk", false, "WE3801", "Weinberg."),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3802", "Hey Weinberg, I’m back with that Electron Tunneler!"),
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(sc, "WALK", "walk", true, "100"),
			new ConvoSegment(sc, "ANIM", "ftopickup", false),
			new ConvoSegment(me, "ANIM", "ftunneller", false),
			new ConvoSegment(null, "TASK", globals.TASKtunnelerToWeinberg.ToString(), true),
			new ConvoSegment(sc, "ANIM", "pickuptof", false),
			new ConvoSegment(sc, "WALK", "walk", true, "200"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3802", "Wow, like, usually Thomson doesn’t like anyone else using it, like. How’d you convince him and stuff?"),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "ANIM", "talktonervous", false),
			new ConvoSegment(sc, "TALK", "talkfacenervous", false, "SC3803", "Er..."),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3803", "Whatever, like, I don't really care. "),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3804", "Should have us through in, like, whatever and stuff."),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3809", "Yeah, like, I am, like, totally excited right now."),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3807", "I can tell."),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunneler"),
			new ConvoSegment(me, "ANIM", "tunnelleron", false),
			new ConvoSegment(sc, "ANIM", "talktoscared", false),
			new ConvoSegment(null, "HACK", "WhateverAndStuff", true),
			new ConvoSegment(null, "TASK", globals.TASKclearBosonBlock.ToString(), true),
			new ConvoSegment(me, "ANIM", "tunnelleron", false),
			new ConvoSegment(null, "WAIT", "2", true, "2"),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunnelerOff"),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "TALK", "talkkick", true, "SC3808", "Holy mother of Garfield! That was pretty amazing."),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3810", "Yeah, like, whatever."),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3809", "Hey, anything you can tell me about Bosons before I go?"),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3811", "Uh... don’t kick the blue ones."),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "ANIM", "talktocoo", false),
			new ConvoSegment(sc, "TALK", "talkcoo", false, "SC3810", "Ooh, is that what happened to you?"),
			new ConvoSegment(sc, "ANIM", "coototalk", false),
			new ConvoSegment(sc, "ANIM", "talkfaceeww", false),
			new ConvoSegment(me, "TALK", "talktunneller", false, "WE3812", "Like, what’s that supposed to mean?"),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunneler"),
			new ConvoSegment(me, "ANIM", "tunnelleron", false),
			new ConvoSegment(sc, "ANIM", "talktonervous", false),
			new ConvoSegment(sc, "TALK", "talknervous", false, "SC3811", "Oh! Er... wish me luck!"),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunnelerOff"),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(null, "DONE", null, true)
		};
		
		// Starting conversation for a player flagged as having played once before, chosen in Start
		// through convoReturn 13.
		ConvoSegment[] Convo_W_HIGGSONLYAFTER = {
			new ConvoSegment(null, "TASK", globals.TASKspokenToWeinberg.ToString(), true),
			new ConvoSegment(sc, "ANIM", "talktoangry", false),
			new ConvoSegment(sc, "TALK", "talkangry", false, "SC3002", "Aw, you’re kidding! Another collapse?"),
			new ConvoSegment(sc, "ANIM", "angrytotalk", true),
			new ConvoSegment(sc, "TALK", "talksad", false, "SC3003", "Thought I could cut to the chase and go straight to the Higgs."),
			new ConvoSegment(sc, "ANIM", "talkfacescowl", false),
			new ConvoSegment(me, "TALK", "talk", true, "WE3007", "Yeah, like, nice try. But when Bosons get scrapping there’s like no stopping them. "),
			new ConvoSegment(me, "ANIM", "ftoturn", false),
			new ConvoSegment(me, "TALK", "talkturn", false, "WE3008", "Hey, think you could like get Thomson’s Electron Whatever to clear this out again and stuff?"),
			new ConvoSegment(me, "ANIM", "turntof", true),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3004", "Looks that way. I’ll be back soon."),
			new ConvoSegment(me, "TALK", "talk", true, "WE3009", "Whatever."),
			new ConvoSegment(null, "DONE", null, true)
		};
		
		// Shortened tunneler delivery for returning players; Start and Update choose it (14 or 15)
		// in place of bundle 7 or 8.
		ConvoSegment[] Convo_W_TUNNELERONLYAFTERCHOICE = {
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3802", "Hey Weinberg, I’m back with that Electron Tunneler!"),
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(sc, "WALK", "walk", true, "100"),
			new ConvoSegment(sc, "ANIM", "ftopickup", false),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(null, "TASK", globals.TASKtunnelerToWeinberg.ToString(), true),
			new ConvoSegment(sc, "ANIM", "pickuptof", false),
			new ConvoSegment(sc, "WALK", "walk", true, "200"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(me, "TALK", "talktunneller", true, "WE3804", "Should have us through in, like, whatever and stuff."),
			new ConvoSegment(me, "TALK", "talktunneller", true, "WE3805", "Look, like, this may, like, take a bit, or whatever, so if you, like want to, like, you know, whatever, and stuff."),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "ANIM", "talktonervous", false),
			new ConvoSegment(sc, "TALK", "talknervous", false, "SC3804", "Uh, yeah, I’ll just go and, uh, whatever."),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			new ConvoSegment(me, "TALK", "talktunneller", true, "WE3806", "Whatever."),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunneler"),
			new ConvoSegment(me, "ANIM", "tunnelleron", false),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Two-line close for returning players that links to bundle 4 like the other
		// returning-player entries.
		ConvoSegment[] Convo_W_TUNNELERONLY1AFTERCHOICE = {
			new ConvoSegment(sc, "TALK", "talkkick", true, "SC3806", "Nice work, Weinberg. Wish me luck!"),
			new ConvoSegment(me, "TALK", "talktunneller", true, "WE3807", "Whatever."),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Returning players' counterpart of bundle 12, including the clearBosonBlock TASK step;
		// note its WhateverAndStuff HACK carries the sc prefix where bundle 12's carries null.
		ConvoSegment[] Convo_W_TUNNELERONLYAFTERONLY = {
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3802", "Hey Weinberg, I’m back with that Electron Tunneler!"),
			new ConvoSegment(me, "ANIM", "turntof", false),
			new ConvoSegment(sc, "WALK", "walk", true, "100"),
			new ConvoSegment(sc, "ANIM", "ftopickup", false),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(null, "TASK", globals.TASKtunnelerToWeinberg.ToString(), true),
			new ConvoSegment(sc, "ANIM", "pickuptof", false),
			new ConvoSegment(sc, "WALK", "walk", true, "200"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(me, "TALK", "talktunneller", true, "WE3804", "Should have us through in, like, whatever and stuff."),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunneler"),
			new ConvoSegment(me, "ANIM", "tunnelleron", false),
			new ConvoSegment(sc, "ANIM", "talktoscared", false),
			new ConvoSegment(sc, "HACK", "WhateverAndStuff", true),
			new ConvoSegment(null, "TASK", globals.TASKclearBosonBlock.ToString(), true),
			new ConvoSegment(me, "ANIM", "tunnelleron", false),
			new ConvoSegment(me, "ANIM", "preptunneller", false, "Sound/tunnelerOff"),
			new ConvoSegment(me, "ANIM", "tunneller", false),
			new ConvoSegment(sc, "TALK", "talkkick", true, "SC3806", "Nice work, Weinberg. Wish me luck!"),
			new ConvoSegment(me, "TALK", "talktunneller", true, "WE3807", "Whatever."),
			new ConvoSegment(null, "DONE", null, true)
		};
	
		// Starting conversation for a player flagged as having played twice before, chosen through
		// convoReturn 17.
		ConvoSegment[] Convo_W_HIGGSONLYAFTER1 = {
			new ConvoSegment(null, "TASK", globals.TASKspokenToWeinberg.ToString(), true),
			new ConvoSegment(sc, "ANIM", "slap", true, "Sound/Slap"),
			new ConvoSegment(sc, "TALK", "talksad", true, "SC3005", "Should have known. Collapsed again?"),
			new ConvoSegment(me, "TALK", "talk", true, "WE3010", "Like, I know, right? Just when I finish construction too. "),
			new ConvoSegment(sc, "ANIM", "talktoangry", false),
			new ConvoSegment(sc, "TALK", "talkangry", false, "SC3006", "Wait, YOU were in charge of restructuring?"),
			new ConvoSegment(sc, "ANIM", "angrytotalk", true),
			new ConvoSegment(me, "TALK", "talk", true, "WE3011", "Yeah, well, yeah. "),
			new ConvoSegment(sc, "ANIM", "talktonervous", false),
			new ConvoSegment(sc, "TALK", "talknervous", false, "SC3007", "That actually explains a lot."),
			new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			new ConvoSegment(me, "TALK", "talk", true, "WE3012", "Well, like, someone keeps running off with my good shovel."),
			new ConvoSegment(sc, "FACE", "right", true),
			new ConvoSegment(me, "TALK", "talk", true, "WE3013", "Hey, like, don’t forget—"),
			new ConvoSegment(sc, "TALK", "talksad", true, "SC3008", "Yeah yeah, Thomson’s Electron Tunneler. I got it."),
			new ConvoSegment(null, "DONE", null, true)
		};

		// Holds only DONE, so bundle 20 plays nothing and exists to offer its choice list of
		// bundles 18 and 19.
		ConvoSegment[] Convo_W_HIGGSONLYAFTER2 = {
			new ConvoSegment(null, "DONE", null, true)
		};

		// Also only DONE: picking bundle 19 from the choice list ends the conversation at once.
		ConvoSegment[] Convo_W_TUNNELERONLYAFTER1 = {
			new ConvoSegment(null, "DONE", null, true)
		};

		// Start and Update refer to entries by number (4, 7 to 9, 12 to 17) and the skip indices
		// below are derived from Length, so inserting or reordering entries moves all of them.
		convoBundles = new ConvoBundle[21];
		// Update reads each bundle's question, segmentArray, choice and next; bundles 0 to 2 share
		// the choice list {3, 2, 1}, and a list of {-1} offers no choices.
		convoBundles[0] = new ConvoBundle("NEW", Convo_W_NEW , new int[3] {3, 2, 1},1);
		convoBundles[1] = new ConvoBundle("WE_ANOTHERWAY", Convo_W_ANOTHERWAY , new int[3] {3, 2, 1},2);
		convoBundles[2] = new ConvoBundle("WE_FASTERWAY", Convo_W_FASTERWAY , new int[3] {3, 2, 1},3);
		// The same segment array is registered again at index 18 under a different question, so
		// both entries play identical lines but are tracked separately in convoDone.
		convoBundles[3] = new ConvoBundle("WE_LEPTONS", Convo_W_LEPTONSNOTUNNELER , new int[1] {-1},4);
		convoBundles[4] = new ConvoBundle("NEW", Convo_W_LEPTONSONLY , new int[1] {-1},5);
		convoBundles[5] = new ConvoBundle("NEW", Convo_W_HIGGSONLY , new int[1] {-1},6);
		// Links back to 4, closing the 4, 5, 6 loop.
		convoBundles[6] = new ConvoBundle("NEW", Convo_W_LEPTONSONLY1 , new int[1] {-1}, 4);
		// Both tunneler entries link to 9, which hands later taps to the default loop.
		convoBundles[7] = new ConvoBundle("NEW", Convo_W_TUNNELERONLY , new int[1] {-1}, 9);
		convoBundles[8] = new ConvoBundle("NEW", Convo_W_TUNNELERONLY1 , new int[1] {-1}, 9);
		convoBundles[9] = new ConvoBundle("NEW", Convo_W_DEFAULT , new int[1] {-1}, 10);
		convoBundles[10] = new ConvoBundle("NEW", Convo_W_DEFAULTTTUNNELLEROFF , new int[1] {-1}, 11);
		convoBundles[11] = new ConvoBundle("NEW", Convo_W_DEFAULTHIGGSOFF , new int[1] {-1}, 9);
		convoBundles[12] = new ConvoBundle("NEW", Convo_W_TUNNELERONLYAFTER , new int[1] {-1}, 9);
		convoBundles[13] = new ConvoBundle("NEW", Convo_W_HIGGSONLYAFTER , new int[1] {-1}, 4);
		convoBundles[14] = new ConvoBundle("NEW", Convo_W_TUNNELERONLYAFTERCHOICE , new int[1] {-1}, 4);
		convoBundles[15] = new ConvoBundle("NEW", Convo_W_TUNNELERONLY1AFTERCHOICE , new int[1] {-1}, 4);
		convoBundles[16] = new ConvoBundle("NEW", Convo_W_TUNNELERONLYAFTERONLY , new int[1] {-1}, 4);
		convoBundles[17] = new ConvoBundle("NEW", Convo_W_HIGGSONLYAFTER1 , new int[1] {-1}, 4);
		convoBundles[18] = new ConvoBundle("WE_LEPTONS1", Convo_W_LEPTONSNOTUNNELER , new int[1] {-1},4);
		convoBundles[19] = new ConvoBundle("WE_SKIPNO", Convo_W_TUNNELERONLYAFTER1 , new int[1] {-1}, 4);
		// The last entry, whose choices are 18 and 19; its index is the one the handler is given
		// as convoSkipIndex.
		convoBundles[20] = new ConvoBundle("NEW", Convo_W_HIGGSONLYAFTER2 , new int[2] {18, 19}, 4);

		// Sized from the bundle array so adding entries keeps the flags in step.
		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;
		convoIndex = -1;
		// With 21 bundles this gives 20 for the skip index and 18 for the double-skip index;
		// Update treats any requested index of 18 or more as skipping.
		myHandler.convoSkipIndex = convoBundles.Length - 1;
		myHandler.convoSkipTwiceIndex = convoBundles.Length - 3;

		// Returning players get no skip offer and start at bundle 13; if the played-twice flag is
		// also set the next block replaces this with 17.
		if (globals.taskArray[globals.TASKplayedOnceBefore]) {
			myHandler.convoSkipIndex = -1;
			myHandler.convoSkipTwiceIndex = -1;
			convoReturn = 13;
		}

		if (globals.taskArray[globals.TASKplayedTwiceBefore]) {
			myHandler.convoSkipIndex = -1;
			myHandler.convoSkipTwiceIndex = -1;
			convoReturn = 17;
		}

		// Once spoken to, the skip indices are disabled even on a first playthrough, but
		// convoReturn is left alone here.
		if (globals.taskArray[globals.TASKspokenToWeinberg]) {
			myHandler.convoSkipIndex = -1;
			myHandler.convoSkipTwiceIndex = -1;
		}

		// The tunneler chain is checked in order: cleared block first, then tunneler held, then
		// merely spoken to; only the first match applies, and it replaces any convoReturn set
		// above.
		if (globals.taskArray[globals.TASKclearBosonBlock]) {
			convoReturn = 9;
			clearedBosons = true;
			myHandler.tapToTalk = true;
			myHandler.resetState = "tunneller";
			// Played directly because the handler only goes back to resetState later; without this
			// the sprite would show the "f" pose until then.
			myAnim.Play(myHandler.prefix + "tunneller");
		} else if (globals.taskArray[globals.TASKgotTunneler]) {
			// Tunneler held but not delivered: 7, or 14 for returning players, before the leptons
			// talk; 12, or 16 for returning players, after it, which also clears the block.
			if (!globals.taskArray[globals.TASKtunnelerToWeinberg]) {
				if (!globals.taskArray[globals.TASKspokenToZweigLeptons]) {
					if (globals.taskArray[globals.TASKplayedTwiceBefore] || globals.taskArray[globals.TASKplayedOnceBefore]) {
						convoReturn = 14;
					} else {
						convoReturn = 7;
					}
					// Cleared, presumably so the delivery conversation does not wait for a tap;
					// the handler decides what tapToTalk does.
					myHandler.tapToTalk = false;
				} else {
					if (globals.taskArray[globals.TASKplayedTwiceBefore] || globals.taskArray[globals.TASKplayedOnceBefore]) {
						convoReturn = 16;
					} else {
						convoReturn = 12;
					}
					myHandler.tapToTalk = false;
				}
			} else {
				// Tunneler already delivered: after the leptons talk 8, or 15 for returning
				// players, with tap disabled; otherwise the default loop at 9 with tap enabled.
				if (globals.taskArray[globals.TASKspokenToZweigLeptons]) {
					if (globals.taskArray[globals.TASKplayedTwiceBefore] || globals.taskArray[globals.TASKplayedOnceBefore]) {
						convoReturn = 15;
					} else {
						convoReturn = 8;
					}
					myHandler.tapToTalk = false;
				} else {
					convoReturn = 9;
					myHandler.tapToTalk = true;
				}
			}
			// Holding the tunneler implies this character counts as spoken to, which stops a later
			// Start from offering the skip indices.
			if (!globals.taskArray[globals.TASKspokenToWeinberg]) {
				globals.taskArray[globals.TASKspokenToWeinberg] = true;
			}
		} else if (globals.taskArray[globals.TASKspokenToWeinberg]) {
			myHandler.tapToTalk = true;
			convoReturn = 4;
		}
	}

	/// <summary>
	/// Runs every frame, so the flag checks below also react to TASK steps that fire in the middle
	/// of a conversation.
	/// </summary>
	void Update() {
		// After delivery the idle pose becomes "tunneller" with no idle variations; the branches
		// below may replace it with "tunnelleron".
		if (globals.taskArray[globals.TASKtunnelerToWeinberg]) {
			myHandler.resetState = "tunneller";
			myHandler.idles = 0;
		}

		// Before the block is cleared, the leptons flag decides which conversation comes next, and
		// it is reassigned every frame, so convoReturn is refilled right after each use.
		if (!globals.taskArray[globals.TASKclearBosonBlock]) {
			if (globals.taskArray[globals.TASKspokenToZweigLeptons]) {
				if (globals.taskArray[globals.TASKtunnelerToWeinberg]) {
					myHandler.resetState = "tunnelleron";
					myHandler.idles = 0;
					// Example: on a first playthrough with the tunneler delivered and the leptons
					// talk done this picks 8; with either played-before flag it picks 15.
					if (globals.taskArray[globals.TASKplayedTwiceBefore] || globals.taskArray[globals.TASKplayedOnceBefore]) {
						convoReturn = 15;
					} else {
						convoReturn = 8;
					}
					myHandler.tapToTalk = false;
				} else {
					if (globals.taskArray[globals.TASKplayedTwiceBefore] || globals.taskArray[globals.TASKplayedOnceBefore]) {
						convoReturn = 16;
					} else {
						convoReturn = 12;
					}
					myHandler.tapToTalk = false;
					// Set even though the block is not cleared yet, so that when bundle 12 or 16
					// clears it, the turn-back branch below picks bundle 9 instead of 15 or 8.
					clearedBosons = true;
				}
				// Flips only on the first frame that reaches here; facingLeft keeps later frames
				// from flipping back.
				if (!facingLeft) {
					myAnim.FlipX();
					facingLeft = true;
				}
			}

		} else {
			// Runs once, on the first frame after the block is cleared while the sprite still
			// faces left, then resets facingLeft so it does not repeat.
			if (facingLeft) {
				if (!clearedBosons) {
					if (globals.taskArray[globals.TASKplayedTwiceBefore] || globals.taskArray[globals.TASKplayedOnceBefore]) {
						convoReturn = 15;
					} else {
						convoReturn = 8;
					}
				} else {
					convoReturn = 9;
				}
				myAnim.FlipX();
				facingLeft = false;
			}
			// Applied every frame after clearing, replacing any state set in the branches above.
			myHandler.resetState = "tunneller";
			myHandler.idles = 0;
		}

		// A request for a specific bundle, such as a picked choice or a skip, is handled before
		// the plain next-conversation request and skips the convoReturn logic.
		if (myHandler.requestNextConvoIndex != -1) {
			// Requesting the last bundle copies the current bundle's choice list into bundle 19
			// and clears every convoDone flag, so all choices can be offered again after the skip.
			if (myHandler.requestNextConvoIndex == convoBundles.Length - 1) {
				convoBundles[convoBundles.Length - 2].choice = convoBundles[convoIndex].choice;
				for (int i = 0; i < convoBundles.Length; i++) {
					convoDone[i] = false;
				}
			}
			
			// Indices 18, 19 and 20 are the skip entries, so the handler is told it is skipping;
			// any other index clears the flag.
			if (myHandler.requestNextConvoIndex >= convoBundles.Length - 3) {
				myHandler.skipping = true;
			} else {
				myHandler.skipping = false;
			}

			if (convoIndex >= convoBundles.Length) {
				Debug.Log("Invalid Conversation");
			} else {
				convoIndex = myHandler.requestNextConvoIndex;
			}

			// The picked bundle is marked done so it drops out of later choice lists.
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
				convoIndex = convoBundles[convoIndex].next;
			}

			// Starting bundle 0 sets the handler's noSkipAchievement flag; whatever clears it
			// lives in the handler.
			if (convoIndex == 0) {
				myHandler.noSkipAchievement =  true;
			}

			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			// Cleared here so the request is served once; unlike the index request, this method
			// clears this flag itself.
			myHandler.requestNextConvo = false;
			convoDone[convoIndex] = true;
		}
		
		// Builds the question list for the current bundle; a null list or one starting with -1
		// gives the handler a single -1 index and no text.
		if (myHandler.requestNextChoices) {
			if (convoBundles[convoIndex].choice != null) {
				if (convoBundles[convoIndex].choice[0] != -1) {
					// Both arrays have one slot per listed choice, and done choices are left
					// unfilled. Example: with choices {3, 2, 1} and only bundle 2 done, the text
					// is question 3, null, question 1 and the indices are 3, 0, 1.
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					
					for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++) {
						// Each listed index must be a valid bundle index, since it is used
						// directly to read convoDone and convoBundles.
						if (!convoDone[convoBundles[convoIndex].choice[i]]) {
							myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
							myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
						}
					}
				} else {
					myHandler.nextChoiceIndex = new int[] {-1};
					myHandler.nextChoiceText = null;
				}
			} else {
				myHandler.nextChoiceIndex = new int[] {-1};
				myHandler.nextChoiceText = null;
			}
			// Cleared once the lists are set so the lists are not rebuilt on every frame.
			myHandler.requestNextChoices = false;
		}
	}
}
