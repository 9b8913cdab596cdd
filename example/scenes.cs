/*
 * Registers a builder for each scene name, then builds every prefab once, so that Engine.Start or
 * a level load can lay out a scene and Resources.Load can hand out prefabs. Each scene builder
 * creates the objects and attaches the game's components. It fills their public fields directly,
 * before anything runs. Engine runs builders with waking suspended and wakes the root objects only
 * afterwards, so these fields are already set when Awake and Start run. Many panels are created
 * inactive and are skipped when the scene wakes. Every race track name shares the one ring track
 * built by race.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The engine's part: builds each scene with the objects, components and links the scripts look
/// up, and registers the prefabs they load. Art is left out: placeholders stand in its place.
/// </summary>
public static class scenes
{
	/// <summary>
	/// Number of wall segment pairs and of waypoints around the ring. Each step covers 360/96 =
	/// 3.75 degrees, and the waypoint names take two digits, way01 to way96.
	/// </summary>
	const int m_way_num = 96;
	/// <summary>
	/// Radius of the road's centre line. The walls sit 10.5 to either side, so the road spans
	/// radius 139.5 to 160.5.
	/// </summary>
	const float m_radius = 150;

	public static void register()
	{
		// Names map to builders, and a later AddScene with the same name replaces the builder. A
		// level load that names a scene never added only logs the failure and builds nothing.
		Engine.AddScene("boot", boot);
		Engine.AddScene("loading", loading);
		Engine.AddScene("login", login);
		Engine.AddScene("select", select);
		Engine.AddScene("account", account);
		Engine.AddScene("PaymentUnityDemo", payment_demo);
		// All sixteen track names get the same race builder, so every map loads the same ring.
		foreach (string name in new string[] { "sd_c003", "sd_a001", "sd_b002", "sd_z007", "sd_z010", "sd_z001", "sd_z004", "sd_z009",
			"sd_z002", "sd_z005", "sd_z006", "sd_z003", "sd_z008", "sd_f006", "sd_e005", "sd_f007" })
			Engine.AddScene(name, race);
		// Prefabs are built here, once, after the scenes are registered. Each is kept out of every
		// scene until it is cloned.
		prefabs();
	}

	/// <summary>
	/// Creates a named object, parents it when parent is not null, and sets the object's own active
	/// flag.
	/// </summary>
	static GameObject add(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Same as add, but returns the one component added to the new object.
	/// </summary>
	static T add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
	{
		return add(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Adds a box collider in the object's local space. trigger true makes it a trigger, false a
	/// solid collider.
	/// </summary>
	static BoxCollider box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	// A sprite whose art is a placeholder text.
	static UISprite sprite(string name, GameObject parent, string text)
	{
		UISprite sprite = add<UISprite>(name, parent);
		sprite.gameObject.AddComponent<UILabel>().text = text;
		return sprite;
	}

	/// <summary>
	/// Each renderer gets its own fresh material, so changing the offsets or textures on one leaves
	/// the others as they are.
	/// </summary>
	static Renderer renderer(GameObject go)
	{
		Renderer r = go.AddComponent<Renderer>();
		r.material = new Material();
		return r;
	}

	/// <summary>
	/// Makes count sibling objects named name0 to name(count-1), for example day_0 to day_6 when
	/// count is 7.
	/// </summary>
	static GameObject[] list(string name, int count, GameObject parent, bool active = true)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++)
			all[i] = add(name + i, parent, active);
		return all;
	}

	/// <summary>
	/// The boot scene holds only main_game, with two separate AudioSources assigned to m_play_sound
	/// and m_play_mus.
	/// </summary>
	static void boot()
	{
		GameObject go = add("main_game", null);
		main_game game = go.AddComponent<main_game>();
		game.m_play_sound = go.AddComponent<AudioSource>();
		game.m_play_mus = go.AddComponent<AudioSource>();
	}

	static void loading()
	{
		loading l = add<loading>("loading", null);
		l.m_prograss = add<UISprite>("prograss", l.gameObject);
		l.m_tip = add<UILabel>("tip", l.gameObject);
	}

	static void login()
	{
		login l = add<login>("login", null);
		GameObject go = l.gameObject;
		// Objects created inactive here are skipped when the scene wakes. jifei is active, so
		// JiFei's Awake, which initialises the payment SDK, runs as soon as the scene wakes.
		l.m_seting = add("seting", go, false);
		l.m_net_start = add("net_start", go, false);
		l.m_reward_panel = add("reward_panel", go, false);
		// Seven reward days, day_0 to day_6, each with a UIPanel and a label showing its own
		// object name.
		foreach (GameObject day in list("day_", 7, l.m_reward_panel))
		{
			day.AddComponent<UIPanel>();
			add<UILabel>("label", day).text = day.name;
		}
		l.m_jifei = add("jifei", go);
		l.m_jifei.AddComponent<JiFei>();
		l.m_about = add("about", go, false);
		l.m_settiingButton = add("setting_button", go, false);
		l.m_moreButton = add("more_button", go, false);
		l.m_aboutButton = add("about_button", go, false);
		l.m_player_id = add<UILabel>("player_id", go);
	}

	static void select()
	{
		// The select screen hangs every moto_show field off one root. It holds seven icons, bike
		// models, bike cards and director cards, sixteen maps and three network slots.
		moto_show s = add<moto_show>("moto_show", null);
		GameObject go = s.gameObject;
		s.m_MaxLevel = 5;
		s.m_sound = go.AddComponent<AudioSource>();
		s.Icon_Names = new string[] { "icon_0", "icon_1", "icon_2", "icon_3", "icon_4", "icon_5", "icon_6" };
		s.m_speed = add<UISprite>("speed", go);
		s.m_force = add<UISprite>("force", go);
		s.m_controllability = add<UISprite>("controllability", go);
		s.m_speedBg = add<UISprite>("speed_bg", go);
		s.m_forceBg = add<UISprite>("force_bg", go);
		s.m_controllabilityBg = add<UISprite>("controllability_bg", go);
		s.m_lock = add<UISprite>("lock", go);
		s.m_mass_sprite = add<UISprite>("mass", go);
		s.m_start_game = add<UISprite>("start_game", go);
		s.m_moto_gold = add<UILabel>("moto_gold", go);
		s.m_dir_name = add<UILabel>("dir_name", go);
		s.m_dir_gold = add<UILabel>("dir_gold", go);
		s.m_gold_label = add<UILabel>("gold", go);
		s.m_text_label = add<UILabel>("mass_time", go);
		s.m_player_cont = add<UILabel>("player_cont", go);
		s.m_UpLevel_Coin = add<UILabel>("uplevel_coin", go);
		s.m_buy_button = add("buy_button", go);
		s.m_start_button = add("start_button", go);
		s.m_net_button = add("net_button", go);
		// tip, mask, shop, wait and the dialogs below start inactive, while the other objects
		// start visible.
		s.m_tip = add("tip", go, false);
		s.m_mask = add("mask", go, false);
		s.m_shop = add("shop", go, false);
		s.m_wait = add("wait", go, false);
		s.m_buy_tip = add("buy_tip", go, false);
		s.m_buy_and_start = add("buy_and_start", go);
		s.m_login_panel = add("login_panel", go, false);
		s.m_player_name = add<UILabel>("player_name", s.m_login_panel);
		s.m_Btn_Level = add("btn_level", go);
		s.m_qiyou_dialog = add("qiyou_dialog", go, false);
		s.m_FisrtBuyPanel = add("first_buy_panel", go, false);
		s.m_nonFirstBuyPanel = add("non_first_buy_panel", go, false);
		s.m_single_dialog = add("single_dialog", go, false);
		s.m_double_dialog = add("double_dialog", go, false);
		s.m_FristPay_dialog = add("first_pay_dialog", go, false);
		// Three slots, net_game_0 to net_game_2, stored as an array.
		s.m_netGame = list("net_game_", 3, go);
		s.m_coinSprite = add("coin", go);
		s.m_tiLiYiMan = add("mass_full", go);
		s.m_NoviceSpree = add("novice_spree", go, false);
		s.m_gift = add("gift", go);
		s.m_moto_show = add("moto_model", go);
		// One child per bike model under moto_model, using the same seven names as the unit/
		// prefabs.
		foreach (string name in new string[] { "motuo_p_01", "motuo_p_02", "motuo_p_03", "motuo_p_04", "motuo_z_01", "motuo_z_02", "motuo_z_03" })
			add(name, s.m_moto_show);

		s.m_select_moto = add("select_moto", go);
		foreach (GameObject card in list("select_moto_", 7, s.m_select_moto))
		{
			card.AddComponent<UICheckbox>();
			add<UILabel>("name", card).text = card.name;
		}
		s.m_select_dir = add("select_dir", go);
		// The director previews directer_show_0 to _6 are not stored in any field. They can be
		// reached only through the hierarchy under select_dir.
		list("directer_show_", 7, s.m_select_dir);
		foreach (GameObject card in list("select_dir_", 7, s.m_select_dir))
			card.AddComponent<UICheckbox>();
		s.m_select_map = add("select_map", go);
		// The maps nest as select_map/map_strip/map_grid/map_i, with a SpringPanel on the strip.
		// Each map has a xing child holding star_1 to star_3, plus a lock.
		GameObject strip = add("map_strip", s.m_select_map);
		strip.AddComponent<SpringPanel>();
		GameObject grid = add("map_grid", strip);
		foreach (GameObject map in list("map_", 16, grid))
		{
			map.AddComponent<UIPanel>();
			GameObject xing = add("xing", map);
			for (int i = 1; i <= 3; i++)
				add("star_" + i, xing);
			add("lock", map);
		}
		// The reward labels map_reward_0 to map_reward_2 sit directly under select_map.
		for (int i = 0; i < 3; i++)
			add<UILabel>("map_reward_" + i, s.m_select_map);
		s.m_select_net = add("select_net", go);
		s.m_net_select = add("net_select", s.m_select_net);
		foreach (GameObject net in list("net_", 3, s.m_net_select))
			net.AddComponent<UIPanel>();
		s.m_net_wait = add("net_wait", go, false);
		// Seven waiting slots, each with a label net_player_name_i and an object name_i that holds
		// a sprite named "Sprite (icon)".
		for (int i = 0; i < 7; i++)
		{
			add<UILabel>("net_player_name_" + i, s.m_net_wait);
			add<UISprite>("Sprite (icon)", add("name_" + i, s.m_net_wait));
		}
	}

	static void account()
	{
		account a = add<account>("account", null);
		GameObject go = a.gameObject;
		a.m_account_over = add("account_over", go);
		a.m_ranking_label = add<UILabel>("ranking", a.m_account_over);
		a.m_gold_label = add<UILabel>("gold", a.m_account_over);
		// Xing_L and Xing_B are parallel arrays: index i holds the lit and the dark star sprite
		// for the same position.
		a.Xing_L = new UISprite[3];
		a.Xing_B = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			a.Xing_L[i] = sprite("xing_l_" + i, a.m_account_over, "lit star");
			a.Xing_B[i] = sprite("xing_b_" + i, a.m_account_over, "dark star");
		}
		// The placeholder texts make the result readable in the show command's label list.
		a.Win_true = sprite("win_true", a.m_account_over, "WIN");
		a.Win_false = sprite("win_false", a.m_account_over, "LOSE");
		a.m_account_list = add("account_list", go, false);
		// Eleven result rows, list_1 to list_11, numbered from 1 unlike the list helper. Each row
		// has labels named no, name and sorce.
		for (int k = 1; k <= 11; k++)
		{
			GameObject row = add("list_" + k, a.m_account_list);
			foreach (string name in new string[] { "no", "name", "sorce" })
				add<UILabel>(name, row);
		}
	}

	static void payment_demo()
	{
		// The payment demo scene has a single object, named Main Camera, that carries only
		// PaymentUnityDemo.
		add<PaymentUnityDemo>("Main Camera", null);
	}

	// A point on the ring at this bearing (degrees clockwise from +z) and radius.
	static Vector3 ring(float bearing, float radius, float y)
	{
		// Converts degrees to radians. Bearing 0 gives (0, y, radius) on +z and bearing 90 gives
		// (radius, y, 0) on +x, so bearings grow clockwise when seen from above with y up.
		float b = bearing * Mathf.PI / 180;
		return new Vector3(radius * Mathf.Sin(b), y, radius * Mathf.Cos(b));
	}

	/// <summary>
	/// Creates a root object at the ring point and turns it by the bearing. Its local +z then
	/// points straight out from the centre, and its local x runs along the track.
	/// </summary>
	static GameObject place(string name, float bearing, float radius, float y)
	{
		GameObject go = add(name, null);
		go.transform.position = ring(bearing, radius, y);
		go.transform.localEulerAngles = new Vector3(0, bearing, 0);
		return go;
	}

	// One ring track serves every track name: the road runs clockwise inside a solid outer wall,
	// with an infield inside its inner edge (a marker the bikes' rays see but can drive through),
	// waypoint 01 just past the finish and the grid just before it.
	static void race()
	{
		// The layer number comes from NameToLayer and is shared by the floor and every wall.
		int road = LayerMask.NameToLayer("road");
		GameObject floor = add("floor", null);
		floor.layer = road;
		// A 400 by 400 slab whose top face is at y = 0. The outer walls reach radius about 161,
		// well inside its 200 half-width.
		box(floor, new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400), false);
		for (int i = 0; i < m_way_num; i++)
		{
			// Walls sit half a step between waypoints: for i = 0 the bearing is 1.875 degrees,
			// while way01 is at 0.
			float bearing = 360f * (i + 0.5f) / m_way_num;
			GameObject outer = place("wall_out", bearing, m_radius + 10.5f, 0);
			GameObject inner = place("wall_in", bearing, m_radius - 10.5f, 0);
			outer.layer = inner.layer = road;
			// Each wall is 1 thick along the radius and runs along the track. At radius 160.5, 96
			// pieces share about 1008 units of circumference, 10.5 each, so width 12 overlaps its
			// neighbours. At 139.5 each inner piece gets about 9.1, so width 10 also leaves no
			// gap. Only the outer wall is solid; the inner one is a trigger.
			box(outer, new Vector3(0, 3, 0), new Vector3(12, 6, 1), false);
			box(inner, new Vector3(0, 3, 0), new Vector3(10, 6, 1), true);
			// Waypoints way01 to way96 float 0.8 above the road's centre line, each with a
			// renderer. Using i + 1 makes the numbering start at 01.
			renderer(place("way" + (i + 1).ToString("00"), 360f * i / m_way_num, m_radius, 0.8f));
		}
		// Half a step before way01: -180/96 = -1.875 degrees. The finish therefore lies midway
		// between way96 and way01, and crossing it clockwise leads straight to way01.
		float finish = -180f / m_way_num;
		// The finish box is centred at radius 81 and is 162 long along its local z, which points
		// outward. It therefore spans from the centre to radius 162, covering the whole road and
		// reaching past the outer wall.
		box(place("finish", finish, (m_radius + 12) / 2, 0), new Vector3(0, 1, 0), new Vector3(2, 2, m_radius + 12), true).gameObject.AddComponent<end_trigger>();
		for (int i = 0; i < 6; i++)
		{
			// Grid slots go in pairs, with i / 2 as the row, so the rows stand 4, 12 and 20 units
			// of arc behind the finish. The factor 180 / (pi * 150) converts arc to degrees: for i
			// = 2, 12 units is about 4.58 degrees, giving a bearing of about -6.46. Even slots sit
			// at radius 146, odd slots at 154.
			GameObject start = place("start" + i, finish - (4 + 8 * (i / 2)) * 180 / (Mathf.PI * m_radius), m_radius + (i % 2 == 0 ? -4 : 4), 0.8f);
			// Turning 90 degrees more points local +z along the track in the clockwise direction.
			start.transform.localEulerAngles = new Vector3(0, start.transform.localEulerAngles.y + 90, 0);
			renderer(start);
		}
		// The speed pad sits at step 30 (bearing 112.5) and the speed box at step 60 (bearing
		// 225). Both are 4 long along the track and 20 across it, covering radius 140 to 160. The
		// box carries item id 5, while the item prefabs use ids 1 to 4.
		box(place("speed_pad", 360f * 30 / m_way_num, m_radius, 0), new Vector3(0, 0.5f, 0), new Vector3(4, 1, 20), true).gameObject.AddComponent<add_speed_trigger>();
		GameObject speed_box = box(place("speed_box", 360f * 60 / m_way_num, m_radius, 0), new Vector3(0, 0.5f, 0), new Vector3(4, 1, 20), true).gameObject;
		speed_box.AddComponent<item_trigger>().m_item_id = 5;
		renderer(add("flash", null)).gameObject.AddComponent<TextureFlash>();
		renderer(add("arrow", add("lane", null))).gameObject.AddComponent<TextureOffset>();
		add<Camera>("Camera", null);

		// Single-entry arrays: one material named road, with a normal texture named road and a
		// speed-up texture named road_speed.
		UpSpeed up = add<UpSpeed>("up_speed", null);
		up.MapMaterial = new Material[] { new Material { name = "road" } };
		up.MapTexture_Normal = new Texture[] { new Texture { name = "road" } };
		up.MapTexture_SpeedUp = new Texture[] { new Texture { name = "road_speed" } };

		autodrome a = add<autodrome>("autodrome", null);
		GameObject go = a.gameObject;
		a.m_minmap_size = 2;
		a.m_mus = go.AddComponent<AudioSource>();
		a.m_sound = go.AddComponent<AudioSource>();
		// The HUD lives under main_panel. The pause panel and the item shop below start inactive.
		a.main_panel = add<UIPanel>("main_panel", go);
		GameObject hud = a.main_panel.gameObject;
		a.m_ranking_label = add<UILabel>("ranking", hud);
		a.m_speed_label = add<UILabel>("speed", hud);
		a.m_quan_label = add<UILabel>("lap", hud);
		a.m_time_label = add<UILabel>("time", hud);
		a.m_start_time_label = add<UILabel>("countdown", hud);
		a.m_input_label = add<UILabel>("input", hud);
		a.m_sound_label = add<UILabel>("sound", hud);
		a.m_speed_sprite = add<UISprite>("needle", hud);
		a.m_not_gold = add<UISprite>("not_gold", hud);
		a.m_left_button = add<UISprite>("left", hud);
		a.m_right_button = add<UISprite>("right", hud);
		a.m_map_panel = add<UIPanel>("map_panel", hud);
		add<UISprite>("min_map", a.m_map_panel.gameObject);
		UISprite map = add<UISprite>("map", a.m_map_panel.gameObject);
		// The map sprite gets its own atlas holding one 160 by 160 entry named map, and that entry
		// is added before spriteName names it.
		map.atlas = map.gameObject.AddComponent<UIAtlas>();
		map.atlas.spriteList.Add(new UIAtlas.Sprite { name = "map", inner = new Rect(0, 0, 160, 160) });
		map.spriteName = "map";
		add("qizi", a.m_map_panel.gameObject);
		a.m_use_bomb = add("use_bomb", hud);
		a.m_use_missile = add("use_missile", hud);
		a.m_use_upspeed = add("use_upspeed", hud);
		// Each of the three use buttons gets a child label named Label.
		foreach (GameObject use in new GameObject[] { a.m_use_bomb, a.m_use_missile, a.m_use_upspeed })
			add<UILabel>("Label", use);
		a.m_release_boom = add("release_boom", hud, false);
		a.m_release_upspeed = add("release_upspeed", hud, false);
		a.m_release_missile = add("release_missile", hud, false);
		// The last-lap banner starts hidden. Once active, san counts its m_time down and hides the
		// object again when it reaches 0.
		a.m_last = add("last_lap", hud, false);
		a.m_last.AddComponent<san>();
		a.m_last.AddComponent<UILabel>().text = "LAST LAP";
		a.m_camera_speedline = add("speedline", hud, false);
		a.pause_panel = add<UIPanel>("pause_panel", go, false);
		a.m_back_panel = add<UIPanel>("back_panel", go);
		// The shop object is stored in m_item_shop, and its rmb and gold children are stored on
		// the item_shop component.
		item_shop shop = add<item_shop>("item_shop", go, false);
		a.m_item_shop = shop.gameObject;
		shop.m_rmb = add("rmb", a.m_item_shop);
		shop.m_gold = add("gold", a.m_item_shop);
		add<UILabel>("CoinNum", a.m_item_shop);
		a.m_firstBuyPanel = add("first_buy_panel", go, false);
		a.m_nonFirstBuyPanel = add("non_first_buy_panel", go, false);
	}

	static void prefabs()
	{
		// The moto layer is set on the bike prefab's root only.
		int moto_layer = LayerMask.NameToLayer("moto");
		// Each delegate runs once, straight away inside AddPrefab, and Instantiate later clones
		// the result. In the clone, fields that pointed at the prefab's components are repointed
		// at the clone's own, for example the five AudioSources on moto.
		Engine.AddPrefab("moto/moto_out", delegate
		{
			GameObject go = add("moto_out", null);
			go.layer = moto_layer;
			moto m = go.AddComponent<moto>();
			CharacterController c = go.AddComponent<CharacterController>();
			// A CharacterController for movement, plus a slightly larger 1.2 by 1.2 by 2.4 trigger
			// box around the same centre.
			c.size = new Vector3(1, 1, 2);
			box(go, new Vector3(), new Vector3(1.2f, 1.2f, 2.4f), true);
			m.m_audio_moto_0 = go.AddComponent<AudioSource>();
			m.m_audio_moto_1 = go.AddComponent<AudioSource>();
			m.m_audio_moto_2 = go.AddComponent<AudioSource>();
			m.m_audio_upspeed = go.AddComponent<AudioSource>();
			m.m_audio_release = go.AddComponent<AudioSource>();
			// Builds the hierarchy moto_out/moto_bady/seat.
			add("seat", add("moto_bady", go));
			return go;
		});
		// Seven model prefabs under unit/, each with empty children named speedup, s and w.
		foreach (string name in new string[] { "motuo_p_01", "motuo_p_02", "motuo_p_03", "motuo_p_04", "motuo_z_01", "motuo_z_02", "motuo_z_03" })
		{
			Engine.AddPrefab("unit/" + name, delegate
			{
				GameObject go = add(name, null);
				add("speedup", go);
				add("s", go);
				add("w", go);
				return go;
			});
		}
		for (int i = 1; i <= 7; i++)
		{
			// Seven identical rider prefabs, directer/rider_01 to rider_07, each an Animation with
			// clips named ride_p and ride_z.
			Engine.AddPrefab("directer/rider_0" + i, delegate
			{
				Animation anim = add<Animation>("rider", null);
				anim.AddClip(new AnimationClip(), "ride_p");
				anim.AddClip(new AnimationClip(), "ride_z");
				return anim.gameObject;
			});
		}
		Engine.AddPrefab("ui/player_point", delegate { return add<UISprite>("player_point", null).gameObject; });
		Engine.AddPrefab("ui/npc_point", delegate { return add<UISprite>("npc_point", null).gameObject; });
		Engine.AddPrefab("ui/player_name", delegate
		{
			GameObject go = add("player_name", null);
			go.AddComponent<player_name>();
			go.AddComponent<UILabel>();
			return go;
		});
		// Item ids follow the order from 1: item_missile 1, item_boom 2, item_speedup 3 and
		// item_wenhao 4. id and name are copied on each pass, though the delegate also runs within
		// that same pass inside AddPrefab.
		string[] items = { "item_missile", "item_boom", "item_speedup", "item_wenhao" };
		for (int i = 0; i < items.Length; i++)
		{
			int id = i + 1;
			string name = items[i];
			Engine.AddPrefab("unit/" + name, delegate
			{
				GameObject go = add(name, null);
				box(go, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 2), true);
				go.AddComponent<item_trigger>().m_item_id = id;
				return go;
			});
		}
		// The dropped bomb uses the same 2 by 1 by 2 trigger as the items, with boom_trigger
		// instead of item_trigger.
		Engine.AddPrefab("unit/use_boom", delegate
		{
			GameObject go = add("use_boom", null);
			box(go, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 2), true);
			go.AddComponent<boom_trigger>();
			return go;
		});
		Engine.AddPrefab("unit/missile", delegate { return add<item_missile>("missile", null).gameObject; });
		// An empty object stands in for the explosion.
		Engine.AddPrefab("unit/firexplosion", delegate { return add("firexplosion", null); });
	}
}
