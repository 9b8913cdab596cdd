/*
 * Plays the race scene, from the garage onto a track. It checks the grid setup, the countdown and
 * laps, the steering modes, the three items, pickups, collisions, pause and online rivals. track
 * is the autodrome instance, and bike(i) is the moto on its i-th bike: 0 is the player and 1 to 5
 * are computer bikes. Tests move bikes by setting transform.position and then run a frame so
 * triggers fire. They call go() before anything that needs the race to be running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class race_tests : game
{
	static autodrome track
	{
		get { return autodrome.GetInstance(); }
	}

	static moto bike(int i)
	{
		return track.m_motos[i].GetComponent<moto>();
	}

	static void race_click(string handler)
	{
		click("autodrome", handler);
	}

	// Tilts the phone toward the player's target, as a player would.
	static void steer()
	{
		moto m = bike(0);
		Vector3 d = m.m_target_pos - m.transform.position;
		// Gives the heading to the target from Atan2(x, z), in degrees, minus the bike's yaw.
		// Repeat(ang + 180, 360) - 180 folds this into -180..180, and dividing by 30 gives full
		// tilt at 30 degrees off. For example, 15 degrees gives a tilt of 0.5, while 200 degrees
		// folds to -160 and clamps to -1.
		float ang = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI) - m.transform.localEulerAngles.y;
		Engine.Tilt(Math.Max(-1, Math.Min(1, (Mathf.Repeat(ang + 180, 360) - 180) / 30)));
	}

	// From login through the garage onto the chosen track, where the field is set up.
	static void race()
	{
		garage();
		click("moto_show", "start_game");
		Engine.Run(0.7f);
		// The loaded scene is named after the selected map's m_name.
		Assert.Equal(((s_map)app.m_t_map[app.m_select_map]).m_name, Engine.Scene);
	}

	// Runs the countdown out: "GO".
	static void go()
	{
		// m_start_time counts upward, and GO shows once it reaches 4.
		while (track.m_start_time < 4)
			Engine.Frame();
	}

	[Fact]
	public void offline_setup_places_six_bikes_with_their_stats_dots_and_twenty_items()
	{
		boot();
		// At bike level 3, the player's speed is the table speed times 1.16 and controllability is
		// the table value times 1.15.
		app.m_moto[0] = 3;
		click("login", "single_start");
		Engine.Run(1);
		click("moto_show", "start_game");
		Engine.Run(0.7f);
		Assert.Equal(6, track.m_motos.Count);
		for (int i = 0; i < 6; i++)
		{
			GameObject start = GameObject.Find("start" + i);
			Assert.Equal(0, (bike(i).transform.position - start.transform.position).magnitude, 1);
			// Start markers are hidden, and only bike 0 is not under computer control.
			Assert.False(start.renderer.enabled);
			Assert.Equal(i > 0, bike(i).m_auto);
		}
		s_moto mine = (s_moto)app.m_t_moto[0];
		Assert.Equal(mine.m_speed * 1.16f, bike(0).m_max_speed, 3);
		Assert.Equal(mine.m_controllability * 1.15f, bike(0).m_controllability, 3);
		Assert.Same(GameObject.Find("Camera").transform.parent, bike(0).transform);
		s_map map = (s_map)app.m_t_map[0];
		s_moto npc = (s_moto)app.m_t_moto[map.m_npc_moto];
		// Computer bikes use the map's m_npc_moto speed times m_performance[i - 1].
		for (int i = 1; i < 6; i++)
			Assert.Equal(npc.m_speed * (float)map.m_performance[i - 1], bike(i).m_max_speed, 3);
		Assert.Equal(6, track.m_unit_points.Count);
		// There are six map dots, and the first has depth 6.
		Assert.Equal(6, ((GameObject)track.m_unit_points[0]).GetComponent<UISprite>().depth);
		Assert.Equal(20, track.m_items.Count);
		// each rests 0.1 above the road, or above a pad
		foreach (GameObject item in track.m_items)
			Assert.Contains(Math.Round(item.transform.position.y, 3), new[] { 0.1, 1.1 });
	}

	[Fact]
	public void three_stars_draw_random_rivals_and_raise_nandu()
	{
		boot();
		// Three stars on track 0 raise m_nandu from 4 to 5. Rival speeds are then drawn between
		// 0.82 and 1.02 of the npc speed, with 1e-4 of slack for float error.
		app.m_top_star[0] = 3;
		app.m_nandu = 4;
		click("login", "single_start");
		Engine.Run(1);
		click("moto_show", "start_game");
		Engine.Run(0.7f);
		Assert.Equal(5, app.m_nandu);
		s_moto npc = (s_moto)app.m_t_moto[((s_map)app.m_t_map[0]).m_npc_moto];
		for (int i = 1; i < 6; i++)
			Assert.InRange(bike(i).m_max_speed / npc.m_speed, 0.82f - 1e-4f, 1.02f + 1e-4f);
	}

	[Fact]
	public void a_whole_race_counts_down_runs_two_laps_and_asks_for_the_result()
	{
		race();
		List<string> countdown = new List<string>();
		bool banner = false;
		float lap_one = 0;
		int rivals_laps = 0;
		// The 120-second cap ends the loop if the player never finishes.
		while (Engine.Scene == "sd_c003" && track.m_time < 120)
		{
			steer();
			// arrive is read before the frame. The lap label shows completed laps plus one, capped
			// at 2, so arrive 0 gives 1/2 and arrive 1 or more gives 2/2.
			int arrive = bike(0).m_arrive;
			Engine.Frame();
			if (Engine.Scene != "sd_c003")
				break;
			string digit = track.m_start_time_label.text;
			// Records each change in the countdown label, so the first six entries are the full
			// sequence.
			if (countdown.Count == 0 || countdown[countdown.Count - 1] != digit)
				countdown.Add(digit);
			if (bike(0).m_arrive == 2 && rivals_laps == 0)
			{
				// 99 seeds the minimum over the five rivals' m_count, taken when the player
				// finishes.
				rivals_laps = 99;
				for (int i = 1; i < 6; i++)
					rivals_laps = Math.Min(rivals_laps, bike(i).m_count);
			}
			if (bike(0).m_arrive == 1 && lap_one == 0)
			{
				// The m_last banner is showing when lap one completes, and it must be hidden 2.1
				// seconds later.
				lap_one = track.m_time;
				banner = track.m_last.activeSelf;
			}
			if (lap_one > 0 && track.m_time > lap_one + 2.1f)
				Assert.False(track.m_last.activeSelf);
			if (track.m_start_time > 4)
				Assert.Equal((Math.Min(arrive, 1) + 1) + "/2", track.m_quan_label.text);
		}
		Assert.Equal(new[] { "4", "3", "2", "1", "GO", "" }, countdown.GetRange(0, 6));
		Assert.True(banner);
		// the computer bikes went round by the waypoints too
		Assert.True(rivals_laps >= 1);
		Assert.Equal("loading", Engine.Scene);
		Assert.Equal("account", app.m_load_name);
		Assert.InRange(app.m_now_ranking, 1, 6);
		// Places 1 to 3 earn 600 divided by the place, which is 600, 300 or 200. Places 4 to 6
		// earn 0.
		Assert.Equal(app.m_now_ranking > 3 ? 0 : 600 / app.m_now_ranking, app.m_now_gold);
		Assert.InRange(app.m_now_score, 20, 120);
	}

	[Fact]
	public void the_buttons_mode_turns_the_bike_left_and_right()
	{
		race();
		// controller_game sets m_controller to 1 and shows the arrow buttons. Pressing it again
		// hides them.
		race_click("controller_game");
		Assert.Equal(1, app.m_controller);
		Assert.True(shown("left") && shown("right"));
		go();
		race_click("controller_left");
		Engine.Run(1);
		// Left drives m_rotateSpeed up to m_max, right drives it below -50, and release returns it
		// to 0.
		Assert.True(bike(0).m_rotateSpeed >= bike(0).m_max);
		race_click("controller_right");
		Engine.Run(1);
		Assert.True(bike(0).m_rotateSpeed < -50);
		race_click("controller_release");
		Engine.Run(1);
		Assert.Equal(0, bike(0).m_rotateSpeed);
		race_click("controller_game");
		Assert.False(shown("left"));
	}
	static string stock(GameObject use)
	{
		// Reads the item count from the Label child of an item button.
		return use.transform.FindChild("Label").GetComponent<UILabel>().text;
	}

	[Fact]
	public void a_mine_stops_the_bike_that_runs_onto_it_and_explodes()
	{
		race();
		go();
		Engine.Run(2);
		// the computer bikes go back to the grid, far behind the player, so none runs onto the fresh mine
		for (int i = 1; i < 6; i++)
			bike(i).transform.position = GameObject.Find("start" + i).transform.position;
		race_click("use_bomb");
		Assert.Equal(2, app.m_item_0);
		Assert.Equal("2", stock(track.m_use_bomb));
		GameObject mine = GameObject.Find("use_boom(Clone)");
		// A mine laid by the player carries m_player_id 100.
		Assert.Equal(100, mine.GetComponent<boom_trigger>().m_player_id);
		bike(1).m_speed = 30;
		// Bike 1, moving at 30 and placed 0.8 above the mine, stops dead. The mine is destroyed,
		// which Unity's null comparison detects, and the explosion clears within a second.
		bike(1).transform.position = mine.transform.position + new Vector3(0, 0.8f, 0);
		Engine.Frame();
		Assert.Equal(0, bike(1).m_speed);
		Assert.True(mine == null);
		Assert.True(shown("firexplosion(Clone)"));
		Engine.Run(1);
		Assert.False(shown("firexplosion(Clone)"));
		// With no bombs in stock, use_bomb opens item_shop.
		app.m_item_0 = 0;
		race_click("use_bomb");
		Assert.True(shown("item_shop"));
	}

	[Fact]
	public void a_missile_homes_in_on_the_bike_ahead_and_explodes()
	{
		race();
		Engine.Frame();
		Transform player = bike(0).transform;
		float yaw = player.localEulerAngles.y * Mathf.PI / 180;
		// Places bike 3 20 units ahead along the player's yaw (sin for x, cos for z), with a
		// 1-unit sideways offset.
		bike(3).transform.position = player.position + new Vector3(Mathf.Sin(yaw) * 20 + 1, 0, Mathf.Cos(yaw) * 20);
		race_click("use_missile");
		Assert.Equal(2, app.m_item_1);
		Assert.True(shown("missile(Clone)"));
		// Within half a second the missile is gone, the explosion log entry is written, and the
		// explosion lies within 5 units of bike 3.
		Engine.Run(0.5f);
		Assert.False(shown("missile(Clone)"));
		Assert.Contains("导弹爆炸", Engine.Log);
		Assert.InRange((GameObject.Find("firexplosion(Clone)").transform.position - bike(3).transform.position).magnitude, 0, 5);
	}

	[Fact]
	public void speed_up_boosts_the_bike_swaps_the_track_textures_and_back()
	{
		race();
		go();
		Material road = UpSpeed.self.MapMaterial[0];
		Assert.Equal("road", road.mainTexture.name);
		// Speed-up swaps the road texture to road_speed and gives about 3 seconds of boost. The
		// texture reverts after 3.1 seconds.
		race_click("use_upspeed");
		Assert.Equal(2, app.m_item_2);
		Engine.Frame();
		Assert.Equal("road_speed", road.mainTexture.name);
		Assert.True(bike(0).m_add_speed_time > 2.9f);
		Assert.True(shown("speedup"));
		Engine.Run(3.1f);
		Assert.Equal("road", road.mainTexture.name);
		Assert.False(shown("speedup"));
		// the speed pad, and the item_trigger pad with id 5
		bike(2).transform.position = GameObject.Find("speed_pad").transform.position + new Vector3(0, 0.8f, 0);
		Engine.Frame();
		Assert.Equal(4, bike(2).m_add_speed_time);
		bike(0).transform.position = GameObject.Find("speed_box").transform.position + new Vector3(0, 0.8f, 0);
		Engine.Frame();
		Assert.True(bike(0).m_is_collide_jiasudai);
		Assert.InRange(bike(0).m_add_speed_time, 1.9f, 2);
		Assert.Equal("road_speed", road.mainTexture.name);
	}

	[Fact]
	public void buying_items_with_gold_and_the_item_shop()
	{
		race();
		race_click("BuyBomb");
		Assert.True(shown("first_buy_panel"));
		race_click("CloseFirstBuyPanel");
		app.m_gold = 1000;
		// The three gold purchases use up all 1000 gold, and one missile purchase raises its stock
		// to 4.
		race_click("BuyBomb");
		race_click("BuyMissile");
		race_click("BuyUpspeed");
		Assert.Equal(0, app.m_gold);
		Assert.Equal("4", stock(track.m_use_missile));
		app.m_firstPay = 1;
		race_click("BuyUpspeed");
		Assert.True(shown("non_first_buy_panel"));
		race_click("CloseNonFirstBuyPanel");
		app.m_item_1 = 0;
		// The shop opens on the rmb page, and show_gold switches it to the gold page.
		race_click("use_missile");
		Assert.True(shown("item_shop"));
		Assert.True(shown("rmb") && !shown("gold"));
		click("item_shop", "show_gold");
		Assert.True(shown("gold") && !shown("rmb"));
		app.m_gold = 1200;
		click("item_shop", "gold_buy_missile");
		Assert.Equal(0, app.m_item_1);
		Assert.False(shown("item_shop"));
		// With 1300 gold, gold_buy_missile leaves 100 and a stock of 1.
		app.m_gold = 1300;
		race_click("use_missile");
		click("item_shop", "gold_buy_missile");
		Assert.Equal(1, app.m_item_1);
		Assert.Equal(100, app.m_gold);
		Assert.Equal("1", stock(track.m_use_missile));
	}

	static GameObject item(int id)
	{
		foreach (GameObject go in track.m_items)
		{
			// An id of 0 matches the first item of any kind.
			if (go.GetComponent<item_trigger>().m_item_id == id || id == 0)
				return go;
		}
		return null;
	}

	// The bike runs over the first item, then is put back on its start, clear of the others.
	static void pick_up(int i)
	{
		bike(i).transform.position = item(0).transform.position + new Vector3(0, 0.8f, 0);
		Engine.Frame();
		bike(i).transform.position = GameObject.Find("start" + i).transform.position;
	}

	[Fact]
	public void pickups_give_items_the_player_releases_and_computer_bikes_fire()
	{
		race();
		go();
		pick_up(0);
		int id = bike(0).m_getItemID;
		Assert.InRange(id, 1, 3);
		Engine.Frame();
		// Ids 1 to 3 index the release button shown: missile, boom, upspeed. Index 0 is a blank
		// placeholder.
		Assert.True(shown(new[] { "", "release_missile", "release_boom", "release_upspeed" }[id]));
		race_click("release_item");
		Assert.Equal(0, bike(0).m_getItemID);
		Assert.False(shown("release_missile") || shown("release_boom") || shown("release_upspeed"));
		Assert.True(shown("missile(Clone)") || shown("use_boom(Clone)") || bike(0).m_add_speed_time > 2);
		pick_up(4);
		Assert.InRange(bike(4).m_getItemID, 1, 3);
		// A computer bike holds its item for 5 to 9 seconds before firing it.
		Assert.InRange(bike(4).m_release_time, 5, 9);
		// the computer bike fires it once its release time runs out
		bike(4).m_release_time = 0.05f;
		Engine.Run(0.1f);
		Assert.Equal(0, bike(4).m_getItemID);
	}

	[Fact]
	public void two_bikes_that_touch_stop()
	{
		race();
		go();
		Engine.Run(2);
		// Bike 5 placed 0.5 units from the player stops both bikes in one frame.
		bike(5).transform.position = bike(0).transform.position + new Vector3(0.5f, 0, 0);
		Engine.Frame();
		Assert.Equal(0, bike(0).m_speed);
		Assert.Equal(0, bike(5).m_speed);
	}

	[Fact]
	public void pause_return_restart_sound_keys_and_menu()
	{
		race();
		go();
		Engine.Run(2);
		race_click("pause_game");
		Assert.True(shown("pause_panel") && !shown("main_panel"));
		// While paused, bikes stay in place for a full second. After return_game they move again.
		Vector3 at = bike(1).transform.position;
		Engine.Run(1);
		Assert.Equal(at, bike(1).transform.position);
		race_click("return_game");
		Engine.Run(0.5f);
		Assert.NotEqual(at, bike(1).transform.position);
		// Restart resets the countdown label to 4 and m_start_time to one frame's time, and puts
		// every bike back on its start.
		race_click("restart_game");
		Assert.Equal("4", track.m_start_time_label.text);
		Assert.Equal(Engine.deltaTime, track.m_start_time, 4);
		for (int i = 0; i < 6; i++)
			Assert.Equal(0, (bike(i).transform.position - GameObject.Find("start" + i).transform.position).magnitude, 1);
		race_click("sound_game");
		Assert.Equal(0, app.m_sound);
		race_click("sound_game");
		Assert.Equal(1, app.m_sound);
		Engine.Press(KeyCode.Q);
		Engine.Frame();
		Engine.Press(KeyCode.W);
		Engine.Frame();
		Engine.Press(KeyCode.E);
		Engine.Frame();
		// Keys Q, W and E each use one item, leaving the three stocks summing to 6.
		Assert.Equal(2, app.m_item_0 + app.m_item_1 + app.m_item_2 - 4);
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.True(shown("pause_panel"));
		race_click("select_menu");
		Engine.Run(1);
		Assert.Equal("select", Engine.Scene);
	}

	[Fact]
	public void online_rivals_come_from_the_tier_with_name_tags_following_them()
	{
		for (int tier = 1; tier <= 3; tier++)
		{
			garage();
			app.m_gold = 1000;
			click("moto_show", "show_net");
			click("moto_show", "select_card", "net_" + (tier - 1));
			click("moto_show", "start_game");
			while (Engine.Scene == "select")
				Engine.Frame();
			Engine.Run(0.6f);
			Assert.Equal(6, track.m_motos.Count);
			// Each tier allows bikes 0 up to top, with a speed ratio band: tier 1 uses bikes 0–3
			// at 0.9–1.05, tier 2 uses bikes 0–4 at 1.0–1.1, and tier 3 uses bikes 0–6 at
			// 1.05–1.2. A rival passes if any allowed bike's ratio falls in the band.
			int top = new[] { 0, 3, 4, 6 }[tier];
			float[] low = { 0, 0.9f, 1.0f, 1.05f }, high = { 0, 1.05f, 1.1f, 1.2f };
			for (int i = 1; i < 6; i++)
			{
				float best = 0;
				for (int b = 0; b <= top; b++)
				{
					float k = bike(i).m_max_speed / ((s_moto)app.m_t_moto[b]).m_speed;
					if (k >= low[tier] - 1e-4f && k <= high[tier] + 1e-4f)
						best = 1;
				}
				Assert.Equal(1, best);
			}
			Engine.Frame();
			int tags = 0;
			foreach (GameObject bike_go in track.m_motos)
			{
				foreach (player_name tag in tags_of())
				{
					if (tag.m_moto == bike_go)
					{
						tags++;
						// Five tags, one per rival, each sit 2 units above their bike and show a
						// name from the lobby list.
						Assert.Equal(bike_go.transform.position + new Vector3(0, 2, 0), tag.transform.position);
						Assert.Equal(tag.m_name, tag.GetComponent<UILabel>().text);
						Assert.Contains(tag.m_name, app.m_temp_player_name.ToArray());
					}
				}
			}
			Assert.Equal(5, tags);
		}
	}

	static List<player_name> tags_of()
	{
		List<player_name> tags = new List<player_name>();
		GameObject go;
		// GameObject.Find returns one match, so each tag found is renamed to seen to reach the
		// next one. All names are restored afterwards.
		while ((go = GameObject.Find("player_name(Clone)")) != null)
		{
			tags.Add(go.GetComponent<player_name>());
			go.name = "seen";
		}
		foreach (player_name tag in tags)
			tag.gameObject.name = "player_name(Clone)";
		return tags;
	}

	[Fact]
	public void track_textures_flash_and_scroll_and_the_lane_is_one_of_three()
	{
		race();
		Material flash = GameObject.Find("flash").renderer.material;
		float low = 1, high = -1;
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame();
			float x = flash.GetTextureOffset("_MainTex").x;
			low = Math.Min(low, x);
			high = Math.Max(high, x);
		}
		// Over 60 frames, the flash texture offset swings between about -0.1 and 0.2. The arrow
		// offset falls each frame, and the lane's x is -4, 0 or 4.
		Assert.InRange(low, -0.12f, -0.09f);
		Assert.InRange(high, 0.19f, 0.22f);
		Material arrow = GameObject.Find("arrow").renderer.material;
		float before = arrow.GetTextureOffset("_MainTex").x;
		Engine.Frame();
		Assert.True(arrow.GetTextureOffset("_MainTex").x < before);
		Assert.Contains(GameObject.Find("lane").transform.position.x, new[] { -4f, 0f, 4f });
	}
}
