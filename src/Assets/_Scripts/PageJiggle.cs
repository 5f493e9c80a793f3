/*
 * Shakes a page by nudging its position in a random direction every sixth frame, using all four
 * directions before any repeats. It also lets the page be destroyed, and then sets page1On on the
 * UIQuarkCount of the object named GUI.
 */
using UnityEngine;

public class PageJiggle : MonoBehaviour {


	public int pageNumber;

	private int jiggleCounterMax = 5;
	private int jiggleDirection;
	private int jiggleAmount;
	private int jiggleCounter;
	private bool done;
	private bool [] doneNumbers;

	private Vector3 vect;

	public GameObject gui;

	/// <summary>
	/// True only when each of the four directions has been used in the current cycle.
	/// </summary>
	private bool allTrue(){
		for (int i = 0; i < doneNumbers.Length; i++){
			if (!doneNumbers[i]){
				return false;
			}
		}
		return true;
	}
	// Use this for initialization
	void Start () {
		doneNumbers = new bool[4];
	}
	
	// Update is called once per frame
	void Update () {
		// The counter climbs from 0 to 5 over five frames; the next frame moves the page and
		// resets it.
		if (jiggleCounter < jiggleCounterMax) {
			jiggleCounter ++;
		}
		else {
			done = false;
			while (!done){
				// Range(1, 5) gives 1 to 4, and a used direction is drawn again. When the fourth
				// is marked the set is cleared, so a later draw can always succeed.
				jiggleDirection = UnityEngine.Random.Range(1, 5);
				if(!doneNumbers[jiggleDirection - 1]){
					doneNumbers[jiggleDirection - 1] = true;
					done = true;
				}
				if (allTrue()){
					for (int i = 0; i < doneNumbers.Length; i++){
						doneNumbers[i] = false;
					}
				}
			}
			
			// The offset is 20 to 59 units per second times this frame's delta. Moves are never
			// undone, so the page drifts over time.
			jiggleAmount = UnityEngine.Random.Range (20, 60);
			vect = new Vector3();
			vect = this.transform.position;
			if (jiggleDirection == 1) {
				vect.x += jiggleAmount * Time.deltaTime;
			}
			if (jiggleDirection == 2) {
				vect.x -= jiggleAmount * Time.deltaTime;
			}
			if (jiggleDirection == 3) {
				vect.y += jiggleAmount * Time.deltaTime;
			}
			if (jiggleDirection == 4) {
				vect.y -= jiggleAmount * Time.deltaTime;
			}
			this.transform.position = vect;
			jiggleCounter = 0;
		}
	}

	public void destroyPage(){
		// Destroy takes effect at the end of the frame, so the lines below still run.
		Destroy (this.gameObject);
		
		gui = GameObject.Find ("GUI");
		Debug.Log ("Destroying page");
		gui.GetComponent<UIQuarkCount> ().page1On = true;
	}
}
