/*
 * Destroys its game object as soon as no camera renders it.
 */
using UnityEngine;

public class DestroyOnInvisible : MonoBehaviour {

	void OnBecameInvisible(){
		Destroy(gameObject);
	}
}
