/*
 * Runs the title screen and a seven-day login reward. Start reads m_time, m_day and m_reward from
 * moto_login.dat, and reward() decides whether the panel shows. award() pays the current step,
 * stamps the time and day, advances the step and writes both save files. The other methods are
 * buttons that toggle panels or change scenes.
 */
using UnityEngine;
using System;
using System.IO;

public class login : MonoBehaviour {

	public GameObject m_seting ;

	public GameObject m_net_start   ;   //     联网按钮
		
	public GameObject m_reward_panel ;
	
	public GameObject m_jifei;
	public GameObject m_about;

	public GameObject m_settiingButton;
	public GameObject m_moreButton;
	public GameObject m_aboutButton;

	/// <summary>
	/// 1000 is no day of the month, so a fresh file counts as a new day, and its m_time 0 also
	/// resets the streak.
	/// </summary>
	public int m_day = 1000;
	public long m_time;
	/// <summary>
	/// Index of the next reward day, from 0 to 6, which also selects the highlighted day_ object.
	/// </summary>
	public int m_reward;

	public UILabel m_player_id;

	public bool m_gearState;

	public static login instance;

	void Awake()
	{
		instance = this;
	}
	
	
	// Use this for initialization
	void Start () {
	
		
		sys.app.play_mus("sound/mus_2");
		FileStream fs = new FileStream(Application.persistentDataPath + "//moto_login.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryReader read = new BinaryReader(fs);
		if (fs.Length != 0)
		{
			// pos 4
			m_time = read.ReadInt64();
			
			m_day = read.ReadInt32();
			m_reward = read.ReadInt32();
			
		}
		fs.Close();
		
		reward();
	}
		
		public void save() {
						Debug.Log(Application.persistentDataPath);
						// Writes in the same order Start reads: time, then day, then reward.
						FileStream fs = new FileStream (Application.persistentDataPath + "//moto_login.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
						BinaryWriter write = new BinaryWriter (fs);		
			// pos 4
			write.Write(m_time);
			
			write.Write(m_day);
			write.Write(m_reward);
						fs.Close();
		}
		
	void reward(){
		// More than 48 hours (172800 s) since the last claim resets the streak to day 0 and shows
		// the panel.
		if(sys.app.get_tick() - m_time > 60*60*48)
		{
			m_reward = 0;
			m_reward_panel.SetActive(true);
		}
		
		// After seven claims nothing more is offered until the 48 hour reset.
		if(m_reward > 6)
			return ;
		
		// Any other day-of-month number is a new day, the first of a month included.
		if(m_day != System.DateTime.Now.Day)
			m_reward_panel.SetActive(true);
		
		// Only when the panel is shown, the current day is drawn at full alpha and the others at
		// 0.2.
		for(int i=0;i<7&&m_reward_panel.activeSelf;i++){
			GameObject day = GameObject.Find("day_"+i);
			
			if(m_reward == i)
				day.GetComponent<UIPanel> ().alpha = 1;
			else
				day.GetComponent<UIPanel> ().alpha = 0.2f;
		}
	}
	
	
	public void award()
	{

		sys.app.m_self_ranking = UnityEngine.Random.Range(60000,66666);
		
		
		// The amount is the common value day_reward_ plus the step, for example day_reward_0 on a
		// fresh streak.
		sys.app.m_gold += int.Parse(sys.app.m_commons["day_reward_"+m_reward]);
		
		m_time = sys.app.get_tick();
		m_day = System.DateTime.Now.Day;
		m_reward ++ ;
		
		save();
		sys.app.save();
		
		

		
		m_reward_panel.SetActive(false);
	}
	
	// 退出
	public void end(){
					
					sys.app.save();
		
		JiFei.Self.ExitGame();
	}
	
	public void hide_seting(){
		m_seting.SetActive(false);
	}
	
	public void seting(){
		m_seting.SetActive(true);
		Debug.Log("显示设置");
	}

	

	// 单人界面开始
	public void single_start(){
		sys.app.m_network = 0;
		
		sys.app.m_load_name = "select";
		save();
		Application.LoadLevel("loading");
	}
	
	
	
	// Update is called once per frame
	void Update () {
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            PaymentSDK.getInstance.exitGame();
        }
        
        if(sys.app.m_spa == 1 && !m_net_start.activeSelf)
        {
        	m_net_start.SetActive(true);	
        }
	}
	
	void SetGear()
	{
		
		if(JiFei.Self.MoreGame())
			m_moreButton.SetActive(!m_gearState);
		else
				m_moreButton.SetActive(false);
			
			m_aboutButton.SetActive(!m_gearState);
			m_settiingButton.SetActive(!m_gearState);
			
			
		
		// Each call shows the side buttons when m_gearState was false and hides them when it was
		// true, then flips the flag. The more button also needs the more-game check.
		m_gearState = !m_gearState;
		
	}
	
	void GetMore()
	{
		if (PaymentSDK.getInstance.haveMoreGame()) {
              	PaymentSDK.getInstance.startMoreGame();
           } 
	}
	
	void GetAbout()
	{
		m_about.SetActive(true);
	}

	void CloseAbout()
	{
		m_about.SetActive(false);
	}

}
