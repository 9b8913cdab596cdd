/*
 * Drives the garage scene through its click handlers and checks the app fields, labels, panels and
 * billing log entries that each handler changes. Each test starts from garage() or boot() and then
 * sets app fields such as m_gold, m_mass or m_moto directly, so a case can be reached without
 * playing up to it. show sends a handler name to the moto_show object. pick also selects a card
 * and then advances one frame before the test reads the screen. Tests that call boot() a second
 * time check what a reload keeps.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class garage_tests : game
{
	static void show(string handler)
	{
		click("moto_show", handler);
	}

	static void pick(string card)
	{
		// select_card takes the card name as its argument, and the frame after it lets per-frame
		// updates run before the asserts.
		click("moto_show", "select_card", card);
		Engine.Frame();
	}

	static string label(string name)
	{
		return find<UILabel>(name).text;
	}

	[Fact]
	public void choosing_a_bike_shows_its_price_lock_model_and_rising_stats()
	{
		garage();
		pick("select_moto_4");
		Assert.Equal(4, app.m_select_moto);
		Assert.Equal("￥6", label("moto_gold"));
		Assert.True(shown("lock"));
		Assert.True(find<UICheckbox>("select_moto_4").isChecked);
		Assert.False(find<UICheckbox>("select_moto_0").isChecked);
		Assert.True(shown("motuo_z_01"));
		Assert.False(shown("motuo_p_01"));
		// The speed bar grows over time rather than jumping: after one second it is larger than
		// before but still at most 0.62.
		float before = find<UISprite>("speed").fillAmount;
		Engine.Run(1);
		float after = find<UISprite>("speed").fillAmount;
		Assert.True(after > before && after <= 62 / 100f);
		// the model spins 10 degrees a second, and a drag turns it
		float yaw = GameObject.Find("moto_model").transform.localEulerAngles.y;
		// One second of spinning at 10 degrees per second from 0 gives -10, which the transform
		// reports as 350.
		Assert.InRange(yaw, 349.5f, 350.5f);
		Engine.Touch(new Vector2(30, 0));
		Engine.Frame();
		// A 30-pixel horizontal drag lowers the yaw by about 30 degrees. Mathf.Repeat folds the
		// difference into 0–360, so a turn that wraps past zero still reads as 30.
		Assert.InRange(Mathf.Repeat(yaw - GameObject.Find("moto_model").transform.localEulerAngles.y, 360), 29.9f, 30.5f);
	}

	[Fact]
	public void uplevel_takes_the_price_stops_past_the_top_and_opens_coin_panels_when_short()
	{
		garage();
		// With 700 gold, one level-up costs 600. Gold drops to 100 and m_moto[0] reads 2.
		app.m_gold = 700;
		show("uplevel_one");
		Assert.Equal(2, (int)app.m_moto[0]);
		Assert.Equal(100, app.m_gold);
		// With too little gold the level stays at 2 and a coin panel opens. Setting m_firstPay to
		// 1 switches it from first_buy_panel to non_first_buy_panel.
		show("uplevel_one");
		Assert.Equal(2, (int)app.m_moto[0]);
		Assert.True(shown("first_buy_panel"));
		app.m_firstPay = 1;
		show("uplevel_one");
		Assert.True(shown("non_first_buy_panel"));
		app.m_gold = 5000;
		// Level 6 is the top. After a frame the cost label reads Max, and a further click takes no
		// gold even with 5000 held.
		app.m_moto[0] = 6;
		Engine.Frame();
		Assert.Equal("Max", label("uplevel_coin"));
		show("uplevel_one");
		Assert.Equal(5000, app.m_gold);
	}

	[Fact]
	public void buying_a_bike_or_rider_with_gold_unlocks_it_and_paid_bikes_go_to_billing()
	{
		garage();
		pick("select_moto_1");
		// While bike 1 is still locked, start_button is hidden.
		Assert.False(shown("start_button"));
		show("buy");
		Assert.True(shown("first_buy_panel"));
		Assert.Equal(0, (int)app.m_moto[1]);
		// Bike 1 costs 300: gold goes from 500 to 200, m_moto[1] goes from 0 to 1, and
		// start_button appears.
		app.m_gold = 500;
		show("buy");
		Engine.Frame();
		Assert.Equal(1, (int)app.m_moto[1]);
		Assert.Equal(200, app.m_gold);
		Assert.True(shown("start_button"));
		pick("select_moto_6");
		// Bike 6 is not sold for gold. buy logs a charge with index 11 and leaves the bike locked.
		show("buy");
		Assert.Contains("PaymentJoy.doCharge 11", Engine.Log);
		Assert.Equal(0, (int)app.m_moto[6]);
		show("show_directer");
		pick("select_dir_1");
		Assert.Equal("Lily", label("dir_name"));
		// On the rider tab, buy acts on m_dir. Rider 1 costs 2000, so 2500 leaves 500.
		app.m_gold = 2500;
		show("buy");
		Assert.Equal(1, (int)app.m_dir[1]);
		Assert.Equal(500, app.m_gold);
		boot();
		Assert.Equal(1, (int)app.m_moto[1]);
		Assert.Equal(1, (int)app.m_dir[1]);
	}

	[Fact]
	public void tabs_and_return()
	{
		garage();
		show("show_directer");
		Assert.True(shown("select_dir") && !shown("select_moto") && !shown("moto_model"));
		// show_net sets m_network to 1. Picking net_2 sets it to 3, gives that card alpha 1 and
		// the others 0.6, and show_map puts it back to 0.
		show("show_net");
		Assert.Equal(1, app.m_network);
		Assert.True(shown("select_net"));
		pick("net_2");
		Assert.Equal(3, app.m_network);
		Assert.Equal(1, find<UIPanel>("net_2").alpha);
		Assert.Equal(0.6f, find<UIPanel>("net_0").alpha);
		show("show_map");
		Assert.Equal(0, app.m_network);
		// The first return goes from the map tab back to the bike tab. The second leaves for the
		// login scene within a second.
		show("click_return");
		Assert.True(shown("select_moto") && !shown("select_map"));
		show("click_return");
		Engine.Run(1);
		Assert.Equal("login", Engine.Scene);
	}

	[Fact]
	public void the_track_strip_shows_stars_locks_rewards_and_a_drag_picks_a_track()
	{
		boot();
		// Two stars on track 0 show star_2 but not star_3. Setting m_autodrome[2] to 1 unlocks
		// map_2, while map_1 stays locked.
		app.m_top_star[0] = 2;
		app.m_autodrome[2] = 1;
		click("login", "single_start");
		Engine.Run(1);
		show("show_map");
		Engine.Frame();
		Assert.True(shown("star_2") && !shown("star_3"));
		GameObject map_2 = GameObject.Find("map_2");
		Assert.False(map_2.transform.Find("lock").gameObject.activeSelf);
		Assert.True(GameObject.Find("map_1").transform.Find("lock").gameObject.activeSelf);
		// Track 0 rewards places 1 to 3 with 600, 300 and 200, which is 600 divided by the place.
		Assert.Equal("600", label("map_reward_0"));
		Assert.Equal("300", label("map_reward_1"));
		Assert.Equal("200", label("map_reward_2"));
		// Dragging the strip 560 to the left selects track 2. Its first-place reward is 800, and
		// the strip settles within one unit of -560.
		program.drag("map_strip", -560);
		Engine.Run(1);
		Assert.Equal(2, app.m_select_map);
		Assert.Equal("800", label("map_reward_0"));
		Assert.InRange(GameObject.Find("map_strip").transform.localPosition.x, -561, -559);
	}

	[Fact]
	public void stamina_bar_timer_and_recovery()
	{
		garage();
		// A stamina of 7 out of 10 fills the bar to 0.7, and a mark 299 seconds ahead shows as
		// 04:59.
		app.m_mass = 7;
		app.m_time = app.get_tick() + 299;
		Engine.Frame();
		Assert.Equal(0.7f, find<UISprite>("mass").fillAmount, 3);
		Assert.Equal("04:59", label("mass_time"));
		Assert.False(shown("mass_full"));
		// With no gold, one stamina point opens the coin panel. With 1000 gold it costs 800,
		// leaving 200 and raising m_mass from 7 to 8.
		show("RecoverOnePointStrength");
		Assert.True(shown("first_buy_panel"));
		app.m_gold = 1000;
		show("RecoverOnePointStrength");
		Assert.Equal(8, app.m_mass);
		Assert.Equal(200, app.m_gold);
		show("RecoverAllStrength");
		Assert.Contains("PaymentJoy.doCharge 2", Engine.Log);
		// Each handler sets m_currentJiFeiDian and logs a charge with that index. BuyNoviceSpree
		// uses 1 and the others use their position plus 2, so FirstBuy1 uses 3 and UnlockAllTrack
		// uses 9.
		string[] handlers = { "BuyNoviceSpree", "FirstBuy1", "FirstBuy2", "FirstBuy3", "NonFirstBuy1", "NonFirstBuy2", "NonFirstBuy3", "UnlockAllTrack" };
		for (int i = 0; i < handlers.Length; i++)
		{
			show(handlers[i]);
			Assert.Equal(i == 0 ? 1 : i + 2, app.m_currentJiFeiDian);
			Assert.Contains("PaymentJoy.doCharge " + app.m_currentJiFeiDian, Engine.Log);
		}
		// Starting charges leaves stamina unchanged, while buy_all_qiyou fills it to 10 and closes
		// the dialog.
		Assert.Equal(8, app.m_mass);
		show("show_qiyou");
		show("buy_all_qiyou");
		Assert.Equal(10, app.m_mass);
		Assert.False(shown("qiyou_dialog"));
	}

	[Fact]
	public void the_name_panel_refuses_without_stamina_or_fee_and_keeps_the_typed_name()
	{
		garage();
		// With no stamina, show_login opens qiyou_dialog instead of the name panel, and no_qiyou
		// closes that dialog.
		app.m_mass = 0;
		show("show_login");
		Assert.True(shown("qiyou_dialog") && !shown("login_panel"));
		show("no_qiyou");
		// With stamina but m_network set to 3, the tier's fee cannot be paid, so the coin panel
		// opens instead.
		app.m_mass = 5;
		app.m_network = 3;
		show("show_login");
		Assert.True(shown("first_buy_panel") && !shown("login_panel"));
		app.m_network = 0;
		show("show_login");
		// The typed name survives hide_login and a reload, where it appears as m_player_id.
		find<UILabel>("player_name").text = "Speedy";
		show("hide_login");
		Assert.False(shown("login_panel"));
		boot();
		Assert.Equal("Speedy", app.m_player_id);
	}

	[Fact]
	public void solo_start_spends_stamina_and_loads_the_chosen_track()
	{
		garage();
		// Starting with no stamina opens qiyou_dialog.
		app.m_mass = 0;
		show("start_game");
		Assert.True(shown("qiyou_dialog"));
		app.m_mass = 10;
		// On track 1, start opens single_dialog and takes no stamina.
		app.m_select_map = 1;
		show("start_game");
		Assert.True(shown("single_dialog"));
		Assert.Equal(10, app.m_mass);
		// On track 0, stamina goes from 10 to 9 and m_time is set about 300 seconds ahead. The
		// mask shows and m_load_name is sd_c003, and the scene passes through loading by 0.2
		// seconds before reaching the track.
		app.m_select_map = 0;
		app.m_time = 0;
		show("start_game");
		Assert.Equal(9, app.m_mass);
		Assert.InRange(app.m_time - app.get_tick(), 299, 300);
		Assert.True(shown("mask"));
		Assert.Equal("sd_c003", app.m_load_name);
		Engine.Run(0.2f);
		Assert.Equal("loading", Engine.Scene);
		Engine.Run(1);
		Assert.Equal("sd_c003", Engine.Scene);
	}

	[Fact]
	public void online_start_pays_the_fee_fills_the_lobby_and_loads_a_track_below_the_tier()
	{
		garage();
		app.m_player_id = "Me";
		app.m_gold = 1000;
		show("show_net");
		// Tier net_1 costs 300, so 1000 gold leaves 700, and the track index drawn is only 0 or 1.
		pick("net_1");
		show("start_game");
		Assert.Equal(700, app.m_gold);
		Assert.InRange(app.m_select_map, 0, 1);
		// The lobby holds 7 distinct names with the player's name first. The HashSet count proves
		// none repeats.
		Assert.Equal(7, app.m_temp_player_name.Count);
		Assert.Equal("Me", app.m_temp_player_name[0]);
		Assert.Equal(7, new System.Collections.Generic.HashSet<object>(app.m_temp_player_name.ToArray()).Count);
		// After 1.1 seconds the first name is shown but the seventh is still blank. Names appear
		// as m_player_init_num counts up to 7, and one frame later loading begins.
		Engine.Run(1.1f);
		Assert.Equal("Me", label("net_player_name_0"));
		Assert.Equal("", label("net_player_name_6"));
		while (moto_show.instance.m_player_init_num < 7)
			Engine.Frame();
		Assert.Equal(app.m_temp_player_name[6], label("net_player_name_6"));
		Engine.Frame();
		Assert.Equal("loading", Engine.Scene);
	}

	[Fact]
	public void novice_pack_shows_once_review_is_written_and_home_saves_and_quits()
	{
		garage();
		// novice_spree shows on the first garage visit. After it is closed and the player leaves
		// and comes back, it stays hidden.
		Assert.True(shown("novice_spree"));
		show("CloseNoviceSpree");
		show("click_return");
		Engine.Run(1);
		click("login", "single_start");
		Engine.Run(1);
		Assert.False(shown("novice_spree"));
		// writer_review creates reward_review.dat under Engine.DataPath.
		show("writer_review");
		Assert.True(File.Exists(Path.Combine(Engine.DataPath, "reward_review.dat")));
		app.m_gold = 4321;
		// The Home key saves and quits, so the reload finds 4321 gold.
		Engine.Press(KeyCode.Home);
		Engine.Frame();
		Assert.True(Engine.Quitted);
		boot();
		Assert.Equal(4321, app.m_gold);
	}
}
