/*
 * Each frame, once the tile map exists, reads gluon, lepton and boson counts from globals, chosen
 * by the area settings, and redraws three digit readouts only when a count changes. Update keeps
 * the last shown counts in private fields and calls fixAllDigits, which passes each count with its
 * sprite set to fixDigits. A negative count hides the digits and shows the home sprite instead.
 */
using UnityEngine;

public class Tally : MonoBehaviour {
	public tk2dAnimatedSprite GluonLight;
	public tk2dAnimatedSprite GluonOnes;
	public tk2dAnimatedSprite GluonTens;
	public tk2dAnimatedSprite GluonHuns;
	public tk2dSprite GluonHome;
	
	public tk2dAnimatedSprite LeptonLight;
	public tk2dAnimatedSprite LeptonOnes;
	public tk2dAnimatedSprite LeptonTens;
	public tk2dAnimatedSprite LeptonHuns;
	public tk2dSprite LeptonHome;
	
	public tk2dAnimatedSprite BosonLight;
	public tk2dAnimatedSprite BosonOnes;
	public tk2dAnimatedSprite BosonTens;
	public tk2dAnimatedSprite BosonHuns;
	public tk2dSprite BosonHome;
	
	public bool showThisAreaOnly;			// start with finest granularity: inside a named tile?
	public string showEnclosure;			// otherwise: do we want to count LEPTON_ZONNE, or BOSON_ZONE tiles?
	
	/// <summary>
	/// Last counts drawn; starting at -99 makes the first real counts differ and force a redraw.
	/// </summary>
	private int gluonsLoose = -99;
	private int leptonsLoose = -99;
	private int bosonsLoose = -99;
	
	private int gluonsCompare = -99;
	private int leptonsCompare = -99;
	private int bosonsCompare = -99;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () {
		// if the global count changed, recount
		if(globals.tileMapCreated)
		{			
			if( showThisAreaOnly )
			{
				gluonsCompare   = globals.totalNumberOfGluons;
				// Leptons are electrons plus muons; bosons are totalNumberOfWosons plus
				// totalNumberOfZosons.
				leptonsCompare  = globals.totalNumberOfElectrons + globals.totalNumberOfMuons;
				bosonsCompare   = globals.totalNumberOfWosons + globals.totalNumberOfZosons;
			} else if(showEnclosure != null ) {
				if( showEnclosure.Equals("LEP") )
				{
					gluonsCompare 	= globals.gluonsInLeptonZone;
					// A negative zone count is reset to zero both here and in globals.
					if(gluonsCompare < 0)
					{
						globals.gluonsInLeptonZone = 0;
						gluonsCompare = 0;
					}
					// Negative values make fixDigits hide this readout and show its home sprite.
					leptonsCompare	= -1;
					bosonsCompare	= 0;		
				} else if( showEnclosure.Equals("BOS") ) {
					gluonsCompare	= globals.gluonsInBosonZone;
					if(gluonsCompare < 0)
					{
						globals.gluonsInBosonZone = 0;
						gluonsCompare = 0;
					}
					leptonsCompare 	= globals.leptonsInBosonZone;
					if(leptonsCompare < 0)
					{
						globals.leptonsInBosonZone = 0;
						leptonsCompare = 0;
					}
					bosonsCompare	= -1;
				} else {
					// Any other enclosure string falls back to the loose counts, as null does.
					gluonsCompare   = globals.gluonsLoose;
					leptonsCompare  = globals.leptonsLoose;
					bosonsCompare   = globals.bosonsLoose;
				}				
			} else {
				gluonsCompare   = globals.gluonsLoose;
				leptonsCompare  = globals.leptonsLoose;
				bosonsCompare   = globals.bosonsLoose;				
			}
			// Redraw only when at least one count differs from what is shown.
			bool change = false;
			if(gluonsLoose != gluonsCompare)
			{
				gluonsLoose = gluonsCompare;
				change = true;
			}
			if(leptonsLoose != leptonsCompare)
			{
				leptonsLoose = leptonsCompare;
				change = true;
			}
			if(bosonsLoose != bosonsCompare)
			{
				bosonsLoose = bosonsCompare;
				change = true;
			}
			if(change == true)
			{
				fixAllDigits();
			}
		}		
	}
	
	void fixAllDigits()
	{
		int gluNum = gluonsLoose;
		int lepNum = leptonsLoose;
		int bosNum = bosonsLoose;
		
		fixDigits(gluNum, GluonHuns, GluonTens, GluonOnes, GluonHome, GluonLight);
		fixDigits(lepNum, LeptonHuns, LeptonTens, LeptonOnes, LeptonHome, LeptonLight);
		fixDigits(bosNum, BosonHuns, BosonTens, BosonOnes, BosonHome, BosonLight);
		
		Debug.Log ("--------------- gluNum=" + gluNum + "  lepNum" + lepNum + "  bosNum=" + bosNum);
	}
	
	void fixDigits(int loose, tk2dAnimatedSprite HUNS, tk2dAnimatedSprite TENS, tk2dAnimatedSprite ONES, tk2dSprite HOME, tk2dAnimatedSprite LIGHT)
	{
		// Negative count: hide all three digits and show the home sprite if one is set.
		if(loose < 0)
		{
			TENS.color = Color.clear;
			ONES.color = Color.clear;
			HUNS.color = Color.clear;
			if(HOME != null)
			{
				HOME.color = Color.white;
			}

		} else {
			if(HOME != null)
			{
				HOME.color = Color.clear;
			}
			if(loose < 10)
			{
				TENS.color = Color.clear;
				HUNS.color = Color.clear;
				// PlayFromFrame then Stop freezes the sprite on a frame whose index equals the
				// digit.
				ONES.PlayFromFrame(loose);
				ONES.Stop ();			
			} else {
				// For example, 47 gives ones frame 7 and tens frame 4, with hundreds hidden.
				int particleValue = loose % 10;
				ONES.PlayFromFrame(particleValue);
				ONES.Stop ();			
								
				int tensValue = (loose % 100) / 10;
				TENS.color = Color.white;
				TENS.PlayFromFrame(tensValue);
				TENS.Stop ();
							
				// The hundreds sprite always plays frame 1, so 150 shows 1, 5, 0.
				if(loose > 99)
				{
					HUNS.color = Color.white;
					HUNS.PlayFromFrame(1);
					HUNS.Stop ();
				} else {
					HUNS.color = Color.clear;	
				}
			}
		}

		// Light frame 2 for zero or less, 1 for one to nine, 0 for ten and up.
		if(loose <= 0)
		{
			LIGHT.PlayFromFrame(2);	
		} else if(loose < 10)
		{
			LIGHT.PlayFromFrame(1);			
		} else {
			LIGHT.PlayFromFrame(0);				
		}
		LIGHT.Stop ();
		
	}

}
