using UnityEngine;

public class FollowSC : MonoBehaviour {
	
	public GameObject SC;
	private bool isPC;
	
	// Use this for initialization
	void Start () {
		// Read once here, so a later change to globals.isPC is not seen.
		isPC = globals.isPC;
	}
	
	// Update is called once per frame
	void Update () {
		
		// On PC the position is rounded to whole units. Elsewhere it copies SC exactly.
		if(isPC){
			transform.position = new Vector3 (Mathf.Round (SC.transform.position.x), Mathf.Round (SC.transform.position.y), Mathf.Round(SC.transform.position.z));
		}else{
			transform.position = new Vector3 (SC.transform.position.x, SC.transform.position.y, SC.transform.position.z);
		}
	}
}
