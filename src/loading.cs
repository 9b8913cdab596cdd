/*
 * Shows one of tips 0 to 5 and fills the progress sprite at twice the elapsed time. After
 * m_load_time seconds it loads the scene named by m_load_name, and sets later waits to 0.5 s.
 */
using UnityEngine;

public class loading : MonoBehaviour {
	
	private float time; 
	public Texture2D[] animations;
	private int nowFram;
	private AsyncOperation async;
	public UISprite m_prograss;
    public UILabel m_tip;


	// Use this for initialization
	void Start () {
		time = 0;

		int tipId = Random.Range(0 , 6);
		m_tip.text = sys.app.m_commons["tip"+tipId];
		
	}
	
	// Update is called once per frame
	void Update () {
		if(time < sys.app.m_load_time)
		{
			
			time += Time.deltaTime;
			m_prograss.fillAmount = time * 2;
		}
		else
		{
			sys.app.m_load_time = 0.5f;
			Debug.Log("loading..."+sys.app.m_load_name);
			Application.LoadLevel(sys.app.m_load_name);
		}
	}
}
