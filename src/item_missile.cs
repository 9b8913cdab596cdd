/*
 * Flies a fired homing missile. Each frame it locks onto the nearest rival moto inside a 60 degree
 * cone ahead, turns toward it at 60 degrees per second, moves over the x-z plane and rides 0.8
 * above the ground under it. m_life is both its clock and its fuse: a hit or missing ground pushes
 * it past 5, which explodes the missile that same frame.
 */
using UnityEngine;

public class item_missile : MonoBehaviour {
	
	// speed of missile.
	public float m_speed = 120;
	
	// who release this item_missile
	public int m_player_id = 100;
	
	// point id of head
	public int m_point_id;
	
	private float m_life;
	private float m_start_time;
	private GameObject m_target_moto;
	private int m_road_layer;



		void Start()
		{
				m_road_layer = LayerMask.NameToLayer ("road");
		}

		void OnTriggerEnter(Collider other)
		{
		}



	// a simply Point to Angle 
	private double PointToAngle(Vector3 AOrigin, Vector3 APoint, float AEccentricity)
	{
		// Gives the bearing from AOrigin to APoint in the x-z plane, in radians counterclockwise
		// from +x. Axis-aligned points are answered first, so the division below never divides by
		// zero.
		if (APoint.x == AOrigin.x)
		{
			if (APoint.z > AOrigin.z)
				return Mathf.PI / 2;
			else
					return Mathf.PI * 3.0 / 2;
		}
		else
				if (APoint.z == AOrigin.z)
		{
			if (APoint.x > AOrigin.x)
				return 0;
			else
				return Mathf.PI;
		}
		
		float LTan = Mathf.Atan(((AOrigin.z -  APoint.z) / (AOrigin.x - APoint.x)) * AEccentricity);
		if ((APoint.x < AOrigin.x) && (APoint.z > AOrigin.z))
					return LTan + Mathf.PI;
				else
				if ((APoint.x < AOrigin.x) && (APoint.z < AOrigin.z))
					return LTan + Mathf.PI;
				else
				if ((APoint.x > AOrigin.x) && (APoint.z < AOrigin.z))
					return (2 * Mathf.PI) + LTan;
		
				return LTan;
	}


	
	void Update () {

		if (m_player_id == 100)
			return;
			
        // 导弹的速度一定要快过 摩托车
		
		if (m_speed < 160)
            m_speed = 160;


				// find nearst moto
				float mindis = 10000.0f;
				GameObject target = null;
			for (int i = 0; i < autodrome.GetInstance().m_motos.Count; i++) {
					GameObject item = autodrome.GetInstance().m_motos [i];
						if (item.GetComponent<moto> ().m_player_id != m_player_id) {
								Vector3 dis = item.transform.position - transform.position;
			// Targets are only looked at after the first 0.1 s. A moto within 2 units is stopped,
			// and m_life 100 makes the fuse check below fire this frame.
			if(m_life > 0.1f)
			{
				
				if(dis.magnitude < 2) {
							item.GetComponent<moto>().m_speed = 0;
									m_life = 100;                                    
		        }
									float angle = (float)PointToAngle (transform.position, item.transform.position, 1);
									// Converts radians to the localEulerAngles.y heading, where 0
									// is +z and 90 is +x. A point along +x gives 0 rad, so 90
									// degrees; a point along -x gives -90, which is wrapped to
									// 270.
									angle = -angle / 3.14f * 180f + 90;
										if (angle < 0)
									angle = 360 + angle;// back　0 - 360

			
			float cha = Mathf.Abs(angle - transform.localEulerAngles.y);
			
			
			if(dis.magnitude < mindis){
			if((cha < 30) || (cha > 330)){
				target = item;
				
				mindis = dis.magnitude;
				}
			}
			}
								}


			}
			
			
			
				if (target)
						m_target_moto = target;
			
           
            float heading = transform.localEulerAngles.y;
			
            Vector3 fly = new Vector3(0, 0, 0);
			
			
			if(m_target_moto)
			{
			float angle = (float)PointToAngle (transform.position, m_target_moto.transform.position, 1);
			angle = -angle / 3.14f * 180f + 90;
			if (angle < 0)
				angle = 360 + angle;// back　0 - 360
			
			
			
			float cha = transform.eulerAngles.y - angle;
			
			
			// Only the sign of cha is used; a positive value lowers the heading. These rewrites
			// handle a wrap through 0. Heading 10 with bearing 350 gives -340, which becomes
			// positive, so the heading falls toward 350 instead of going the long way round.
			if(cha < -180)
				cha = angle + 360 - transform.localEulerAngles.y;
			if(cha > 180)
				cha = angle - (transform.localEulerAngles.y + 360);
			
			// 发现目标并转向
			if(cha > 0)
				heading -= 60* Time.deltaTime;   
			else if(cha < 0)
				heading += 60* Time.deltaTime; 
			
			heading %= 360;
			
			}
			// 朝目标飞去
			fly.x = (float)System.Math.Sin(heading / 180f * 3.1415) * m_speed;
			fly.z = (float)System.Math.Cos(heading / 180f * 3.1415) * m_speed;
			
			// 控制飞行高度 射线探目标
			fly.y = 0;
			fly *= Time.deltaTime;
			transform.localEulerAngles = new Vector3(0, heading, 0);
			transform.position += fly;
			
			Vector3 pos = transform.position;
			RaycastHit hit;
			// With no surface below, m_life 10 sets the fuse so the missile explodes this frame.
			if (Physics.Raycast(pos, new Vector3(0, -1, 0), out hit))
					{
				
						pos.y = hit.point.y + 0.8f;
						transform.position = pos;
					}
					else
							m_life = 10.0f ;            // die


			m_life += Time.deltaTime;
			m_start_time += Time.deltaTime;
			if(m_life > 5.0f) {
				GameObject fx = Resources.Load("unit/firexplosion") as GameObject;
				
				GameObject newobj = GameObject.Instantiate(fx,transform.position,transform.rotation) as GameObject;
				GameObject.Destroy(newobj,1.0f);
				GameObject.Destroy(gameObject);
					Debug.Log("导弹爆炸");
		}
	}
}
