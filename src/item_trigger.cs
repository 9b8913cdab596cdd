/*
 * Gives an entering moto an item. Id 4 picks 1 to 3 at random, and id 5 boosts speed at once
 * instead of giving an item. Any other id is stored with a release time of 5 to 9.
 */
using UnityEngine;

public class item_trigger : MonoBehaviour {

		// トリガー id
		public int m_item_id;

				void OnTriggerEnter(Collider other)
			{
		
						int item_id = m_item_id;
						if (item_id == 4) {
								item_id = Random.Range (1, 4);
						}else if(item_id == 5){
							other.GetComponent<moto>().m_is_collide_jiasudai = true;
							other.GetComponent<moto>().SpeedUp();
				return;
			}

			if (other.gameObject.GetComponent<moto>().m_player_id == 0)
						sys.app.play_sound ("sound/car3d_fang");


						other.gameObject.GetComponent<moto>().m_getItemID = item_id;
						other.gameObject.GetComponent<moto>().m_release_time = Random.Range (5, 10);



			}

}
