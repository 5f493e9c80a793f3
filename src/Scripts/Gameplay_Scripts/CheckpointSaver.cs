using UnityEngine;
using tk2dRuntime.TileMap;

public class CheckpointSaver : MonoBehaviour {
	
	public DataStore ds;

	// Use this for initialization
	void Start () {
		ds = transform.Find ("Saveable").GetComponent<DataStore>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Saves every time a collider tagged "Checkpoint" is entered, including re-entries.
	/// </summary>
	private void OnTriggerEnter(Collider col) {
		if (col.transform.tag.Equals("Checkpoint")) {
			gameObject.GetComponentInChildren<DataStore>().saveData();
		}
	}
}
