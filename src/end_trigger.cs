using UnityEngine;

public class end_trigger : MonoBehaviour {

	/// <summary>
	/// Runs arrive() on every entry, so every collider reaching this trigger must carry a moto.
	/// </summary>
	void OnTriggerEnter(Collider other){
	
			other.gameObject.GetComponent<moto>().arrive();

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
