/*
 * Plays a one-shot burst built from numArcs child sprites. Start spawns each arc at this position
 * with a random rotation and starts its clip. Each clip completion increments arcsDone, and Update
 * destroys the arcs and this object once all have finished.
 */
using UnityEngine;

public class BurstScript : MonoBehaviour {

    public int numArcs = 7;

    GameObject[] burstBeams;
    tk2dAnimatedSprite burstAnim;
	public Color burstColor = Color.white;

    int arcsDone;
    bool[] doneChecks;

	// Use this for initialization
	void Start () {
        burstBeams = new GameObject[numArcs];
        doneChecks = new bool[numArcs];
        arcsDone = 0;
		for (int i = 0; i < numArcs; i++) {
            burstBeams[i] = (GameObject)Instantiate(Resources.Load("BurstArc"));
            Radical.SetParent(burstBeams[i].gameObject, gameObject);
            burstBeams[i].transform.position = transform.position;
            // Integer Random.Range gives a whole angle from 0 to 359 degrees.
            burstBeams[i].transform.rotation = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward);
            doneChecks[i] = false;
            int burstNum = Random.Range(1, 10);
            string halfOne = string.Empty;

			// Index 0 plays an untinted flash. Odd indices use the "half" clip set, and every arc
			// after the first picks a clip from burst_1 to burst_9, tinted with burstColor.
			if (i % 2 == 1) {
				halfOne = "half";
			}

			if (i == 0) {
				burstBeams[i].GetComponent<tk2dAnimatedSprite>().Play ("flash");
			} else {
				burstBeams[i].GetComponent<tk2dAnimatedSprite>().Play (halfOne + "burst_" + burstNum);
				burstBeams[i].GetComponent<tk2dAnimatedSprite>().color = burstColor;
			}

            burstBeams[i].GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = hasEnded;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Cleanup waits for one completion per arc, so it fires when the count reaches numArcs.
		if (arcsDone == numArcs)
        {
            for (int i = 0; i < numArcs; i++) {
                Destroy(burstBeams[i]);
            }
            arcsDone = 0;
			Destroy (gameObject);
		}
	}

	void hasEnded(tk2dAnimatedSprite sprite, int clipId) {
		arcsDone++;
	}
}
