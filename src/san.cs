using UnityEngine;

/// <summary>
/// The last-lap banner: shown for m_time seconds, then hidden.
/// </summary>
public class san : MonoBehaviour {

	public float m_time;

	void Update()
	{
		m_time -= Time.deltaTime;
		if(m_time <= 0)
			gameObject.SetActive(false);
	}
}
