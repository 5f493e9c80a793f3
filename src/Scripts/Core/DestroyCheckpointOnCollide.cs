using UnityEngine;

/** Detroys the checkpoint on the the cat entering, eg: if the player got stuck in UFO stripper ***/
public class DestroyCheckpointOnCollide : MonoBehaviour {

	/// <summary>
	/// Removes this object once the player enters, so it can't trigger again.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if (col.transform.tag.Equals("Player")){
			Destroy (gameObject);
		}
	}
}
