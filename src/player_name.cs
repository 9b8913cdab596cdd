using UnityEngine;

/// <summary>
/// Name tag of an online rival: shows m_name and keeps above its bike, facing the camera.
/// </summary>
public class player_name : MonoBehaviour {

	public GameObject m_moto;
	public GameObject m_Camera;
	public string m_name;

	void Update()
	{
		GetComponent<UILabel>().text = m_name;
		transform.position = m_moto.transform.position + new Vector3(0, 2, 0);
		transform.rotation = m_Camera.transform.rotation;
	}
}
