/*
 * Runs the pre-race menu. The player browses, buys and upgrades bikes and riders, picks a track or
 * an online tier, spends stamina and gold, and then loads the race. Start gathers scene objects
 * into lists by name and reads stat limits from sys.app.m_commons. Click handlers change
 * selections and counters on the shared sys.app state. Update polls that state every frame and
 * redraws only the active panel. It compares cached ids (m_moto_id, m_dir_id, m_map_id, m_net_id)
 * with sys.app, so setting a cache to an out-of-range value such as 100 or 110 forces a redraw.
 * Paid items go through PaymentSDK.getInstance.doCharge with a charge code that is also kept in
 * sys.app.m_currentJiFeiDian.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class moto_show : MonoBehaviour 
{
	/// <summary>
	/// Index of the bike that update_moto last drew. 100 lies outside the seven bike indexes, so
	/// the first Update on the bike panel redraws it.
	/// </summary>
	public int m_moto_id = 100;
	/// <summary>
	/// Index of the rider that update_directer last drew; it works the same way as m_moto_id.
	/// </summary>
	public int m_dir_id = 100;
	/// <summary>
	/// Gold value last written to m_gold_label. Update rewrites the label only when sys.app.m_gold
	/// differs from it.
	/// </summary>
	int m_gold = 999;
	/// <summary>
	/// Seconds left before the next opponent name appears on the online wait screen. Update counts
	/// it down and then resets it to a random 0.2 to 1.0.
	/// </summary>
	public float m_player_init_time = 1;
	/// <summary>
	/// Slot of the next name to reveal. Once it reaches the count of sys.app.m_temp_player_name,
	/// Update loads the "loading" scene.
	/// </summary>
	public int m_player_init_num = 0;
	/// <summary>
	/// Track and online tier last drawn by update_map and update_net. Each starts at 100 so the
	/// first pass redraws.
	/// </summary>
	int m_map_id = 100;
	int m_net_id = 100;
	/// <summary>
	/// Stamina shown by m_mass_sprite. It starts at 10, so the fill stays untouched until
	/// sys.app.m_mass differs from 10.
	/// </summary>
	int m_mass = 10;

	/// <summary>
	/// Holds the seven bike model Transforms in the order Start adds them. update_moto walks it
	/// with the same index it uses for m_moto_check.
	/// </summary>
	public ArrayList m_motos = new ArrayList();
	/// <summary>
	/// Rider models and their cards. Entry i comes from directer_show_i and select_dir_i, so index
	/// i always names the same rider.
	/// </summary>
	public System.Collections.Generic.List<GameObject> m_dirs = new System.Collections.Generic.List<GameObject>();
	public ArrayList m_dir_check = new ArrayList();
	public ArrayList m_moto_check = new ArrayList();
	/// <summary>
	/// One track card per sys.app.m_autodrome_num, found as map_0, map_1 and so on.
	/// </summary>
	public ArrayList m_maps = new ArrayList();
	/// <summary>
	/// The three online-tier cards. Card i stands for sys.app.m_network value i + 1.
	/// </summary>
	public ArrayList m_nets = new ArrayList();
	
	public UISprite m_speed;
	public UISprite m_force;

	public UISprite m_controllability;

	/// <summary>
	/// These bars show each stat at a fixed level of 2, drawn behind the bars for the bike's actual
	/// level.
	/// </summary>
	public UISprite m_speedBg;
	public UISprite m_forceBg;
	public UISprite m_controllabilityBg;
	/// <summary>
	/// Highest value sys.app.m_moto may reach for a bike. uplevel_one refuses to upgrade at or
	/// above it, and show_uplevel then shows "Max".
	/// </summary>
	public int m_MaxLevel;

	public UISprite m_lock;
	public UISprite m_mass_sprite;
	public GameObject m_buy_button;
	public GameObject m_start_button;
	public GameObject m_net_button;
	public UISprite m_start_game;
	public UILabel m_moto_gold;
	public UILabel m_dir_name;
	public UILabel m_dir_gold;
	public UILabel m_gold_label;
	public UILabel m_text_label;
	public UILabel m_player_cont;
	public UILabel m_player_name;
	
	public GameObject m_tip;
	public GameObject m_mask;

	public GameObject m_select_moto;
	public GameObject m_select_map;
	public GameObject m_select_dir;
	public GameObject m_select_net;
	public GameObject m_moto_show;
	public GameObject m_shop;
	public GameObject m_wait;
	public GameObject m_net_select;
	public GameObject m_net_wait;
	public GameObject m_buy_tip;
	public GameObject m_buy_and_start;
	public GameObject m_login_panel;
	public GameObject m_Btn_Level;
	
	private int m_uplevel_moto = 0;
	/// <summary>
	/// Loaded from reward_review.dat by reader_review; writer_review sets it to 1 and stores it.
	/// </summary>
	private int m_review = 0;
	public  GameObject m_qiyou_dialog;
	
	
	public GameObject m_FisrtBuyPanel;
	public GameObject m_nonFirstBuyPanel;
	public UILabel m_UpLevel_Coin;
	/// <summary>
	/// Delay before the single-player race scene loads. start_game sets it to 0.1 and Update counts
	/// it down.
	/// </summary>
	private float m_start_time = 0;
	
	/// <summary>
	/// Base stats of the selected bike, copied from its s_moto entry by update_moto. The level
	/// boost is applied in Update.
	/// </summary>
	private float m_moto_speed = 1;
	private float m_moto_force = 1;
	private float m_moto_controllability = 1;
	/// <summary>
	/// Displayed stat values. update_moto zeroes them and Update eases them toward the
	/// level-boosted stat.
	/// </summary>
	private float m_moto_speed_show = 1;
	private float m_moto_force_show = 1;
	private float m_moto_controllability_show = 1;
	
	/// <summary>
	/// Stat ceilings read from m_commons in Start. Each stat is divided by its ceiling to get a
	/// bar's fill fraction.
	/// </summary>
	private float m_max_speed = 0;
	private float m_max_force = 0;
	private float m_max_controllability = 0;
	
	public AudioSource m_sound;
	public GameObject m_single_dialog;
	public GameObject m_double_dialog;
	public GameObject m_FristPay_dialog;
	public GameObject[] m_netGame;
	public GameObject m_coinSprite;
	public GameObject m_tiLiYiMan;
	/// <summary>
	/// Sprite names indexed by rider index. Update reads indexes from Random.Range(0,7), so it
	/// needs at least seven entries.
	/// </summary>
	public string[] Icon_Names;
	
	public static moto_show instance;
	public GameObject m_NoviceSpree;
	
	public GameObject m_gift;
	
	void Awake()
	{
		// Awake runs before any Start, so other scripts can use moto_show.instance from their own
		// Start.
		instance = this;
	}
	
	// Use this for initialization
	void  Start () 
	{		
		// Clears names left from an earlier visit. Update enters its online wait branch whenever
		// this list is non-empty and a tier is set.
		sys.app.m_temp_player_name.Clear();
		
		if(sys.app.m_sound > 0)
		{
			m_sound.enabled = true;
		}
		else
		{
			m_sound.enabled = false;
		}
		
		// float.Parse throws if any of these stored values is not a number, which would stop Start
		// here.
		m_max_speed = float.Parse(sys.app.m_commons["max_speed"]);
		m_max_force = float.Parse(sys.app.m_commons["max_force"]);
		m_max_controllability = float.Parse(sys.app.m_commons["max_controllability"]);
		
		// Order matters: position i in m_motos pairs with select_moto_i in m_moto_check inside
		// update_moto.
		m_motos.Add(m_moto_show.transform.FindChild("motuo_p_01"));
		m_motos.Add(m_moto_show.transform.FindChild("motuo_p_02"));
		m_motos.Add(m_moto_show.transform.FindChild("motuo_p_03"));
		m_motos.Add(m_moto_show.transform.FindChild("motuo_p_04"));
		m_motos.Add(m_moto_show.transform.FindChild("motuo_z_01"));
		m_motos.Add(m_moto_show.transform.FindChild("motuo_z_02"));
		m_motos.Add(m_moto_show.transform.FindChild("motuo_z_03"));
		
		// All four panels are switched on before the GameObject.Find calls below, because Find
		// only returns active objects. They are hidden again afterwards.
		m_select_moto.SetActive(true);
		m_select_dir.SetActive(true);
		m_select_map.SetActive(true);
		m_select_net.SetActive(true);
		
		// Seven riders and seven bike cards are expected, with suffixes 0 to 6.
		for(int i = 0;i<7;i++)
		{
			GameObject temp = GameObject.Find("directer_show_" + i.ToString());
			m_dirs.Add(temp);
			GameObject temp2 = GameObject.Find("select_dir_" + i.ToString());
			m_dir_check.Add(temp2);
		}
		
		for(int i = 0;i<7;i++)
		{
			GameObject temp = GameObject.Find("select_moto_" + i.ToString());
			m_moto_check.Add(temp);
		}
		
		for(int i = 0;i<sys.app.m_autodrome_num;i++)
		{
			GameObject temp = GameObject.Find("map_" + i.ToString());
			m_maps.Add(temp);
		}
		
		for(int i = 0;i<3;i++)
		{
			GameObject temp = GameObject.Find("net_" + i.ToString());
			m_nets.Add(temp);
		}
		
		// After the lookups, only the bike panel stays visible.
		m_select_moto.SetActive(true);
		m_select_dir.SetActive(false);
		m_select_map.SetActive(false);
		m_select_net.SetActive(false);
		
		sys.app.play_mus("sound/mus_2");
		
		// Zeroed so the displayed stats grow from empty on the first frames.
		m_moto_speed_show = 0;
		m_moto_force_show = 0;
		m_moto_controllability_show = 0;
		
		// Loads m_review from its file before the visit is counted.
		reader_review();
		
		sys.app.m_review_num++;
		
		//如果接受过首冲大礼包，则关闭礼包界面
		if(sys.app.m_noviceFisrtBuy !=0)
		{
			// A recorded first-purchase gift hides the gift button. Otherwise the button is shown
			// and the gift panel opens once per install.
			m_gift.SetActiveRecursively(false);
		}
		else
		{
			//有可能用户会给手机信息搞没，数据文件丢失，则导致用户安装以来，每次登陆管理界面又要弹新手礼包，所以做成只能弹一次
			if(!sys.app.m_hasShowNovicePanel)
			{
				m_NoviceSpree.SetActive(true);
				sys.app.m_hasShowNovicePanel = true;
			}
			//如果没有接受过，则显示礼包的弹出界面
			
			m_gift.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Each upgrade costs a flat price per bike index, whatever the current level. A bike at
	/// m_MaxLevel is not upgraded.
	/// </summary>
	void uplevel_one()
	{
		Debug.Log(" Level   :    "+ sys.app.m_moto[sys.app.m_select_moto]);
		// Levels are boxed in sys.app.m_moto, so each read is cast to int.
		if((int)sys.app.m_moto[sys.app.m_select_moto] >= m_MaxLevel)
		{
			return;
		}
		
		int coin = 0;
		switch(sys.app.m_select_moto)
		{
		case 0:
			coin = 600;
			break;
		case 1:
			coin = 1000;
			break;
		case 2:
			coin = 1500;
			break;
		case 3:
			coin = 2500;
			break;
		case 4:
			coin = 4000;
			break;
		case 5:
			coin = 6000;
			break;
		case 6:
			coin = 10000;
			break;
		default:
			break;
		}
		
		// With too little gold nothing is spent. Instead, one of two top-up panels opens, chosen
		// by whether any payment has been made.
		if(sys.app.m_gold < coin)
		{
			if(sys.app.m_firstPay == 0)//第一次付款
			{
				m_FisrtBuyPanel.SetActive(true);
			}
			else
			{
				m_nonFirstBuyPanel.SetActive(true);
			}
			return;
		}
		
		sys.app.m_gold -= coin;
		// For example, bike 0 at level 2 with 5000 gold becomes level 3 and leaves 4400 gold.
		sys.app.m_moto[sys.app.m_select_moto] = (int)sys.app.m_moto[sys.app.m_select_moto] + 1;
		
		sys.app.save();
		
		// 110 differs from every bike index, so update_moto redraws the card on the next frame.
		m_moto_id = 110;
	}

	/// <summary>
	/// Only forces update_moto to redraw the current bike.
	/// </summary>
	void uplevel_full()
	{
		m_moto_id = 110;
	}

	/// <summary>
	/// Called every frame while the bike panel shows. It writes either the next upgrade price,
	/// using the same table as uplevel_one, or "Max".
	/// </summary>
	void show_uplevel()
	{
		int coin = 1;
		switch(sys.app.m_select_moto)
		{
		case 0:
			coin = 600;
			break;
		case 1:
			coin = 1000;
			break;
		case 2:
			coin = 1500;
			break;
		case 3:
			coin = 2500;
			break;
		case 4:
			coin = 4000;
			break;
		case 5:
			coin = 6000;
			break;
		case 6:
			coin = 10000;
			break;
		default:
			break;
		}
		
		if((int)sys.app.m_moto[sys.app.m_select_moto] >= m_MaxLevel)
		{
			m_UpLevel_Coin.text = "Max";
			return;
		}
		
		m_UpLevel_Coin.text = coin + "";
	}
	
	void writer_review()
	{
		m_review = 1;
		// OpenOrCreate keeps the existing bytes, and the Int32 overwrites the first four bytes of
		// the file.
		FileStream fsw = new FileStream(Application.persistentDataPath + "//reward_review.dat",FileMode.OpenOrCreate,FileAccess.ReadWrite,FileShare.Read); 
		BinaryWriter bw = new BinaryWriter(fsw);
		bw.Write(m_review);
		fsw.Close();
	}
	
	void reader_review()
	{
		// On first run OpenOrCreate makes an empty file. The Length check then leaves m_review at
		// 0 instead of reading past the end.
		FileStream fsw = new FileStream(Application.persistentDataPath + "//reward_review.dat",FileMode.OpenOrCreate,FileAccess.ReadWrite,FileShare.Read); 
		BinaryReader br = new BinaryReader(fsw);
		if(fsw.Length > 0)
		{
			m_review = br.ReadInt32();
		}
		fsw.Close();
	}
	
	
	void buy_tip()
	{
		// Flips the tip between shown and hidden on each call.
		m_buy_tip.gameObject.SetActive(!m_buy_tip.gameObject.activeSelf);
	}
	
	
	void buy()
	{
		// m_moto_show is active only while the bike panel shows, because every other show_ method
		// hides it. That makes this block handle bikes.
		if(m_moto_show.gameObject.activeSelf)
		{
			s_moto t_moto = sys.app.m_t_moto[sys.app.m_select_moto] as s_moto;
			// An item priced at zero gold and zero money cannot be bought here.
			if(t_moto.m_gold == 0 && t_moto.m_rmb == 0)
			{
				return;
			}
			if(sys.app.m_gold >= t_moto.m_gold && t_moto.m_rmb == 0)
			{
				sys.app.m_gold -= t_moto.m_gold;
				// Owning a bike means level 1. Upgrades then raise the value from there.
				sys.app.m_moto[sys.app.m_select_moto] = 1;
				sys.app.save();
				
				m_moto_id = 0;
				return;
			}
			else if(sys.app.m_gold < t_moto.m_gold && t_moto.m_rmb == 0)
			{
				if(sys.app.m_firstPay == 0)//第一次付款
				{
					m_FisrtBuyPanel.SetActive(true);
				}
				else
				{
					m_nonFirstBuyPanel.SetActive(true);
				}
			}
			else if(t_moto.m_rmb > 0)
			{
				// Money-priced bikes start a charge only for indexes 4 and 6. Any other
				// money-priced bike does nothing here.
				if(sys.app.m_select_moto==4)
				{
					sys.app.m_currentJiFeiDian = 10;
					PaymentSDK.getInstance.doCharge(10);
				}
				else if(sys.app.m_select_moto == 6)
				{
					sys.app.m_currentJiFeiDian = 11;
					PaymentSDK.getInstance.doCharge(11);
				}
			}
		}
		
		// The rider block uses the same rules as the bike block, except that money-priced riders
		// start no charge.
		if(m_select_dir.gameObject.activeSelf)
		{
			s_directer t_directer = sys.app.m_t_directer[sys.app.m_select_dir] as s_directer;
			if(t_directer.m_gold == 0 && t_directer.m_rmb == 0)
			{
				return;
			}
			if(sys.app.m_gold >= t_directer.m_gold && t_directer.m_rmb == 0)
			{
				sys.app.m_gold -= t_directer.m_gold;
				sys.app.m_dir[sys.app.m_select_dir] = 1;
				sys.app.save();
				
				m_dir_id = 0;
				return;
			}
			else if(sys.app.m_gold < t_directer.m_gold && t_directer.m_rmb == 0)
			{
				if(sys.app.m_firstPay == 0)//第一次付款
				{
					m_FisrtBuyPanel.SetActive(true);
				}
				else
				{
					m_nonFirstBuyPanel.SetActive(true);
				}
			}
		}
	}
	
	void hide_wait()
	{
		m_wait.SetActive(false);
	}

	void show_tip()
	{
		m_tip.SetActive(true);
	}
	
	/// <summary>
	/// A bike, rider or online-tier card was clicked: the choice follows its index (tiers count
	/// from 1).
	/// </summary>
	void select_card(GameObject card)
	{
		// A card belongs to at most one of these lists. Tier cards add 1 because m_network 0 means
		// single player.
		if(m_moto_check.Contains(card))
			sys.app.m_select_moto = m_moto_check.IndexOf(card);
		if(m_dir_check.Contains(card))
			sys.app.m_select_dir = m_dir_check.IndexOf(card);
		if(m_nets.Contains(card))
			sys.app.m_network = m_nets.IndexOf(card) + 1;
	}
	
	void show_moto()
	{
		// 100 forces a redraw even when the same bike is still selected.
		m_moto_id = 100;
		
		//如果接受过首冲大礼包，则关闭礼包界面
		if(sys.app.m_noviceFisrtBuy !=0)
		{
			m_gift.SetActiveRecursively(false);
		}
		else
		{
			//如果没有接受过，则显示礼包的弹出界面
			
			m_gift.SetActiveRecursively(true);
		}
		
		m_moto_show.SetActive(true);
		m_select_moto.SetActive(true);
		m_select_dir.SetActive(false);
		m_select_map.SetActive(false);
		m_select_net.SetActive(false);
		m_buy_and_start.SetActive(true);
	}
	
	void show_directer()
	{
		m_dir_id = 100;
		m_moto_show.SetActive(false);
		m_select_moto.SetActive(false);
		m_select_dir.SetActive(true);
		m_select_map.SetActive(false);
		m_select_net.SetActive(false);
		m_buy_and_start.SetActive(true);
	}
	
	void show_map()
	{
		// Setting the tier to 0 switches start_game and show_login to single-player rules.
		sys.app.m_network = 0;
		m_gift.SetActive(false);
		
		m_lock.gameObject.SetActive(false);
		m_moto_show.SetActive(false);
		m_select_moto.SetActive(false);
		m_select_dir.SetActive(false);
		m_select_map.SetActive(true);
		m_select_net.SetActive(false);
		m_buy_and_start.SetActive(false);
	}
	
	void show_net()
	{
		// Keeps a tier chosen earlier and falls back to tier 1 on first entry.
		if(sys.app.m_network == 0)
		{
			sys.app.m_network = 1;
		}
		m_lock.gameObject.SetActive(false);
		m_gift.SetActive(false);
		m_moto_show.SetActive(false);
		m_select_moto.SetActive(false);
		m_select_dir.SetActive(false);
		m_select_map.SetActive(false);
		m_select_net.SetActive(true);
		m_buy_and_start.SetActive(false);
	}
	
	void click_return()
	{
		// From the track or tier screen, Return goes back to bikes. From the bike or rider
		// screens, it leaves the scene.
		if(m_select_map.activeSelf || m_select_net.activeSelf)
		{
			show_moto();
		}
		else
		{
			sys.app.load_scene("login");
		}
	}
	
	void buy_all_qiyou()
	{
		m_qiyou_dialog.SetActive(false);
		// Refills stamina to the full 10 with no gold check or charge.
		sys.app.m_mass = 10;
		sys.app.save();
	}
	
	void no_qiyou()
	{
		m_qiyou_dialog.SetActive(false);
	}
	
	public void hide_login()
	{
		// Copies the typed name into the player id and saves it.
		sys.app.m_player_id = m_player_name.text;
		m_login_panel.SetActive(false);
		
		sys.app.save();
	}
	
	public void show_login()
	{
		Debug.Log("show_login :  "+sys.app.m_player_id);
		
		// Runs the same stamina and online-cost checks as start_game but spends nothing. Gold is
		// taken only in start_game.
		if(sys.app.m_mass <= 0)
		{
			m_qiyou_dialog.SetActive(true);
			return;
		}
		
		if(sys.app.m_network > 0)
		{
			// The cost key follows the tier; tier 2, for example, reads net_cost_2.
			int num = int.Parse(sys.app.m_commons["net_cost_"+sys.app.m_network]);
			if(sys.app.m_gold < num)
			{
				if(sys.app.m_firstPay == 0)//第一次付款
				{
					m_FisrtBuyPanel.SetActive(true);
				}
				else
				{
					m_nonFirstBuyPanel.SetActive(true);
				}
				return;
			}
		}

		
		
		
		m_player_name.text = sys.app.m_player_id;
		m_login_panel.SetActive(true);
	}
	
	public void show_qiyou()
	{
		m_qiyou_dialog.SetActive(true);
	}
	
	void start_game()
	{
		// Accepts the name panel only if the typed name is non-empty and differs from the fixed
		// string compared here.
		if(m_login_panel.activeSelf && m_player_name.text.Length > 0 && m_player_name.text != "《点击输入姓名》")
		{
			hide_login();
		}
		

		if(sys.app.m_mass <= 0)
		{
			m_qiyou_dialog.SetActive(true);
			return;
		}

		
		// Locked tracks block only single player, because online play picks its own track below.
		if((int)sys.app.m_autodrome[sys.app.m_select_map] <= 0 && sys.app.m_network == 0)
		{
			m_single_dialog.SetActive(true);
			return;
		}
		
		int map_id = sys.app.m_select_map;
		
		if(sys.app.m_network > 0)
		{
			int num = int.Parse(sys.app.m_commons["net_cost_" + sys.app.m_network]);
			if(sys.app.m_gold < num)
			{
				if(sys.app.m_firstPay == 0)//第一次付款
				{
					m_FisrtBuyPanel.SetActive(true);
				}
				else
				{
					m_nonFirstBuyPanel.SetActive(true);
				}
				return;
			}
			
			sys.app.m_gold -= num;
			
			// Random.Range with ints excludes the upper bound, so tier 2 picks track 0 or 1.
			sys.app.m_select_map = Random.Range(0,sys.app.m_network);//联机随机地图
			for(int i = 0;i<3;i++)
			{
				m_netGame[i].SetActive(false);
			}
			//取自己取消跟自己重名
			while (sys.app.m_temp_player_name.Count < 7)
			{
				string name = (string)sys.app.m_player_name[Random.Range(0,sys.app.m_player_name.Count)];
				// The first pass replaces the random pick with the player's own id, so slot 0 is
				// always the player. Update relies on that to draw the player's rider icon.
				if(sys.app.m_temp_player_name.Count == 0)
				{
					name = sys.app.m_player_id;
				}
				bool is_new = true;

				for(int i = 0;i<sys.app.m_temp_player_name.Count;i++)
				{
					if((string)sys.app.m_temp_player_name[i] == name)
					{
						is_new = false;
					}
				}
				
				if(is_new)
				{
					sys.app.m_temp_player_name.Add(name);
				}
			}
			
			m_net_select.SetActive(false);
			m_net_wait.SetActive(true);
		}
		
		// The refill timer starts only when stamina is full and any earlier timer has expired. For
		// example, a tick of 1000 sets m_time to 1300.
		if(sys.app.m_mass == 10 && sys.app.m_time < sys.app.get_tick())
		{
			sys.app.m_time = sys.app.get_tick() + 5 * 60;
		}
		sys.app.play_mus("");
		sys.app.m_mass--;
		
		s_map temp = sys.app.m_t_map[sys.app.m_select_map] as s_map;
		sys.app.m_load_name = temp.m_name;
		
		m_mask.SetActive(true);
		// In single player, Update loads the race after this short delay. Online, the name-reveal
		// branch in Update runs first and loads the scene itself.
		m_start_time = 0.1f;
		if((int)sys.app.m_dir[sys.app.m_select_dir] == 0)//选中的司机没解锁的话
		{
			// The loop keeps overwriting, so the highest-indexed unlocked rider wins.
			for (int i = 0;i<sys.app.m_dir.Count;i++)
			{
				if ((int)sys.app.m_dir[i] > 0)//遍历司机是否有解锁
				{
					sys.app.m_select_dir = i;//解锁了则指向该下标职业
				}
			}
		}
		if((int)sys.app.m_moto[sys.app.m_select_moto] == 0)//选中摩托车没解锁的话
		{
			// As with riders, the highest-indexed unlocked bike is chosen.
			for (int i = 0;i<sys.app.m_moto.Count;i++)
			{
				if ((int)sys.app.m_moto[i] > 0)//遍历摩托是否有解锁
				{
					sys.app.m_select_moto = i;//解锁了则指向该下标职业
				}
			}
		}
		sys.app.save();
	}
	
	void update_moto()
	{
		// Work is done only when the selection changed since the last redraw.
		if(m_moto_id != sys.app.m_select_moto)
		{
			m_moto_id = sys.app.m_select_moto;
			
			s_moto moto = sys.app.m_t_moto[m_moto_id] as s_moto;

			Debug.Log("select moto:" + moto.m_name);
			
			
			
			m_moto_gold.text = moto.m_gold.ToString();
			m_moto_gold.gameObject.SetActive(true);
			
			// A money price shows a currency sign and hides the coin icon. A gold price shows the
			// coin icon. Neither price means the item unlocks another way, shown as text.
			if(moto.m_rmb > 0)
			{
				m_coinSprite.SetActive(false);
				
				m_moto_gold.text = "￥" + moto.m_rmb.ToString();
			}
			else if(moto.m_gold > 0)
			{
				m_coinSprite.SetActive(true );
				m_moto_gold.text = moto.m_gold.ToString();
			}
			else
				m_moto_gold.text = "Gather together all the other cars, \nwill automatically unlock";
			
			// A locked bike shows its lock and price and hides the upgrade button. An owned bike
			// does the reverse.
			if((int)sys.app.m_moto[m_moto_id] <= 0)
			{
				m_lock.gameObject.SetActive(true);
				m_moto_gold.gameObject.SetActive(true);
				m_Btn_Level.SetActive(false);
			}
			else
			{
				m_Btn_Level.SetActive(true);
				m_lock.gameObject.SetActive(false);
				m_moto_gold.gameObject.SetActive(false);
			}
			
			m_moto_speed = moto.m_speed;
			m_moto_controllability = moto.m_controllability;
			m_moto_force = moto.m_force;
			
			// The bars restart from empty so they grow again for the new bike.
			m_speed.fillAmount = 0;
			m_force.fillAmount = 0;
			m_controllability.fillAmount = 0;	
			
			m_moto_speed_show = 0;
			m_moto_force_show = 0;
			m_moto_controllability_show = 0;
			
			m_moto_show.transform.localEulerAngles = new Vector3(0,0,0);
			
			for(int i = 0;i<m_motos.Count;i++)
			{
				if(i == m_moto_id)
				{
					(m_moto_check[i] as GameObject).GetComponent<UICheckbox>().isChecked = true;
					(m_moto_check[i] as GameObject).transform.FindChild("name").gameObject.SetActive(true);
				}
				else
				{
					(m_moto_check[i] as GameObject).GetComponent<UICheckbox>().isChecked = false;
					(m_moto_check[i] as GameObject).transform.FindChild("name").gameObject.SetActive(false);
				}
				
				// The model is chosen by matching s_moto.m_name to the child's name. m_name must
				// therefore equal one of the motuo_* names found in Start.
				if(moto.m_name == ((Transform)m_motos[i]).name)
				{
					((Transform)m_motos[i]).gameObject.SetActive(true);
				}
				else
				{
					((Transform)m_motos[i]).gameObject.SetActive(false);
				}
			}
		}
	}
	
	void update_directer()
	{
		if(m_dir_id != sys.app.m_select_dir)
		{
			m_dir_id = sys.app.m_select_dir;
			
			s_directer dir = sys.app.m_t_directer[m_dir_id] as s_directer;
			
			m_dir_name.text = dir.m_show_name;
			
			m_dir_gold.gameObject.SetActive(true);
			// Price display follows the same three cases as update_moto.
			if(dir.m_rmb > 0)
			{
				m_coinSprite.SetActive(false);
				
				m_dir_gold.text = "￥" + dir.m_rmb.ToString();
			}
			else if(dir.m_gold > 0)
			{
				m_coinSprite.SetActive(true );
				m_dir_gold.text = dir.m_gold.ToString();
			}
			else
				m_dir_gold.text = "Gather together other drivers \nwill automatically unlock";
			
			Debug.Log("select moto :" + (int)sys.app.m_dir[m_dir_id]);
			if((int)sys.app.m_dir[m_dir_id] <= 0)
			{
				m_lock.gameObject.SetActive(true);
				m_dir_gold.gameObject.SetActive(true);
			}
			else
			{
				m_lock.gameObject.SetActive(false);
				m_dir_gold.gameObject.SetActive(false);
			}
			for(int i = 0;i<m_dirs.Count;i++)
			{
				if(i == m_dir_id)
				{
					(m_dir_check[i] as GameObject).GetComponent<UICheckbox>().isChecked = true;
					m_dirs[i].SetActive(true);
				}
				else
				{
					(m_dir_check[i] as GameObject).GetComponent<UICheckbox>().isChecked = false;
					m_dirs[i].SetActive(false);
				}
			}
		}
	}
	
	void update_net()
	{
		if(sys.app.m_network != m_net_id)
		{
			m_net_id = sys.app.m_network;
			
			for(int i = 0;i<m_nets.Count;i++)
			{
				GameObject net = m_nets[i] as GameObject;
				// The chosen tier card is drawn at full size and opacity. The others are shrunk to
				// 0.8 and dimmed to 0.6.
				if(m_net_id == i + 1)
				{
					net.GetComponent<UIPanel>().alpha = 1;
					net.transform.localScale = new Vector3(1,1,1);
				}
				else
				{
					net.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					net.GetComponent<UIPanel>().alpha = 0.6f;
				}
			}
		}
	}
	
	public void update_map()
	{
		if(sys.app.m_select_map != m_map_id)
		{
			m_map_id = sys.app.m_select_map;
			
			for(int i = 0;i<m_maps.Count;i++)
			{
				GameObject card = m_maps[i] as GameObject;
				
				// Stars are shown cumulatively. A best of 2, for example, shows star_1 and star_2.
				float star = (int)sys.app.m_top_star[i];
				card.transform.FindChild("xing").FindChild("star_1").gameObject.SetActive(star >= 1);
				card.transform.FindChild("xing").FindChild("star_2").gameObject.SetActive(star >= 2);
				card.transform.FindChild("xing").FindChild("star_3").gameObject.SetActive(star >= 3);
				
				if(m_map_id == i)
				{
					// The scroll panel springs so the chosen card is centred. Index 2, for
					// example, targets x = -560.
					Vector3 p = new Vector3(-m_map_id*280,0,0);
					card.transform.parent.parent.GetComponent<SpringPanel>().target = p;
					card.GetComponent<UIPanel>().alpha = 1;
					card.transform.localScale = new Vector3(1,1,1);
				}
				else
				{
					card.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					card.GetComponent<UIPanel>().alpha = 0.6f;
				}
				
				if((int)sys.app.m_autodrome[i] > 0)
				{
					card.transform.Find("lock").gameObject.SetActive(false);
				}
				else
				{
					card.transform.Find("lock").gameObject.SetActive(true);
				}
			}
			
			s_map m = sys.app.m_t_map[sys.app.m_select_map] as s_map;
			
			GameObject temp = GameObject.Find("map_reward_0");
			temp.GetComponent<UILabel>().text = m.m_reward.ToString();
			temp = GameObject.Find("map_reward_1");
			// Rewards for first, second and third place are the base reward, half and a third. A
			// reward of 900 shows 900, 450 and 300.
			temp.GetComponent<UILabel>().text = (m.m_reward/2).ToString();
			temp = GameObject.Find("map_reward_2");
			temp.GetComponent<UILabel>().text = (m.m_reward/3).ToString();
		}
		else
		{
			if (Input.touchCount > 0) 
			{
				GameObject p = m_maps[0] as GameObject;
				// While a finger is down, the selection follows the scroll position. For example,
				// x = -560 gives |-700| / 280 = 2.5, which truncates to track 2. The 140 offset
				// centres each card's range on -280 times its index.
				sys.app.m_select_map =(int)( Mathf.Abs((p.transform.parent.parent.transform.localPosition.x - 140)) / 280);
			}
		}
	}
	
	void update_mass()
	{
		// A positive value means the refill time has passed, so the full label is shown. Otherwise
		// the countdown shows the time remaining, -time.
		long time = sys.app.get_tick() - sys.app.m_time;
		if(time > 0 || sys.app.m_mass >= 10)
		{
			m_tiLiYiMan.SetActive(true);
			if(m_text_label.gameObject.activeSelf)
			{
				m_text_label.gameObject.SetActive(false);
			}
		}
		else
		{
			m_tiLiYiMan.SetActive(false);
			if(!m_text_label.gameObject.activeSelf)
			{
				m_text_label.gameObject.SetActive(true);
			}
			m_text_label.text = sys.app.get_time_text((int)-time);
		}
		
		// The fill changes only when stamina changes. 3 stamina draws a fill of 0.3.
		if(m_mass == sys.app.m_mass)
		{
			return;
		}
		m_mass = sys.app.m_mass;
		m_mass_sprite.fillAmount = sys.app.m_mass * 0.1f;
	}
	
	void buy_and_start()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		update_mass();
		// The Home key saves before quitting, so recent changes persist.
		if (Input.GetKeyDown(KeyCode.Home))
        {
			sys.app.save();
			Application.Quit();
		}
		
		// Online wait: opponent names appear one per random interval. After the last one appears,
		// the race scene loads.
		if(sys.app.m_network > 0 && sys.app.m_temp_player_name.Count > 0)
		{
			Debug.Log("wait "+ m_player_init_num);
			if(m_player_init_num >= sys.app.m_temp_player_name.Count)
			{
				Application.LoadLevel("loading");
				return;
			}
			else
			{
				if(m_player_init_time > 0)
				{
					m_player_init_time -= Time.deltaTime;
				}
				else
				{
					GameObject player_name = GameObject.Find("net_player_name_"+ m_player_init_num);
					player_name.GetComponent<UILabel>().text = (string)sys.app.m_temp_player_name[m_player_init_num];
					GameObject net = GameObject.Find("name_"+m_player_init_num);
					
					if(m_player_init_num == 0)// 加上自己的图标
					{
						// Slot 0 is the player and uses the selected rider's icon. The other slots
						// get random icons.
						net.transform.FindChild("Sprite (icon)").GetComponent<UISprite>().spriteName = Icon_Names[sys.app.m_select_dir];
					}
					else
					{
						net.transform.FindChild("Sprite (icon)").GetComponent<UISprite>().spriteName = Icon_Names[Random.Range(0,7)];
					}
					
					m_player_init_time = Random.Range(0.2f,1.0f);
					m_player_init_num++;
				}
			}
		}
		else if(m_start_time > 0)
		{
			m_start_time -= Time.deltaTime;
			if(m_start_time < 0)
			{
				Application.LoadLevel("loading");
			}
		}
		
		if(m_select_dir.gameObject.activeSelf)
		{
			update_directer();
			
			// The buy button shows only for a locked selection, and the start and online buttons
			// only for an unlocked one. The bike branch below applies the same rule.
			if((int)sys.app.m_dir[sys.app.m_select_dir] > 0)//判断司机是否解锁
			{
				//解锁状态（由于属于策略代码，所以将逻辑是否买车 ——有风险 提前写）
				if(m_buy_button.gameObject.activeSelf)//如果买车按钮处于打开状态
				{
					m_buy_button.gameObject.SetActive(false);//关闭。
				}
				if(!m_start_button.gameObject.activeSelf)//如果开始游戏按钮处于关闭状态
				{
					m_start_button.gameObject.SetActive(true);//打开
					m_net_button.gameObject.SetActive(true);
				}
			}
			else
			{
				//没解锁
				if(!m_buy_button.gameObject.activeSelf)
				{
					m_buy_button.gameObject.SetActive(true);
				}
				if(m_start_button.gameObject.activeSelf)
				{
					m_start_button.gameObject.SetActive(false);
				}
				if(m_net_button.gameObject.activeSelf)
				{
					m_net_button.gameObject.SetActive(false);
				}
			}
		}
		else if(m_select_moto.gameObject.activeSelf)
		{
			update_moto();
			// show_uplevel runs every frame here so the price reflects upgrades made this frame.
			show_uplevel();
			if((int)sys.app.m_moto[sys.app.m_select_moto] > 0)//判断摩托是否解锁
			{
				//解锁状态（由于属于策略代码，所以将逻辑是否买车 ——有风险 提前写）
				if(m_buy_button.gameObject.activeSelf)//如果买车按钮处于打开状态
				{
					m_buy_button.gameObject.SetActive(false);//关闭。
				}
				
				if(!m_start_button.gameObject.activeSelf)//如果开始游戏按钮处于关闭状态
				{
					m_start_button.gameObject.SetActive(true);//打开
					m_net_button.gameObject.SetActive(true);
				}
			}
			else
			{
				//没解锁
				if(!m_buy_button.gameObject.activeSelf)
				{
					m_buy_button.gameObject.SetActive(true);
				}
				if(m_start_button.gameObject.activeSelf)
				{
					m_start_button.gameObject.SetActive(false);
				}
				if(m_net_button.gameObject.activeSelf)
				{
					m_net_button.gameObject.SetActive(false);
				}
			}
			
		}
		else if(m_select_map.gameObject.activeSelf)
		{
			update_map();
		}
		else if(m_select_net.gameObject.activeSelf)
		{
			update_net();
		}
		
		if(m_gold != sys.app.m_gold)
		{
			m_gold = sys.app.m_gold;
			m_gold_label.text = ":" + m_gold.ToString();
		}

		// A displayed stat is base × (1 + 0.05 × level). Speed 100 at level 3 gives 115, which
		// fills 0.575 of a 200 ceiling. The background bars use level 2 and would fill 0.55.
		int level = (int)sys.app.m_moto[sys.app.m_select_moto];//获取摩托的等级（已改成策划数据）
		float scale_speed =  (m_moto_speed + m_moto_speed * 0.05f * 2 ) / m_max_speed;
		float scale_force =  (m_moto_force + m_moto_force * 0.05f * 2 ) / m_max_force;
		float scale_control =  (m_moto_controllability + m_moto_controllability * 0.05f * 2 ) / m_max_controllability;
		
		//摩托车属性显示的背景
		if(m_speedBg.fillAmount != scale_speed)
		{
			// Each frame closes 5 × deltaTime of the remaining gap, which is about 8% per frame at
			// 60 fps. The bars therefore ease in rather than jump.
			m_speedBg.fillAmount += (scale_speed - m_speedBg.fillAmount) * Time.deltaTime * 5;
		}
		if(m_forceBg.fillAmount != scale_force)
		{
			m_forceBg.fillAmount += (scale_force - m_forceBg.fillAmount) * Time.deltaTime * 5;
		}
		if(m_controllabilityBg.fillAmount != scale_control)
		{
			m_controllabilityBg.fillAmount += (scale_control - m_controllabilityBg.fillAmount) * Time.deltaTime * 5;
		}
		
		//摩托车的属性显示
		scale_speed =  (m_moto_speed + m_moto_speed * 0.05f * level) / m_max_speed;
		scale_force =  (m_moto_force + m_moto_force * 0.05f * level) / m_max_force;
		scale_control =  (m_moto_controllability + m_moto_controllability * 0.05f * level) / m_max_controllability;
		if(m_speed.fillAmount < scale_speed)
		{
			m_speed.fillAmount += (scale_speed - m_speed.fillAmount) * Time.deltaTime * 5;
			m_moto_speed_show += (m_moto_speed + m_moto_speed * 0.05f * level - m_moto_speed_show) * Time.deltaTime * 5;
		}
		if(m_force.fillAmount != scale_force)
		{
			
			m_force.fillAmount += (scale_force - m_force.fillAmount) * Time.deltaTime * 5;
			m_moto_force_show += (m_moto_force + m_moto_force * 0.05f * level - m_moto_force_show) * Time.deltaTime * 5;
		}
		if(m_controllability.fillAmount != scale_control)
		{
			m_controllability.fillAmount += (scale_control - m_controllability.fillAmount) * Time.deltaTime * 5;
			m_moto_controllability_show += (m_moto_controllability + m_moto_controllability * 0.05f * level - m_moto_controllability_show) * Time.deltaTime * 5;
		}
		
		// Dragging the first touch turns the model by the finger's horizontal movement. With no
		// drag, the model spins at 10 degrees per second.
		Vector2 delta = new Vector2(0,0);
		if(Input.touchCount > 0)
		{
			delta = Input.touches[0].deltaPosition;
		}
		if(delta.x != 0)
		{
			Vector3 ea = m_moto_show.transform.localEulerAngles;
			ea.y -= delta.x;
			m_moto_show.transform.localEulerAngles = ea;
		}
		else
		{
			Vector3 ea = m_moto_show.transform.localEulerAngles;
			ea.y -= Time.deltaTime * 10;
			m_moto_show.transform.localEulerAngles = ea;
		}
	}
	
	
	void CloseOpenMap()
	{
		m_single_dialog.SetActive(false);
	}
	
	void CloseAddCoin()
	{
		m_double_dialog.SetActive(false);
	}
	
	void CloseFristPay()
	{
		m_FristPay_dialog.SetActive(false);
	}
	
	/// <summary>
	/// Opens whichever top-up panel fits the payment history, as the purchase paths above do.
	/// </summary>
	void PayCoin()
	{
		if(sys.app.m_firstPay == 0)//第一次付款
		{
			m_FisrtBuyPanel.SetActive(true);
		}
		else
		{
			m_nonFirstBuyPanel.SetActive(true);
		}
	}
	
	void CloseAddCoinPanel()
	{
		m_FisrtBuyPanel.SetActive(false);
	}
	
	void ShowNonFirstPayPanel()
	{
		m_nonFirstBuyPanel.SetActive(true);
	}
	
	public void ShowNonFirstPayBt()
	{
	}
	
	
	void CloseNonFirstPayPanel()
	{
		m_nonFirstBuyPanel.SetActive(false);
	}
	
	public void SetAboutFirstBuy(bool state)
	{
		m_FisrtBuyPanel.SetActive(state);
	}
	
	/// <summary>
	/// Each first-purchase and repeat-purchase option stores its charge code in m_currentJiFeiDian
	/// and passes the same code to doCharge. The codes are 3 to 5 for first purchases and 6 to 8
	/// for repeat purchases.
	/// </summary>
	void FirstBuy1()
	{
		sys.app.m_currentJiFeiDian = 3;
		PaymentSDK.getInstance.doCharge(3);
	}
	
	void FirstBuy2()
	{
		sys.app.m_currentJiFeiDian = 4;
		PaymentSDK.getInstance.doCharge(4);
	}
	
	void FirstBuy3()
	{
		sys.app.m_currentJiFeiDian = 5;
		PaymentSDK.getInstance.doCharge(5);
	}
	
	//非第一次买的界面的显示
	void NonFirstBuy1()
	{
		sys.app.m_currentJiFeiDian = 6;
		PaymentSDK.getInstance.doCharge(6);
	}
	
	void NonFirstBuy2()
	{
		sys.app.m_currentJiFeiDian = 7;
		PaymentSDK.getInstance.doCharge(7);
	}
	
	void NonFirstBuy3()
	{
		sys.app.m_currentJiFeiDian = 8;
		PaymentSDK.getInstance.doCharge(8);
	}
	
	/// <summary>
	/// The dialog closes right after the charge call, without waiting for a result.
	/// </summary>
	void UnlockAllTrack()
	{
		sys.app.m_currentJiFeiDian = 9;
		PaymentSDK.getInstance.doCharge(9);
		m_single_dialog.SetActive(false);
	}
	
	/// <summary>
	/// Buys one stamina point for 800 gold, capped at 10. For example, 4 stamina and 1000 gold
	/// become 5 and 200.
	/// </summary>
	void RecoverOnePointStrength()
	{
		if(sys.app.m_mass == 10)
		{
			return;
		}
		
		if(sys.app.m_gold < 800)
		{
			if(sys.app.m_firstPay == 0)//第一次付款
			{
				m_FisrtBuyPanel.SetActive(true);
			}
			else
			{
				m_nonFirstBuyPanel.SetActive(true);
			}
			return;
		}
		
		sys.app.m_mass ++;
		
		if(sys.app.m_mass >10)
		{
			sys.app.m_mass = 10;
		}
		
		sys.app.m_gold -= 800;
		sys.app.save();
	}
	
	/// <summary>
	/// Does nothing at full stamina. Otherwise it starts charge code 2.
	/// </summary>
	void RecoverAllStrength()
	{
		if(sys.app.m_mass == 10)
		{
			return;
		}
		sys.app.m_currentJiFeiDian = 2;
		PaymentSDK.getInstance.doCharge(2);
	}
	
	void ClickNoviceSpree()
	{
		m_NoviceSpree.SetActive(true);
	}
	
	public void CloseNoviceSpree()
	{
		m_NoviceSpree.SetActive(false);
	}
	
	
	/// <summary>
	/// Starts charge code 1, storing the code first as the other purchases do.
	/// </summary>
	void BuyNoviceSpree()
	{
		
		sys.app.m_currentJiFeiDian = 1;
		PaymentSDK.getInstance.doCharge(1);
	}
}
