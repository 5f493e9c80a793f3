/*
 * Shows charm progress at a nucleus door and opens the door once enough charms are delivered.
 * Start finds six floater and eight spinner objects by name and calls floatersAndSpinners, which
 * gotZooCharm calls again. That method copies the charm counts from globals.player.playerData. It
 * then either sets the task flags, raises the door and hides every indicator, or shows floaters
 * for charms in hand and spinners for the rest still needed.
 */
using UnityEngine;

public class NucleusDoor : MonoBehaviour 
{
	private GameObject[] floaterArray;
	private GameObject[] spinnerArray;
	
	public int charmsInGame=13;
	public int charmsNeeded = 9;
	public int charmsDelivered;
	public int charmsCollected;
	public int charmsCarry;
	public bool doorCanBeOpened;
	public bool doorIsOpen;

	void Start () 
	{
		floaterArray = new GameObject[]{GameObject.Find("CharmFloat1"),GameObject.Find("CharmFloat2"),GameObject.Find("CharmFloat3"),GameObject.Find("CharmFloat4"),GameObject.Find("CharmFloat5"),GameObject.Find("CharmFloat6")};
		spinnerArray = new GameObject[] {GameObject.Find("CharmSpin1"),GameObject.Find("CharmSpin2"),GameObject.Find("CharmSpin3"),GameObject.Find("CharmSpin4"),GameObject.Find("CharmSpin5"),GameObject.Find("CharmSpin6"),GameObject.Find("CharmSpin7"),GameObject.Find("CharmSpin8")};
		floatersAndSpinners();
	}
	
	public void gotZooCharm()
	{
		floatersAndSpinners();
	}
	
	private void floatersAndSpinners()
	{
		charmsDelivered = globals.player.playerData.charmsDelivered;
		charmsCollected = globals.player.playerData.charmsCollected;
		charmsNeeded = globals.player.playerData.charmsEnough;
		charmsInGame = globals.player.playerData.charmsInGame;
		charmsCarry = globals.player.playerData.charmsCarry;
		
		//we've hit it -we can complete.
		if(charmsDelivered>=charmsNeeded)
		{
			//all charms - complete!
			if(charmsDelivered>=globals.charmsInGame)
				globals.taskArray[globals.TASKcharmAll] = true;
			//enough charms - complete!
			globals.taskArray[globals.TASKcharmEnough] = true;
			
			doorCanBeOpened = true;
			doorIsOpen = true;
			GameObject obj = GameObject.Find("Door");
			if(obj!=null)
			{
				obj.transform.localPosition+= new Vector3(0,100,0);
			}
			for(int i = 0; i<floaterArray.Length; i++)
				floaterArray[i].SetActive(false);
			for(int j = 0; j<spinnerArray.Length; j++)
				spinnerArray[j].SetActive(false);
		}
		//not enough to complete yet.
		else
		{
			doorCanBeOpened = false;
			doorIsOpen = false;
			// Example with 9 needed, 7 delivered and 2 carried: the shortfall of 2 is at most 3,
			// so it halves to 1; carrying 2 raises it to 2; none remain unheld, so the door can
			// open. With 2 delivered and none carried, the result is 3 floaters and 4 spinners.
			int charmsYouCantDeliver = charmsNeeded - charmsDelivered;
			int charmsLeftInHand=3;
			int charmsStillNotInHand=0;
			int floatCount = floaterArray.Length;
			int spinCount = spinnerArray.Length;
			//if you need less charms to complete than being carried - halve it when showing floaters/spinners
			if(charmsYouCantDeliver<=charmsLeftInHand)
			{
				charmsLeftInHand = charmsYouCantDeliver/2;
			}
			//if you have more charms in hand than you need to deliver.
			if(charmsCarry>=charmsLeftInHand)
			{
				charmsLeftInHand = charmsCarry;
			}
			charmsStillNotInHand = charmsYouCantDeliver -  charmsLeftInHand;
			if(charmsLeftInHand == charmsCarry && charmsStillNotInHand <= 0)
			{
				doorCanBeOpened = true;
				globals.taskArray[globals.TASKcharmEnough] = true;
			}
			// Counts beyond the array lengths show nothing extra, so at most 6 floaters and 8
			// spinners appear.
			for(int i = 0; i<floatCount; i++)
			{
				if(i<charmsLeftInHand)
				{
					floaterArray[i].SetActive(true);
				}
				else
					floaterArray[i].SetActive(false);
			}
			for(int j = 0; j<spinCount; j++)
			{
				if(j<charmsStillNotInHand)
					spinnerArray[j].SetActive(true);
				else
					spinnerArray[j].SetActive(false);
			}
		}
	}
	
	
	void Update () 
	{
		
	}
}
