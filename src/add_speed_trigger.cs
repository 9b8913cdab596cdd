using UnityEngine;

public class add_speed_trigger : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		// Every collider that enters must carry a moto component, and each entry resets the boost
		// time to 4.
		other.gameObject.GetComponent<moto>().m_add_speed_time = 4;

	}//end of OnTriggerEnter



	// Use this for initialization
	void Start () {
	
	}//end start
	
	// Update is called once per frame
	void Update () {
	
	}//end update

}//end class
