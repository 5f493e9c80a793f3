/*
 * Saves a checkpoint snapshot. saveData records the grandparent's position, the quark counts and a
 * level serialization keyed by this object's UniqueIdentifier.
 */
using UnityEngine;

public class DataStore : MonoBehaviour {
	
	public byte[] data;
	public int[] quarks;
	public Vector3 transformer;
	public QuarkCommander qc;
	

	// Use this for initialization
	void Start () {
		qc = transform.parent.GetComponent<QuarkCommander>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void saveData () {
		transformer = transform.parent.transform.parent.transform.position;
		// Array assignment shares globals.quarkCount rather than copying it.
		quarks = globals.quarkCount;
		data = LevelSerializer.SerializeLevel(false, this.GetComponent<UniqueIdentifier>().Id);
	}
}
