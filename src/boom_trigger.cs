using UnityEngine;

public class boom_trigger : MonoBehaviour {

	// who release this trigger.
	// this id defence the player self collider.
	public int m_player_id = 100;

	/// <summary>
	/// Every collider entering must carry a moto. The owner's first contact only clears ownership,
	/// so a later pass detonates on the owner too.
	/// </summary>
	void OnTriggerEnter(Collider other){
				if(m_player_id == other.gameObject.GetComponent<moto>().m_player_id){
					m_player_id = 100 ;
					return ;
				}
				other.gameObject.GetComponent<moto>().m_speed = 0;
				GameObject fx = Resources.Load("unit/firexplosion") as GameObject;
				GameObject newobj = GameObject.Instantiate(fx,other.transform.position,other.transform.rotation) as GameObject;
				GameObject.Destroy(newobj,1.0f);
				GameObject.Destroy(gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
