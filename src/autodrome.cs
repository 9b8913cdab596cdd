/*
 * Runs one race scene: the per-frame Update sets the race up once, counts down to the start, then
 * tracks rank, lap, speed and minimap markers until the player finishes, and finally fades out and
 * loads the next scene. The first Update call with no pause or shop panel open runs
 * restart_autodrome, which fills m_points, m_motos and m_items from named scene markers and from
 * the map, moto and difficulty tables on sys.app. Index 0 of m_motos is the player's moto, and the
 * steering and item buttons act only on that one. Item counts, gold and controller and sound
 * settings live on sys.app; the use and buy methods change them and call sys.app.save. Awake
 * stores the instance in a static so other scripts can reach it through GetInstance.
 */
using UnityEngine;
using System.Collections;
using System;

public class autodrome : MonoBehaviour {
    /// <summary>
    /// Race clock in seconds. Update advances it only after the countdown and until the player
    /// finishes, and its final value is stored in sys.app.m_now_score.
    /// </summary>
    public float m_time = 0;
	public UILabel m_ranking_label = null;
	public UILabel m_speed_label = null;
	public UILabel m_quan_label = null;
	public UILabel m_time_label = null;
	/// <summary>
	/// Shows the countdown digits, then "GO", then nothing once more than five seconds have passed
	/// since setup.
	/// </summary>
	public UILabel m_start_time_label = null;
    /// <summary>
    /// Speedometer needle; Update sets its z rotation from the player's speed each frame.
    /// </summary>
    public UISprite m_speed_sprite = null;
    public UIPanel m_map_panel = null;
    /// <summary>
    /// Divisor from world x/z to minimap local x/y, so it must not be zero. For example, world x
    /// 200 with size 2 gives a marker x of 100.
    /// </summary>
    public float m_minmap_size = 1.0f;
    /// <summary>
    /// Minimap markers in the same order as m_motos, so entry i tracks m_motos[i]. Update builds
    /// them only when the list is empty, and restart_game and Update index it by moto, so it needs
    /// one entry per moto.
    /// </summary>
    public ArrayList m_unit_points = null;
    /// <summary>
    /// Every item pickup instance that add_item spawned on the track.
    /// </summary>
    public ArrayList m_items = null;
    public UIPanel main_panel = null;
    public UIPanel pause_panel = null;
    public GameObject m_use_bomb;
    public GameObject m_use_missile;
    public GameObject m_use_upspeed;
    public UILabel m_input_label = null;
    public UILabel m_sound_label = null;
    public UIPanel m_back_panel = null;
    public GameObject m_release_boom = null;
    public GameObject m_release_upspeed = null;
    public GameObject m_release_missile = null;
    /// <summary>
    /// One-shot guard: once true, restart_autodrome returns at once, so race setup happens a single
    /// time per scene.
    /// </summary>
    public bool m_restart_autodrome = false;
    /// <summary>
    /// Last rank written to m_ranking_label. It starts at 0, so the first ranking pass always
    /// updates the label. The finish code divides the reward by it.
    /// </summary>
    int m_ranking = 0;
    /// <summary>
    /// Seconds since setup. While it is exactly 0 the minimap markers may be built; below 4 the
    /// countdown runs and the race logic is skipped.
    /// </summary>
    public float m_start_time = 0;
    /// <summary>
    /// Finish timer. A positive value means the player has arrived: Update fades the back panel in
    /// and loads the next scene when it drops below zero.
    /// </summary>
    public float m_end_time = 0;
    /// <summary>
    /// Index 0 is the player's moto, and every steering and item method reads only that entry. The
    /// others are rivals in spawn order.
    /// </summary>
    public System.Collections.Generic.List<GameObject> m_motos = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Track path markers found by name at setup, in numeric order from 01 upward.
    /// </summary>
    public ArrayList m_points = new ArrayList();
    public ArrayList m_star = new ArrayList();
    public UISprite m_left_button = null;
    public UISprite m_right_button = null;
    public GameObject m_cam = null;
    public GameObject m_last = null;
    public UISprite m_not_gold = null;
    public ArrayList m_player_names = new ArrayList();
    public GameObject m_camera_speedline;
    public AudioSource m_mus;
    public AudioSource m_sound;
    public GameObject m_item_shop;
    public GameObject m_firstBuyPanel;
    public GameObject m_nonFirstBuyPanel;
    /// <summary>
    /// Set in Awake, so GetInstance returns null until this component has awoken.
    /// </summary>
    public static autodrome m_autodrome = null;

    public static autodrome GetInstance()
    {
        return m_autodrome;
    }

    public void Awake()
    {
        m_autodrome = this;
    }

    /// <summary>
    /// Writes the target scene name "select" into sys.app before switching to the shared "loading"
    /// scene. The finish path does the same with "account".
    /// </summary>
    public void select_menu()
    {
        sys.app.m_load_name = "select";
        Application.LoadLevel("loading");
    }

    /// <summary>
    /// The camera is looked up by the name "Camera". restart_autodrome later parents it to the
    /// player's moto, so an object with that name must exist.
    /// </summary>
    void Start () {
        m_restart_autodrome = false;
        m_cam = GameObject.Find("Camera");
    }

    /// <summary>
    /// Copies the three stored item counts onto the "Label" child of each item button. Called after
    /// every use or purchase and once during setup.
    /// </summary>
    public void update_item()
    {
        m_use_bomb.transform.FindChild("Label").GetComponent<UILabel>().text = sys.app.m_item_0.ToString();
        m_use_missile.transform.FindChild("Label").GetComponent<UILabel>().text = sys.app.m_item_1.ToString();
        m_use_upspeed.transform.FindChild("Label").GetComponent<UILabel>().text = sys.app.m_item_2.ToString();
    }

    /// <summary>
    /// With no bombs left, opens the item shop instead. Otherwise spends one bomb, tags the
    /// player's moto with item id 2 and fires it, then saves. Ids 1, 2 and 3 match the missile,
    /// boom and speed-up icons in updata_item_icon.
    /// </summary>
    void use_bomb()
    {
        if (sys.app.m_item_0 <= 0)
        {
            m_item_shop.SetActive(true);
            return;
        }
        // The count is taken before release_item runs, so the saved value already reflects the
        // use.
        sys.app.m_item_0--;
        if (sys.app.m_item_0 < 0)
        {
            sys.app.m_item_0 = 0;
            return;
        }
        GameObject set_moto = m_motos[0];
        set_moto.GetComponent<moto>().m_item_id = 2;
        set_moto.GetComponent<moto>().release_item();
        sys.app.save();
        update_item();
    }

    /// <summary>
    /// A bomb costs 200 gold; with 250 gold, a purchase leaves 50 and adds one bomb. When gold is
    /// short, m_firstPay == 0 chooses the first-buy panel and any other value chooses the other
    /// panel. Either panel pauses Update until it is closed.
    /// </summary>
    void BuyBomb()
    {
        if (sys.app.m_gold < 200)
        {
            if (sys.app.m_firstPay == 0)
            {
                m_firstBuyPanel.SetActive(true);
            }
            else
            {
                m_nonFirstBuyPanel.SetActive(true);
            }
        }
        else
        {
            sys.app.m_gold -= 200;
            sys.app.m_item_0++;
            sys.app.save();
            update_item();
        }
    }

    void use_missile()
    {
        if (sys.app.m_item_1 <= 0)
        {
            m_item_shop.SetActive(true);
            return;
        }
        sys.app.m_item_1--;
        if (sys.app.m_item_1 < 0)
        {
            sys.app.m_item_1 = 0;
            return;
        }
        GameObject set_moto = m_motos[0];
        set_moto.GetComponent<moto>().m_item_id = 1;
        set_moto.GetComponent<moto>().release_item();
        sys.app.save();
        update_item();
    }

    /// <summary>
    /// Same flow as BuyBomb, but a missile costs 300 gold and raises m_item_1.
    /// </summary>
    void BuyMissile()
    {
        if (sys.app.m_gold < 300)
        {
            if (sys.app.m_firstPay == 0)
            {
                m_firstBuyPanel.SetActive(true);
            }
            else
            {
                m_nonFirstBuyPanel.SetActive(true);
            }
        }
        else
        {
            sys.app.m_gold -= 300;
            sys.app.m_item_1++;
            sys.app.save();
            update_item();
        }
    }

    void use_upspeed()
    {
        if (sys.app.m_item_2 <= 0)
        {
            m_item_shop.SetActive(true);
            return;
        }
        sys.app.m_item_2--;
        if (sys.app.m_item_2 < 0)
        {
            sys.app.m_item_2 = 0;
            return;
        }
        GameObject set_moto = m_motos[0];
        set_moto.GetComponent<moto>().m_item_id = 3;
        set_moto.GetComponent<moto>().release_item();
        sys.app.save();
        update_item();
    }

    /// <summary>
    /// Same flow as BuyBomb, but a speed-up costs 500 gold and raises m_item_2.
    /// </summary>
    void BuyUpspeed()
    {
        if (sys.app.m_gold < 500)
        {
            if (sys.app.m_firstPay == 0)
            {
                m_firstBuyPanel.SetActive(true);
            }
            else
            {
                m_nonFirstBuyPanel.SetActive(true);
            }
        }
        else
        {
            sys.app.m_gold -= 500;
            sys.app.m_item_2++;
            sys.app.save();
            update_item();
        }
    }

    /// <summary>
    /// Hiding the item shop and the two buy panels lets Update resume, because it returns early
    /// while any of them is active.
    /// </summary>
    void CloseItemShopPanel()
    {
        m_item_shop.SetActive(false);
    }

    void CloseFirstBuyPanel()
    {
        m_firstBuyPanel.SetActive(false);
    }

    void CloseNonFirstBuyPanel()
    {
        m_nonFirstBuyPanel.SetActive(false);
    }

    /// <summary>
    /// Stores the charge code in sys.app.m_currentJiFeiDian and passes the same code to doCharge.
    /// Gold is not credited here. FirstBuy2 and FirstBuy3 differ only in the code, 4 and 5, and all
    /// three close the first-buy panel.
    /// </summary>
    void FirstBuy1()
    {
        sys.app.m_currentJiFeiDian = 3;
        PaymentSDK.getInstance.doCharge(3);
        m_firstBuyPanel.SetActive(false);
    }

    void FirstBuy2()
    {
        sys.app.m_currentJiFeiDian = 4;
        PaymentSDK.getInstance.doCharge(4);
        m_firstBuyPanel.SetActive(false); 
    }

    void FirstBuy3()
    {
        sys.app.m_currentJiFeiDian = 5;
        PaymentSDK.getInstance.doCharge(5);
        m_firstBuyPanel.SetActive(false);
    }

    /// <summary>
    /// Same as FirstBuy1 with codes 6, 7 and 8, except the non-first-buy panel stays open
    /// afterwards.
    /// </summary>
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
    /// Runs every frame. m_controller 1 shows the left and right steering buttons and 0 hides them;
    /// any other value leaves them as they are. Only the left button's state is checked, because
    /// both buttons are always switched together.
    /// </summary>
    void updata_config()
    {
        if (sys.app.m_controller == 1)
        {
            if (!m_left_button.gameObject.activeSelf)
            {
                m_left_button.gameObject.SetActive(true);
                m_right_button.gameObject.SetActive(true);
            }
        }
        if (sys.app.m_controller == 0)
        {
            if (m_left_button.gameObject.activeSelf)
            {
                m_left_button.gameObject.SetActive(false);
                m_right_button.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Steering values on the player's moto: 2 for right, 1 for left and 0 when the button is
    /// released.
    /// </summary>
    void controller_right()
    {
        GameObject set_moto = m_motos[0];
        set_moto.GetComponent<moto>().m_dir = 2;
    }

    void controller_left()
    {
        GameObject set_moto = m_motos[0];
        set_moto.GetComponent<moto>().m_dir = 1;
    }

    void controller_release()
    {
        GameObject set_moto = m_motos[0];
        set_moto.GetComponent<moto>().m_dir = 0;
    }

    /// <summary>
    /// Any positive m_controller becomes 0 and any other value becomes 1, then the steering buttons
    /// are refreshed at once.
    /// </summary>
    public void controller_game()
    {
        if (sys.app.m_controller > 0)
        {
            sys.app.m_controller = 0;
        }
        else
        {
            sys.app.m_controller = 1;
        }
        updata_config();
    }

    /// <summary>
    /// One-time race setup. In order, it resets the speed-up state, prepares the minimap, collects
    /// path points, picks the rival strength factors, spawns a moto at each spawn marker, and
    /// scatters four item clusters on filtered path points.
    /// </summary>
    void restart_autodrome()
    {
        if (m_restart_autodrome)
        {
            return;
        }
        // Resets the static speed-up flag and map state before any moto is created.
        UpSpeed.PlayerSpeedUp = false;
        UpSpeed.self.ChangeMap();
        sys.app.play_mus("");
        update_item();
        updata_config();
        m_restart_autodrome = true;
        // The back panel starts enabled; Update fades its alpha down and disables it once the
        // alpha goes below zero.
        m_back_panel.enabled = true;
        // Fresh lists. With m_unit_points empty, Update builds the minimap markers on the first
        // race frame.
        m_unit_points = new ArrayList();
        m_items = new ArrayList();
        m_motos = new System.Collections.Generic.List<GameObject>();
        m_points = new ArrayList();
        int i = 0;
        // The map table entry for the chosen map supplies every name prefix, the minimap sprite,
        // the rival base moto and the reward used below.
        s_map t_map = sys.app.m_t_map[sys.app.m_select_map] as s_map;
        m_map_panel.transform.GetChild(0).GetComponent<UISprite>().spriteName = t_map.m_minmap;
        // The minimap sprite is scaled to the inner rect of the "map" child's atlas sprite, so its
        // local units match that sprite's pixel size.
        Rect r = m_map_panel.transform.FindChild("map").GetComponent<UISprite>().GetAtlasSprite().inner;
        m_map_panel.transform.GetChild(0).transform.localScale = new Vector3(r.width, r.height, 1);
        {
            // Path marker names are the prefix plus a two-digit index starting at 1: prefix "P"
            // gives "P01" to "P09", then "P10". The scan stops at the first missing name, so
            // numbering must have no gaps.
            while (true)
            {
                i++;
                string name;
                if (i < 10)
                {
                    name = t_map.m_point + "0" + i;
                }
                else
                {
                    name = t_map.m_point + i;
                }
                GameObject p = GameObject.Find(name);
                if (p != null)
                {
                    m_points.Add(p);
                }
                else
                {
                    break;
                }
            }
        }
        m_start_time = 0;
        m_end_time = 0;
        i = 0;
        ArrayList t_battle_level = new ArrayList();
        ArrayList player_list = new ArrayList();
        ArrayList out_list = new ArrayList();
        ArrayList points_order_list = new ArrayList();
        // m_network 0 is the offline race. There, a top star count of 3 or more on this map
        // switches rivals to random factors that climb with m_nandu; otherwise the map's fixed
        // performance list is used.
        if (sys.app.m_network == 0)
        {
            if ((int)sys.app.m_top_star[sys.app.m_select_map] >= 3)
            {
                // Ten factors between 0.8+0.005n and 1+0.005n, where n is m_nandu. For n = 4 the
                // range is 0.82 to 1.02.
                for (int j = 0; j < 10; j++)
                {
                    t_battle_level.Add(UnityEngine.Random.Range(0.8f + (0.005f * sys.app.m_nandu), 1f + (0.005f * sys.app.m_nandu)));
                }
                // Difficulty rises by one per race, capped at 20, so the factor range tops out at
                // 0.9 to 1.1.
                sys.app.m_nandu++;
                if (sys.app.m_nandu > 20)
                {
                    sys.app.m_nandu = 20;
                }
            }
            else
            {
                // Entry j later scales rival j+1, so the list needs at least as many entries as
                // there are rivals.
                for (int j = 0; j < t_map.m_performance.Count; j++)
                {
                    t_battle_level.Add((float)t_map.m_performance[j]);
                }
            }
        }
        else
        {
            // Spawn indexes 0 to 5, drawn without repeats below so network-mode starting slots are
            // shuffled.
            for (int j = 0; j < 6; j++)
            {
                points_order_list.Add(j);
            }
            // Weighted pool of director indexes: value j-1 appears 1000/j times, that is 0×1000,
            // 1×500, 2×333, 3×250 and 4×200. Lower indexes are therefore far more likely when
            // drawn below.
            for (int j = 1; j < 6; j++)
            {
                for (int k = 0; k < (1000 / j); k++)
                {
                    out_list.Add(j - 1);
                }
            }
            // Network modes 1, 2 and 3 allow moto templates 0 to 3, 0 to 4 and 0 to 6; any other
            // mode allows only template 0.
            int out_j = 0;
            if (sys.app.m_network == 1)
            {
                out_j = 3;
            }
            if (sys.app.m_network == 2)
            {
                out_j = 4;
            }
            if (sys.app.m_network == 3)
            {
                out_j = 6;
            }
            // Each template j is added as many times as the "player_level_j" common value says.
            // int.Parse throws if that value is not an integer.
            for (int j = 0; j <= out_j; j++)
            {
                for (int k = 0; k < int.Parse(sys.app.m_commons["player_level_" + j]); k++)
                {
                    if (j == 4)
                    {
                        player_list.Add(4);
                    }
                    else
                    {
                        player_list.Add(j);
                    }
                }
            }
        }
        // Seeds from the current wall-clock second, 0 to 59, so races started within the same
        // second of different minutes share a seed.
        UnityEngine.Random.seed = DateTime.Now.Second;
        // Spawns one moto per iteration until no spawn marker is found. In network mode the first
        // six iterations take a random unused index 0 to 5 instead of i.
        while (true)
        {
            GameObject spawn = GameObject.Find(t_map.m_swa + i);
            if ((sys.app.m_network > 0) && (points_order_list.Count > 0))
            {
                int rndp = UnityEngine.Random.Range(0, points_order_list.Count);
                spawn = GameObject.Find(t_map.m_swa + (int)points_order_list[rndp]);
                points_order_list.RemoveAt(rndp);
            }
            // Rival template when top stars are below 3: motos 1 and 2 use the map's npc moto,
            // motos 3 and 4 use the next one, and later ones use the one after that. Otherwise the
            // template is random in 0 to m_select_moto+2.
            int t_game_moto = 0;
            if ((int)sys.app.m_top_star[sys.app.m_select_map] < 3)
            {
                if ((i == 1) || (i == 2))
                {
                    t_game_moto = t_map.m_npc_moto;
                }
                else if ((i == 3) || (i == 4))
                {
                    t_game_moto = t_map.m_npc_moto + 1;
                }
                else
                {
                    t_game_moto = t_map.m_npc_moto + 2;
                }
            }
            else
            {
                t_game_moto = UnityEngine.Random.Range(0, (sys.app.m_select_moto + 3));
            }
            // Wraps into the seven templates. For example, npc moto 5 for moto 5 gives 7, which
            // becomes 0.
            t_game_moto = t_game_moto % 7;
            // The player always rides the selected moto, and the "qizi" minimap marker is put at
            // the spawn's x/z divided by m_minmap_size.
            if (i == 0)
            {
                t_game_moto = sys.app.m_select_moto;
                Transform player_ui = m_map_panel.transform.FindChild("qizi");
                player_ui.transform.localPosition = new Vector3(spawn.transform.position.x / m_minmap_size,
                                                        spawn.transform.position.z / m_minmap_size, 0);
            }
            print(t_game_moto);
            s_moto t_moto = sys.app.m_t_moto[t_game_moto] as s_moto;
            GameObject prefab = Resources.Load("moto/moto_out") as GameObject;
            // A missing spawn marker ends the loop, so the number of motos equals the number of
            // spawn markers found in sequence.
            if (spawn == null)
            {
                Debug.Log("摩托创建" + i);
                break;
            }
            // Spawn markers are hidden once used so they are not drawn during the race.
            spawn.renderer.enabled = false;
            GameObject set_moto = Instantiate(prefab,
                                         spawn.transform.position,
                                        spawn.transform.localRotation) as GameObject;
            m_motos.Add(set_moto);
            set_moto.name = "player" + i;
            // restart_moto runs before any stats or ids are assigned, so the values set afterwards
            // are not reset by it.
            set_moto.GetComponent<moto>().restart_moto();
            set_moto.GetComponent<moto>().m_player_id = i;
            if (i == 0)
            {
                // Player stats scale with the stored upgrade level. Max speed is changed only at
                // level 1 or higher and grows 8% per level above 1; controllability and force grow
                // 5% per level. At level 3, base speed 50 becomes 58 and controllability 10
                // becomes 11.5.
                int moto_level = (int)sys.app.m_moto[sys.app.m_select_moto];
                m_cam.transform.parent = set_moto.transform;
                set_moto.GetComponent<moto>().m_auto = false;
                if (moto_level >= 1)
                {
                    // The camera becomes a child of the player's moto so it follows it.
                    set_moto.GetComponent<moto>().m_max_speed = t_moto.m_speed + (t_moto.m_speed * 0.08f * (moto_level - 1));
                }
                set_moto.GetComponent<moto>().m_controllability = t_moto.m_controllability + (t_moto.m_controllability * 0.05f * moto_level);
                set_moto.GetComponent<moto>().m_force = t_moto.m_force + (t_moto.m_force * 0.05f * moto_level);
                set_moto.GetComponent<moto>().m_camera = m_cam;
                set_moto.GetComponent<moto>().set_moto(t_moto.m_name);
                set_moto.GetComponent<moto>().set_directer(sys.app.m_select_dir, t_moto.m_anim);
            }
            else if (sys.app.m_network == 0)
            {
                set_moto.GetComponent<moto>().set_moto(t_moto.m_name);
                set_moto.GetComponent<moto>().set_directer(UnityEngine.Random.Range(0, 7), t_moto.m_anim);
                if ((int)sys.app.m_top_star[sys.app.m_select_map] < 3)
                {
                    t_moto = sys.app.m_t_moto[t_map.m_npc_moto] as s_moto;
                }
                else
                {
                    t_moto = sys.app.m_t_moto[t_map.m_npc_moto] as s_moto;
                }
                set_moto.GetComponent<moto>().m_auto = true;
                // Rival i reads entry i-1, so rival 1 uses the first factor.
                float t_par = (float)t_battle_level[i-1];
                print("moto.speed" + t_moto.m_speed);
                print("_par"+t_par);
                set_moto.GetComponent<moto>().m_controllability = t_moto.m_controllability * t_par;
                set_moto.GetComponent<moto>().m_max_speed = t_moto.m_speed * t_par;
                set_moto.GetComponent<moto>().m_force = t_moto.m_force * t_par;
            }
            else
            {
                int rndpl = UnityEngine.Random.Range(0,player_list.Count);
                int rndol = UnityEngine.Random.Range(0, out_list.Count);
                int tpl = (int)player_list[rndpl];
                int tol = (int)out_list[rndol];
                player_list.RemoveAt(rndpl);
                out_list.RemoveAt(rndol);
                Debug.Log("W   :    "+sys.app.m_t_moto.Count);
                t_moto = sys.app.m_t_moto[tpl] as s_moto;
                // Network modes 1, 2 and 3 scale all three stats by a random factor of 0.9 to
                // 1.05, 1.0 to 1.1 and 1.05 to 1.2; any other mode leaves them unscaled. A
                // floating name label showing m_temp_player_name[i] follows each such rival.
                float t_par = 1;
                if (sys.app.m_network == 1)
                {
                    t_par = UnityEngine.Random.Range(0.9f, 1.05f);
                }
                if (sys.app.m_network == 2)
                {
                    t_par = UnityEngine.Random.Range(1.0f, 1.1f);
                }
                if (sys.app.m_network == 3)
                {
                    t_par = UnityEngine.Random.Range(1.05f, 1.2f);
                }
                set_moto.GetComponent<moto>().m_max_speed = t_moto.m_speed * t_par;
                set_moto.GetComponent<moto>().m_controllability = t_moto.m_controllability * t_par;
                set_moto.GetComponent<moto>().m_force = t_moto.m_force * t_par;
                set_moto.GetComponent<moto>().set_moto(t_moto.m_name);
                set_moto.GetComponent<moto>().set_directer(tol, t_moto.m_anim);
                if (i > 0)
                {
                    GameObject player_name = Resources.Load("ui/player_name") as GameObject;
                    GameObject out_player_name =  Instantiate(player_name,
                                         spawn.transform.position,
                                        spawn.transform.localRotation) as GameObject;
                    out_player_name.GetComponent<player_name>().m_moto = set_moto;
                    out_player_name.GetComponent<player_name>().m_Camera = m_cam;
                    out_player_name.GetComponent<player_name>().m_name= (string)sys.app.m_temp_player_name[i];
                }
            }
            i++;
        }
        // Second scan over the same path markers: they are hidden and copied into t_temp, the
        // candidate list for item placement.
        i = 0;
        ArrayList t_temp = new ArrayList();
        while (true)
        {
            i++;
            string name;
            if (i < 10)
            {
                name = t_map.m_point + "0" + i;
            }
            else
            {
                name = t_map.m_point + i;
            }
            GameObject p = GameObject.Find(name);
            if (p != null)
            {
                p.renderer.enabled = false;
                t_temp.Add(p);
            }
            else
            {
                break;
            }
        }
        // Each map name drops runs of candidates. Repeating RemoveAt(k) n times removes n
        // consecutive entries, because later entries shift down. Later indexes refer to the
        // already shortened list: for sd_c003, four removals at 5 drop original entries 5 to 8,
        // and five at 23 then drop original entries 27 to 31.
        if (t_map.m_name == "sd_c003")
        {
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(5);
            }
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(23);
            }
        }
        else if (t_map.m_name == "sd_a001")
        {
            // Three removals at 15 drop original entries 15 to 17. The next two at 34 drop
            // original entries 37 and 38.
            t_temp.RemoveAt(15);
            t_temp.RemoveAt(15);
            t_temp.RemoveAt(15);
            t_temp.RemoveAt(34);
            t_temp.RemoveAt(34);
        }
        else if (t_map.m_name == "sd_b002")
        {
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(4);
            }
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(6);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(16);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(25);
            }
            for (int j = 0; j < 6; j++)
            {
                t_temp.RemoveAt(33);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(35);
            }
        }
        else if (t_map.m_name == "sd_z007")
        {
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(28);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(68);
            }
        }
        else if (t_map.m_name == "sd_z010")
        {
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(4);
            }
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(21);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(37);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(47);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(49);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(52);
            }
        }
        else if (t_map.m_name == "sd_z001")
        {
            for (int j = 0; j < 6; j++)
            {
                t_temp.RemoveAt(17);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(28);
            }
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(55);
            }
        }
        else if (t_map.m_name == "sd_z004")
        {
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(5);
            }
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(22);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(31);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(54);
            }
        }
        else if (t_map.m_name == "sd_z009")
        {
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(20);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(40);
            }
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(44);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(61);
            }
        }
        else if (t_map.m_name == "sd_z002")
        {
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(8);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(19);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(29);
            }
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(32);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(39);
            }
            for (int j = 0; j < 6; j++)
            {
                t_temp.RemoveAt(56);
            }
        }
        else if (t_map.m_name == "sd_z005")
        {
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(15);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(20);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(54);
            }
        }
        else if (t_map.m_name == "sd_z006")
        {
            for (int j = 0; j < 8; j++)
            {
                t_temp.RemoveAt(17);
            }
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(37);
            }
        }
        else if (t_map.m_name == "sd_z003")
        {
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(17);
            }
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(41);
            }
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(46);
            }
        }
        else if (t_map.m_name == "sd_z008")
        {
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(4);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(10);
            }
            for (int j = 0; j < 13; j++)
            {
                t_temp.RemoveAt(21);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(34);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(58);
            }
        }
        else if (t_map.m_name == "sd_f006")
        {
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(8);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(21);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(28);
            }
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(33);
            }
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(42);
            }
        }
        else if (t_map.m_name == "sd_e005")
        {
            for (int j = 0; j < 4; j++)
            {
                t_temp.RemoveAt(10);
            }
            t_temp.RemoveAt(21);
            for (int j = 0; j < 2; j++)
            {
                t_temp.RemoveAt(24);
            }
            for (int j = 0; j < 7; j++)
            {
                t_temp.RemoveAt(39);
            }
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(48);
            }
        }
        else if (t_map.m_name == "sd_f007")
        {
            for (int j = 0; j < 6; j++)
            {
                t_temp.RemoveAt(7);
            }
            for (int j = 0; j < 3; j++)
            {
                t_temp.RemoveAt(20);
            }
            for (int j = 0; j < 6; j++)
            {
                t_temp.RemoveAt(26);
            }
            for (int j = 0; j < 2; j++)
            {
                t_temp.RemoveAt(31);
            }
            for (int j = 0; j < 5; j++)
            {
                t_temp.RemoveAt(44);
            }
            t_temp.RemoveAt(52);
        }
        // Four clusters are placed. Each picks a candidate index from 5 up to Count-4, so the
        // first five and the last three candidates never get items.
        for (int j = 0; j < 4; j++)
        {
            int rd = UnityEngine.Random.Range(5, t_temp.Count - 3);
            GameObject p = t_temp[rd] as GameObject;
            // A roll of 1 gives a missile, 2 a boom and 3 a speed-up, while 4 to 6 all give the
            // question-mark item, so half of the clusters are question marks.
            int rdit = UnityEngine.Random.Range(1, 7);
            Debug.Log("道具创建" + rd);
            GameObject item_prefab = null;
            p.transform.localEulerAngles = new Vector3(0, 0, 0);
            if (rdit == 1)
            {
                item_prefab = Resources.Load("unit/item_missile") as GameObject;
            }
            else if (rdit == 2)
            {
                item_prefab = Resources.Load("unit/item_boom") as GameObject;
            }
            else if (rdit == 3)
            {
                item_prefab = Resources.Load("unit/item_speedup") as GameObject;
            }
            else if (rdit > 3)
            {
                item_prefab = Resources.Load("unit/item_wenhao") as GameObject;
            }
            // Five copies are spread diagonally across the point, 2.5 apart in world x and z, from
            // -5 to +5.
            Vector3 pos0 = new Vector3(-5, 0, -5);
            add_item(pos0, item_prefab, p);
            Debug.Log("道具创建" + rdit);
            Vector3 pos1 = new Vector3(-2.5f, 0, -2.5f);
            add_item(pos1, item_prefab, p);
            Debug.Log("道具创建" + rdit);
            Vector3 pos2 = new Vector3(0, 0, 0);
            add_item(pos2, item_prefab, p);
            Debug.Log("道具创建" + rdit);
            Vector3 pos3 = new Vector3(2.5f, 0, 2.5f);
            add_item(pos3, item_prefab, p);
            Debug.Log("道具创建" + rdit);
            Vector3 pos4 = new Vector3(5, 0, 5);
            add_item(pos4, item_prefab, p);
            Debug.Log("道具创建" + rdit);
            // The used point is removed so a later cluster cannot land on it again.
            t_temp.Remove(p);
        }
    }

    /// <summary>
    /// Places one pickup on the ground near a path point. A ray is cast straight down from 10 units
    /// above the point plus the offset; on a hit the item goes 0.1 above the hit, and on a miss no
    /// item is made. Point (100,2,50), offset (-5,0,-5) and ground at y 1.5 give (95,1.6,45).
    /// </summary>
    void add_item(Vector3 _add, GameObject _res, GameObject _object)
    {
        RaycastHit hit;
        Vector3 hit_pos = _object.transform.position;
        hit_pos.y += 10;
        if (Physics.Raycast(hit_pos + _add, new Vector3(0, -1, 0), out hit))
        {
            hit_pos.y = hit.point.y + 0.1f;
            hit_pos += _add;
            GameObject item = Instantiate(_res) as GameObject;
            item.transform.position = hit_pos;
            m_items.Add(item);
        }
    }

    /// <summary>
    /// Fires the item the player's moto has picked up, clears its held item id and hides the
    /// held-item icons.
    /// </summary>
    void release_item()
    {
        GameObject set_moto = m_motos[0];
        set_moto.GetComponent<moto>().ReleaseGetItem();
        set_moto.GetComponent<moto>().m_getItemID = 0;
        updata_item_icon();
    }

    /// <summary>
    /// Shows the icon matching the held item id: 1 missile, 2 boom, 3 speed-up, or none for 0. Any
    /// other id leaves the icons unchanged.
    /// </summary>
    void updata_item_icon()
    {
        GameObject set_moto = m_motos[0];
        if (set_moto.GetComponent<moto>().m_getItemID == 0)
        {
            m_release_missile.SetActive(false);
            m_release_boom.SetActive(false);
            m_release_upspeed.SetActive(false);
        }
        if (set_moto.GetComponent<moto>().m_getItemID == 1)
        {
            m_release_missile.SetActive(true);
            m_release_boom.SetActive(false);
            m_release_upspeed.SetActive(false);
        }
        if (set_moto.GetComponent<moto>().m_getItemID == 2)
        {
            m_release_missile.SetActive(false);
            m_release_boom.SetActive(true);
            m_release_upspeed.SetActive(false);
        }
        if (set_moto.GetComponent<moto>().m_getItemID == 3)
        {
            m_release_missile.SetActive(false);
            m_release_boom.SetActive(false);
            m_release_upspeed.SetActive(true);
        }
    }

    public void sound_show()
    {
    }

    /// <summary>
    /// Toggles the stored sound setting: any positive value becomes 0, anything else becomes 1.
    /// </summary>
    public void sound_game()
    {
        if (sys.app.m_sound > 0)
        {
            sys.app.m_sound = 0;
        }
        else
        {
            sys.app.m_sound = 1;
        }
        sound_show();
    }

    /// <summary>
    /// Pauses the payment SDK and swaps to the pause panel. Update returns early while that panel
    /// is active, so the clock, countdown and ranking stop.
    /// </summary>
    public void pause_game()
    {
        PaymentSDK.getInstance.pause();
        main_panel.gameObject.SetActive(false);
        pause_panel.gameObject.SetActive(true);
    }

    public void return_game()
    {
        main_panel.gameObject.SetActive(true);
        pause_panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the UI, timers and panels, then moves every existing moto back to a spawn. Setting
    /// m_start_time to 0 restarts the countdown, while the existing minimap markers are only moved,
    /// not rebuilt.
    /// </summary>
    public void restart_game()
    {
        sys.app.play_mus("");
        m_use_bomb.gameObject.SetActive(true);
        m_use_missile.gameObject.SetActive(true);
        m_use_upspeed.gameObject.SetActive(true);
        m_time_label.text = sys.app.get_time_text_min(0);
        m_start_time = 0;
        m_time = 0;
        m_start_time_label.text = "3";
        main_panel.gameObject.SetActive(true);
        pause_panel.gameObject.SetActive(false);
        m_item_shop.SetActive(false);
        m_firstBuyPanel.SetActive(false);
        m_nonFirstBuyPanel.SetActive(false);
        // Speed lines are turned off here because Update only turns them on again once displayed
        // speed reaches 100.
        if (m_camera_speedline.activeSelf)
        {
            m_camera_speedline.SetActive(false);
        }
        s_map t_map = sys.app.m_t_map[sys.app.m_select_map] as s_map;
        for (int i = 0; i < m_motos.Count; i++)
        {
            GameObject t_motogo = m_motos[i];
            if (i == 0)
            {
                t_motogo.GetComponent<moto>().m_auto = false;
            }
            // Moto i goes to spawn marker m_swa+i by index, which need not be the shuffled slot it
            // started from in network mode.
            GameObject spawn = GameObject.Find(t_map.m_swa + i);
            t_motogo.transform.position = spawn.transform.position;
            t_motogo.transform.localRotation = spawn.transform.localRotation;
            t_motogo.GetComponent<moto>().restart_moto();
            Debug.Log("restart " + i);
        }
        // Markers are repositioned at once so the minimap matches the new positions before the
        // next race frame.
        for (int i = 0; i < m_motos.Count; i++)
        {
            GameObject temp_unit = m_unit_points[i] as GameObject;
            GameObject temp_moto = m_motos[i];
            Vector3 _set = new Vector3(temp_moto.transform.position.x / m_minmap_size,
                                        temp_moto.transform.position.z / m_minmap_size, 0);
            temp_unit.transform.localPosition = _set;
        }
        updata_item_icon();
    }

    /// <summary>
    /// Per-frame driver. In order: open panels stop it, the one-time setup runs, input is read, the
    /// finish fade runs, the countdown runs, and then the race updates rank, minimap, speed and
    /// lap.
    /// </summary>
    void Update () {
        // The shop's gold label is refreshed before the early returns, so it stays current while
        // the shop is open.
        m_item_shop.transform.FindChild("CoinNum").GetComponent<UILabel>().text = "金币数：" + sys.app.m_gold.ToString();
        if (pause_panel.gameObject.activeSelf)
        {
            return;
        }
        // While any shop or buy panel is open the race does not advance, so the clock and ranking
        // freeze.
        if (m_item_shop.activeSelf || m_firstBuyPanel.activeSelf || m_nonFirstBuyPanel.activeSelf)
        {
            return;
        }
        // Setup is safe to call every frame; its guard makes it run only the first time.
        restart_autodrome();
        updata_item_icon();
        updata_config();
        // Q, W and E fire a missile, a bomb and a speed-up. At most one fires per frame because of
        // the else-if chain.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            use_missile();
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            use_bomb();
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            use_upspeed();
        }
        // On Android, the Escape or Menu key pauses the game.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                pause_game();
            }
        }
        // Finish phase: the back panel fades in at 0.5 per second, reaching full alpha in the same
        // two seconds the timer lasts, then the loading scene opens. The early return skips all
        // race logic meanwhile.
        if (m_end_time > 0)
        {
            m_end_time -= Time.deltaTime;
            if (m_back_panel.alpha < 1)
            {
                m_back_panel.alpha += Time.deltaTime * 0.5f;
                if (!m_back_panel.enabled)
                {
                    m_back_panel.enabled = true;
                }
            }
            if (m_end_time < 0)
            {
                Application.LoadLevel("loading");
            }
            return;
        }
        else
        {
            // Outside the finish phase the back panel fades out at 1 per second and is disabled
            // once its alpha drops below zero.
            if (m_back_panel.alpha > 0)
            {
                m_back_panel.alpha -= Time.deltaTime;
                if (m_back_panel.alpha < 0)
                {
                    m_back_panel.enabled = false;
                }
            }
        }
        // Markers are built only when m_start_time is 0, which is the first race frame after setup
        // or a restart. A null moto stops the loop early and leaves fewer markers.
        if (m_start_time == 0f)
        {
            if (m_unit_points.Count == 0)
            {
                for (int i = 0; i < m_motos.Count; i++)
                {
                    GameObject moto = m_motos[i];
                    if (moto == null)
                    {
                        break;
                    }
                    GameObject t_p;
                    if (i == 0)
                    {
                        t_p = Resources.Load("ui/player_point") as GameObject;
                    }
                    else
                    {
                        t_p = Resources.Load("ui/npc_point") as GameObject;
                    }
                    Vector3 _set = new Vector3(moto.transform.position.x / m_minmap_size,
                                                                  moto.transform.position.z / m_minmap_size, 0);
                    GameObject temp = Instantiate(t_p) as GameObject;
                    temp.transform.parent = m_map_panel.transform;
                    temp.transform.localScale = new Vector3(13, 13, 0);
                    temp.transform.localPosition = _set;
                    // Depth is the moto count minus the index, so the player's marker (index 0)
                    // gets the highest depth. With six motos the depths run from 6 down to 1.
                    temp.GetComponent<UISprite>().depth = m_motos.Count - i;
                    m_unit_points.Add(temp);
                }
            }
        }
        // The time is advanced before the check, so the first frame shows "4". Digits change at
        // each whole second (4, 3, 2, 1), each with its own sound, "GO" appears at 4 s, and the
        // label clears after 5 s. Returning while under 4 keeps the race logic frozen.
        m_start_time += Time.deltaTime;
        if (m_start_time < 4)
        {
            string ss = (4 - (int)m_start_time).ToString();
            if (ss != m_start_time_label.text)
            {
                sys.app.play_sound("sound/car3d_" + ss);
                m_start_time_label.text = ss;
            }
            return;
        }
        else if (m_start_time > 5)
        {
            m_start_time_label.text = "";
        }
        else
        {
            if (m_start_time_label.text != "GO")
            {
                sys.app.play_sound("sound/car3d_start");
                m_start_time_label.text = "GO";
                // At "GO", one of two music tracks is chosen with even odds.
                if (UnityEngine.Random.Range(0, 100) < 50)
                {
                    sys.app.play_mus("sound/mus_0");
                }
                else
                {
                    sys.app.play_mus("sound/mus_1");
                }
            }
        }
        // Race phase: checks for a finish, then works out the rank, minimap markers, speed gauge
        // and lap label for the player.
        if (m_motos.Count > 0)
        {
            int i_ranking = 1;
            Vector3 r_pos = new Vector3();
            GameObject player = m_motos[0];
            // Two arrivals end the race: autopilot takes over and the 2-second finish timer
            // starts. The next frame returns early in the finish branch, so this block runs once.
            if (player.GetComponent<moto>().m_arrive >= 2)
            {
                player.GetComponent<moto>().m_auto = true;
                m_end_time = 2;
                s_map t_map = sys.app.m_t_map[sys.app.m_select_map] as s_map;
                // Uses m_ranking, the rank shown last frame. Rank 1 gets the full reward, rank 2
                // half and rank 3 a third, while worse ranks get nothing. A 300 reward at rank 2
                // gives 150, and the int cast truncates 100/3 to 33.
                float t_game_gold = (float)t_map.m_reward / m_ranking;
                if (m_ranking > 3)
                {
                    t_game_gold = 0;
                }
                // Network races replace a top-three reward with the common value
                // "net_reward_<mode>_<rank>", such as net_reward_2_1.
                if (sys.app.m_network > 0)
                {
                    if (m_ranking <= 3)
                    {
                        string out_string = "net_reward_" + sys.app.m_network + "_" + m_ranking;
                        Debug.Log(out_string);
                        t_game_gold = int.Parse(sys.app.m_commons[out_string]);
                    }
                }
                sys.app.m_now_gold = (int)t_game_gold;       //获得的金币
                sys.app.m_now_score = m_time;        //所用时间
                sys.app.m_now_ranking = m_ranking;
                sys.app.m_load_name = "account";
            }
            else
            {
                // The clock runs only until the player finishes, and the label is refreshed every
                // race frame.
                m_time += Time.deltaTime;
                m_time_label.text = sys.app.get_time_text_min(m_time);
            }
            // Rank is 1 plus the number of rivals ahead. A rival is ahead if it has more laps, or
            // the same lap and a higher path point, or the same point and is closer to its target.
            // If the player is on lap 1 at point 10, a rival at point 12 and one at point 10 that
            // is closer to its target both count, giving rank 3.
            for (int i = 1; i < m_motos.Count; i++)
            {
                GameObject rival = m_motos[i];
                if (rival.GetComponent<moto>().m_count > player.GetComponent<moto>().m_count)
                {
                    i_ranking++;
                }
                else if (rival.GetComponent<moto>().m_count == player.GetComponent<moto>().m_count)
                {
                    if (rival.GetComponent<moto>().m_point_id > player.GetComponent<moto>().m_point_id)
                    {
                        i_ranking++;
                    }
                    else if (rival.GetComponent<moto>().m_point_id == player.GetComponent<moto>().m_point_id)
                    {
                        // Distance to each moto's next target decides a tie on the same point.
                        // Equal distances do not count the rival as ahead.
                        r_pos = player.GetComponent<moto>().m_target_pos - player.GetComponent<moto>().transform.position;
                        float st_00 = r_pos.magnitude;
                        r_pos = rival.GetComponent<moto>().m_target_pos - rival.GetComponent<moto>().transform.position;
                        float st_01 = r_pos.magnitude;
                        if (st_00 > st_01)
                        {
                            i_ranking++;
                        }
                    }
                }
            }
            // Each marker follows its moto at world x/z over m_minmap_size, matched by index.
            for (int i = 0; i < m_motos.Count; i++)
            {
                GameObject point = m_unit_points[i] as GameObject;
                GameObject moto = m_motos[i];
                Vector3 _set = new Vector3(moto.transform.position.x / m_minmap_size,
                                            moto.transform.position.z / m_minmap_size, 0);
                point.transform.localPosition = _set;
            }
            float temp_own_speed = player.GetComponent<moto>().m_speed;
            float temp_own_maxspeed = player.GetComponent<moto>().m_max_speed;
            // The needle angle is -36 at rest and -222.67 at max speed (-280/1.5 - 36). The clamp
            // to -318 applies only above about 1.51 times max speed.
            float ry = -280 * (temp_own_speed / (temp_own_maxspeed * 1.5f)) - 36;
            if (ry < -318)
            {
                ry = -318;
            }
            m_speed_sprite.transform.localEulerAngles = new Vector3(0, 0, ry);
            // Shown speed is the raw speed doubled and truncated, so speed lines turn on at a raw
            // speed of 50. The activeSelf checks avoid calling SetActive every frame.
            int speed_kmh = (int)(temp_own_speed * 2);
            if (m_camera_speedline.activeSelf && speed_kmh < 100)
            {
                m_camera_speedline.SetActive(false);
            }
            if (!m_camera_speedline.activeSelf && speed_kmh >= 100)
            {
                m_camera_speedline.SetActive(true);
            }
            m_speed_label.text = speed_kmh.ToString() + "KM/H";
            // Shows the current lap out of 2. After the second arrival it stays at its last value.
            if (player.GetComponent<moto>().m_arrive < 2)
            {
                m_quan_label.text = (player.GetComponent<moto>().m_arrive + 1).ToString() + "/2";
            }
            // The rank label is rewritten only when the rank changes, and m_ranking keeps the
            // value the finish reward will use.
            if (m_ranking != i_ranking)
            {
                m_ranking = i_ranking;
                m_ranking_label.text = m_ranking.ToString();
            }
        }
	}
}
