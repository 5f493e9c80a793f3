/*
 * Pushes the object's rigidbody downward every frame with a constant force of 1200.
 */
using UnityEngine;


public class IndividualEmbossedTile : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		rigidbody.AddForce( new Vector3(0,-1200,0), ForceMode.Force);
	}
}
