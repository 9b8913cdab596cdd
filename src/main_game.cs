/*
 * Holds the game's persistent state and content tables on an object that survives scene loads and
 * is reachable through self. Start sizes the unlock and record lists, opens the first moto, rider
 * and track, then calls load(). load() parses the t_moto, t_map, t_directer and t_common XML,
 * reads savemoto518.dat and moto_score.dat, splits the name list, decays m_nandu and goes to login
 * through the loading scene. save() writes the same fields in the same order, so a new field must
 * be added to both at the same place. Update refills m_mass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using System.IO;

/// <summary>
/// Bike template from t_moto.
/// </summary>
public class s_moto
{
	// 模板
	public string m_name;
	public string m_show_name;
	public string m_anim;
	
	public float 	m_speed;
	public float	m_controllability;
	public float	m_force;
	public int		m_gold;
	
	public float m_rmb;
};

/// <summary>
/// Track template from t_map. m_performance holds the value of each performance child, in file
/// order.
/// </summary>
public class s_map
{
	// 模板
	public string m_name;
	public string m_show_name;
	public string m_point;
	public string m_swa;
	public string m_minmap;
	
	public int m_npc_moto ;
	public int m_gold ;
	public int m_reward ;
	public int m_round;
	
	public ArrayList m_performance = new ArrayList();
};

/// <summary>
/// Rider template from t_directer, one per directer element.
/// </summary>
public class s_directer
{
	// 模板
	public string m_name;
	public string m_show_name;
	
	public int 	m_gold;
	public float m_rmb;
	public float	m_tili;
	public float	m_jiqiao;
	public float	m_pinghen;
	
};


public class main_game :  MonoBehaviour  {
	
	
	public static main_game self ;
	
	
	// player information.
	public int		m_select_moto;			// 哪一个车被选中。
	public int		m_select_dir;			// 哪一个车手被选中。
	public int		m_select_map;			// 选的地图
	public int		m_controller;			// 操作方式
	
	public int		m_shijiao;			// 视角
	public int		m_gold;					// 金币
	public int		m_nandu;			    // 比赛场次
	/// <summary>
	/// Second stamp from get_tick for the next stamina point. Update moves it on in 300 s steps,
	/// and load() uses it to decay m_nandu.
	/// </summary>
	public long		m_time;					// 时间锁定。防止球新号
	public bool  m_firstgame = false;
	public int m_score;
	
	public int m_firstPay;//首充的标记  0表示没有 1表示有
	
	public string[] skulist;
	
	/// <summary>
	/// These counts set the list sizes and the save layout. Changing one makes existing files read
	/// out of step.
	/// </summary>
	public int m_autodrome_num = 16;
	private int m_moto_num = 66;
	
	private int m_direct_num = 66;
	
	public ArrayList m_autodrome = new ArrayList();			// 是否解锁
	
	public ArrayList m_top_score = new ArrayList();		// 最高成绩
	
	public ArrayList m_top_star  = new ArrayList();		// 最高星星
	
	public ArrayList	m_moto = new ArrayList();		// 是否开启
	public ArrayList	m_dir = new ArrayList();		// 是否开启
	
	public int		m_sound = 1;				// 音效档次
	public int  m_mass = 10;				// 剩余体力
	public int	m_item_0 = 3;				// 炸弹个数
	public int m_item_1 = 3;				// 导弹个数
	public int m_item_2 = 3;				// 加速个数
	
	
	public ArrayList	m_t_moto = new ArrayList();	// 摩托车模板
	public ArrayList	m_t_map = new ArrayList();	// 地图模板
	public ArrayList	m_t_directer = new ArrayList();	// 车手模板
	
	public ArrayList m_message = new ArrayList();
	
	public  string m_load_name = "login";//加载哪个场景
	public int m_ad = 1;

	public  float m_load_time = 2.6f;
	
	public ArrayList m_player_name = new ArrayList();
	public ArrayList m_temp_player_name = new ArrayList();
	
	/// <summary>
	/// Strings from t_common. Add throws on a duplicate key.
	/// </summary>
	public Dictionary<string,string> m_commons = new Dictionary<string, string>();
	
	
	public float m_now_score;
	public int m_now_gold;
	public int m_now_ranking;
	public int m_self_ranking;		//玩家当前排名
	
	public int m_network = 0;		//是否网络模式
	
	public int m_review_num = 0;	//评论图标展示次数
	
	public string m_player_id;		//玩家名字
	
	public int m_noviceFisrtBuy;		//新手礼包是否购买过
	
	public int m_spa;		//是不是外网
	
	private AndroidJavaClass jc;		//安卓调用java 静态函数
	private AndroidJavaObject jo;		//安卓调用java 非静态函数
	
	public bool m_hasShowNovicePanel;   //标识新手礼包是否展示过，只能展示一次
	public int m_currentJiFeiDian;
	
	void Awake()
	{
		
		// Clears every PlayerPrefs key at each start; the state here is kept in .dat files.
		PlayerPrefs.DeleteAll();
		
		self = this;
	}
	
	// Use this for initialization
	void Start()
	{
		// The lists must be filled before load(), because it assigns by index and would throw on
		// empty lists.
		for (int i = 0; i < m_autodrome_num; i++)
		{
			m_autodrome.Add(0);
			m_top_score.Add((float)0);		// 最高速度
			m_top_star.Add(0);
		}
		
		for (int i = 0; i < m_moto_num; i++)
		{
			m_moto.Add(0);
		}
		
		for (int i = 0; i < m_direct_num; i++)
		{
			m_dir.Add(0);
		}
		
		// Defaults for a fresh save; load() overwrites them when the file has data.
		m_moto[0] = 1;
		m_dir[0] = 1;
		
		m_autodrome[0] = 1;

		m_select_moto = 0;
		m_select_dir = 0;
		
		DontDestroyOnLoad(gameObject);//加载场景的时候，不销毁当前对象
		
		load();//读取RMS数据库
		Screen.sleepTimeout = SleepTimeout.NeverSleep;//始终屏幕点亮
	}
	
	
	
	/// <summary>
	/// Whole seconds of local time, used by the stamina and login timers.
	/// </summary>
	public long get_tick()
	{
		return System.DateTime.Now.Ticks / TimeSpan.TicksPerSecond; 
	}
	
	
	/// <summary>
	/// Formats as mm:ss with minutes taken mod 60, so 3725 gives 02:05 and the hours drop out.
	/// </summary>
	public string get_time_text(int time)
	{
		string minute = ((time / 60) % 60).ToString();
		if (minute.Length < 2)
			minute = "0" + minute;
		
		string second = (time % 60).ToString();
		if (second.Length < 2)
			second = "0" + second;
		
		return minute + ":" + second;
	}
	
	
	
	/// <summary>
	/// Adds hundredths: 65.437 gives 01:05:43.
	/// </summary>
	public string get_time_text_min(float time)
	{
		
		string minute = ((int)(time/ 60) % 60).ToString();
		if (minute.Length < 2)
			minute = "0" + minute;
		
		string second = ((int)time % 60).ToString();
		if (second.Length < 2)
			second = "0" + second;
		
		
		string sec = ((int)(time * 100) % 100).ToString();
		if (sec.Length < 2)
			sec = "0" + sec;
		
		return minute + ":" + second + ":" + sec;
	}
	
	
	// 读取排行榜数据库
	void read_score(){
		// Score, then self ranking, as 32-bit values. An empty file leaves the current values.
		FileStream fs = new FileStream (Application.persistentDataPath + "//moto_score.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryReader read = new BinaryReader (fs);
		
		if (fs.Length != 0) {
			m_score = read.ReadInt32 ();
			m_self_ranking = read.ReadInt32();			//自己的排名
		}
		fs.Close();
	}
	void write_score(){
		FileStream fs = new FileStream (Application.persistentDataPath + "//moto_score.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter write = new BinaryWriter (fs);
		write.Write(m_score);
		write.Write(m_self_ranking);//把当前排名也写入
		fs.Close();
	}
	
	
	
	
	// 读取数据库
	void load()
	{
		
		// 读取摩托车模板
		XmlDocument _xmldoc = new XmlDocument();
		
		
		TextAsset txt =  Resources.Load("t_moto") as TextAsset;
		
		_xmldoc.LoadXml(txt.text);
		
		XmlElement xml_root = _xmldoc.DocumentElement;
		XmlNodeList nodes = xml_root.SelectNodes ("moto");
		foreach (XmlElement node in nodes) 
		{
			s_moto m = new s_moto();
			
			
			
			m.m_controllability = float.Parse(node.GetAttribute("controllability"));
			m.m_speed = float.Parse(node.GetAttribute("speed"));
			m.m_force = float.Parse(node.GetAttribute("force"));
			m.m_gold = int.Parse(node.GetAttribute("gold"));
			m.m_name = node.GetAttribute("name");
			m.m_show_name = node.GetAttribute("show_name");
			m.m_anim = node.GetAttribute("anim");
			m.m_rmb = float.Parse(node.GetAttribute("rmb"));
			
			Debug.Log("摩托模板"+m.m_name);
			m_t_moto.Add(m);
		}
		
		
		
		// 地图模板
		txt =  Resources.Load("t_map") as TextAsset;
		
		_xmldoc.LoadXml(txt.text);
		
		xml_root = _xmldoc.DocumentElement;
		nodes = xml_root.SelectNodes ("map");
		foreach (XmlElement node in nodes) 
		{
			s_map m = new s_map();
			
			
			m.m_show_name = node.GetAttribute("name_show");
			m.m_name = node.GetAttribute("name");
			m.m_point = node.GetAttribute("point");
			m.m_swa = node.GetAttribute("swa");
			m.m_npc_moto = int.Parse(node.GetAttribute("npc_moto"));
			m.m_gold = int.Parse(node.GetAttribute("gold"));
			m.m_reward = int.Parse(node.GetAttribute("reward"));
			m.m_minmap = node.GetAttribute("min_map");
			m.m_round = int.Parse(node.GetAttribute("round"));
			XmlNodeList performances = node.SelectNodes ("performance");
			foreach (XmlElement y in performances) 
			{
				m.m_performance.Add(float.Parse(y.GetAttribute("value")));
			}
			
			Debug.Log("地图模板"+m.m_name);
			m_t_map.Add(m);
		}
		
		
		// 车手模板
		txt =  Resources.Load("t_directer") as TextAsset;
		
		_xmldoc.LoadXml(txt.text);
		
		xml_root = _xmldoc.DocumentElement;
		nodes = xml_root.SelectNodes ("directer");
		foreach (XmlElement node in nodes) 
		{
			s_directer m = new s_directer();
			
			
			
			m.m_name = node.GetAttribute("name");
			m.m_show_name = node.GetAttribute("show_name");
			m.m_gold = int.Parse(node.GetAttribute("gold"));
			m.m_rmb = float.Parse(node.GetAttribute("rmb"));
			m.m_tili = float.Parse(node.GetAttribute("tili"));
			m.m_jiqiao = float.Parse(node.GetAttribute("jiqiao"));
			m.m_pinghen = float.Parse(node.GetAttribute("pinghen"));
			
			Debug.Log("车手模板"+m.m_name);
			m_t_directer.Add(m);
		}
		
		
		
		
		txt =  Resources.Load("t_common") as TextAsset;
		
		_xmldoc.LoadXml(txt.text);
		
		xml_root = _xmldoc.DocumentElement;
		nodes = xml_root.SelectNodes ("common");
		foreach (XmlElement node in nodes) 
		{
			
			
			Debug.Log("共用参数"+node.GetAttribute("key")+"="+node.GetAttribute("value"));
			
			
			m_commons.Add(node.GetAttribute("key"),node.GetAttribute("value"));
			
		}
		
		
		// An empty file marks the first game with 0 gold. The stream is closed before save()
		// reopens it to write the defaults. Otherwise the fields are read in exactly the order
		// save() writes them.
		FileStream fs = new FileStream(Application.persistentDataPath + "//savemoto518.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryReader read = new BinaryReader(fs);
		if (fs.Length == 0)
		{
			m_firstgame = true;
			m_gold = 0 ;
			fs.Close();
			save();
		}
		else
		{
			m_select_moto = read.ReadInt32();
			m_select_dir = read.ReadInt32();
			m_select_map = read.ReadInt32();
			m_controller = read.ReadInt32();
			m_sound = read.ReadInt32();
			m_shijiao = read.ReadInt32();
			m_gold = read.ReadInt32();
			m_mass = read.ReadInt32();
			m_time = read.ReadInt64();
			m_nandu = read.ReadInt32();
			m_item_0 = read.ReadInt32();
			m_item_1 = read.ReadInt32();
			m_item_2 = read.ReadInt32();
			m_firstPay = read.ReadInt32();
			m_noviceFisrtBuy = read.ReadInt32();//读取新手礼包标记
			
			
			// Reads the length-prefixed string that BinaryWriter.Write(string) produces.
			m_player_id = read.ReadString();
			
			
			for (int i = 0; i < m_autodrome_num; i++)
			{
				m_autodrome[i] = read.ReadInt32();
				m_top_score[i] = read.ReadSingle();
				m_top_star[i] = read.ReadInt32();
			}
			
			for (int i = 0; i < m_moto_num; i++)
			{
				m_moto[i] = read.ReadInt32();
			}
			
			for (int i = 0; i < m_direct_num; i++)
			{
				m_dir[i] = read.ReadInt32();
			}
		}
		fs.Close();
		
		read_score();
		
		
		
		//读取人名
		TextAsset cd =  Resources.Load("player_name") as TextAsset;
		// Splits on CR and LF and drops names of one character or fewer, including the empty ones
		// between CR and LF. A final line with no line break is not added.
		string name = string.Empty;
		for(int i = 0  ; i < cd.text.Length ; i ++)
		{
			if(cd.text[i] == '\r' || cd.text[i] == '\n')
			{
				if(name.Length > 1){
					m_player_name.Add(name);
				}
				name = string.Empty;
			}else{
				name += cd.text[i];
			}
		}
		
		
		// Difficulty drops one step per full 300 s since m_time, floored at 0. For example, 1000 s
		// lowers m_nandu by 3.
		long pos = (get_tick() - m_time) / (300) ;
		
		m_nandu -= (int)pos ;
		if(m_nandu < 0)
			m_nandu = 0 ;
		

		load_scene("login");
	}
	
	// 加入场景
	public void load_scene(string name)
	{
			// Stores the target name, then opens the loading scene, which reads that name to load
			// the next scene.
			m_load_name = name ;
			Application.LoadLevel("loading");
	}
	
	
	// 储存数据库
	public void save()
	{
		// OpenOrCreate writes from the start of the file, in load()'s order. The name comes from
		// sys.app.m_player_id, and write_score follows.
		FileStream fs = new FileStream(Application.persistentDataPath + "//savemoto518.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite);
		BinaryWriter write = new BinaryWriter(fs);
		write.Write(m_select_moto);
		write.Write(m_select_dir);
		write.Write(m_select_map);
		write.Write(m_controller);
		write.Write(m_sound);
		write.Write(m_shijiao);
		write.Write(m_gold);
		write.Write(m_mass);
		write.Write(m_time);
		write.Write(m_nandu);		
		write.Write(m_item_0);
		write.Write(m_item_1);
		write.Write(m_item_2);
		write.Write(m_firstPay);
		write.Write(m_noviceFisrtBuy);//新手礼包是否购买过
		
		write.Write(sys.app.m_player_id);
		
		for (int i = 0; i < m_autodrome_num; i++)
		{
			write.Write((int)m_autodrome[i]);
			write.Write((float)m_top_score[i]);
			write.Write((int)m_top_star[i]);
			
		}
		
		for (int i = 0; i < m_moto_num; i++)
		{
			write.Write((int)m_moto[i]);
		}
		
		for (int i = 0; i < m_direct_num; i++)
		{
			write.Write((int)m_dir[i]);
		}
		
		Debug.Log("储存记录");
		fs.Close();
		
		write_score();
		
	}
	
	
	// 播放音效
	public void play_sound(string name)
	{
		// Sound level 0 mutes only effects; play_mus ignores it.
		if (m_sound == 0)
		{
			return;
		}
		AudioClip lastSound = Resources.Load(name) as AudioClip;
		m_play_sound.clip = lastSound;
		m_play_sound.Play();
	}
	
	// 播放背景音
	public void play_mus(string name)
	{
		AudioClip lastSound = Resources.Load(name) as AudioClip;
		m_play_mus.clip = lastSound;
		m_play_mus.Play();
	}
	
	// 增加金额
	public void add_gold(string message)
	{
		// The message must parse as an integer; otherwise int.Parse throws before the gold
		// changes.
		m_gold += int.Parse(message);
		save();
	}
	
	// 播放音效
	public UnityEngine.AudioSource m_play_sound;
	public UnityEngine.AudioSource m_play_mus;
	
	
	// Update is called once per frame
	void Update () {
		
		
		// The refill runs only below 10 points and once the mark has passed.
		if (sys.app.m_mass < 10 && sys.app.m_time < sys.app.get_tick())
		{
			long pos = (get_tick() - m_time) / (300) ;
			// The point due at the mark and one per full 300 s after it are added, and the mark moves
			// 300 s on for each: 700 s past adds 3 points and the next comes in 200 s.
			m_mass += (int)pos + 1 ;
			m_time += (pos + 1) * 300 ;
			
		}
		
		// Clamps stamina to 0 to 10 each frame, which trims any overshoot from the refill.
		if(m_mass > 10)
			m_mass = 10 ;
		else if(m_mass < 0)
			m_mass = 0 ;
		
	}
}
