/*
 * Checks startup and the save file. Booting reads the templates and writes the save into the
 * test's own temporary folder, then goes through loading to login. A save followed by a fresh boot
 * must return the same values. Time away from the game lowers nandu. The loading screen shows a
 * tip and fills a bar, and its wait is shorter on every load after the first.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class boot_tests : game
{
	[Fact]
	public void boot_reads_templates_writes_the_save_and_goes_through_loading_to_login()
	{
		Engine.Start("boot");
		// A single frame is enough for boot to read the templates, write the save and move on to
		// loading.
		Engine.Frame();
		Assert.Equal(7, app.m_t_moto.Count);
		Assert.Equal(16, app.m_t_map.Count);
		Assert.Equal(7, app.m_t_directer.Count);
		Assert.Equal("1500", app.m_commons["day_reward_0"]);
		Assert.Equal(20, app.m_player_name.Count);
		Assert.True(app.m_firstgame);
		Assert.True(File.Exists(Path.Combine(Engine.DataPath, "savemoto518.dat")));
		Assert.Equal("loading", Engine.Scene);
		// The first loading wait is under 3 s, so login is reached.
		Engine.Run(3);
		Assert.Equal("login", Engine.Scene);
	}

	[Fact]
	public void a_save_then_a_load_gives_the_same_values_back()
	{
		boot();
		app.m_gold = 1234;
		app.m_select_map = 3;
		app.m_autodrome[5] = 1;
		app.m_top_score[2] = 61.5f;
		app.m_moto[4] = 2;
		app.m_dir[6] = 1;
		app.m_player_id = "rider";
		app.m_score = 99;
		app.save();
		boot();
		Assert.False(app.m_firstgame);
		Assert.Equal(1234, app.m_gold);
		Assert.Equal(3, app.m_select_map);
		Assert.Equal(1, (int)app.m_autodrome[5]);
		Assert.Equal(61.5f, (float)app.m_top_score[2]);
		Assert.Equal(2, (int)app.m_moto[4]);
		Assert.Equal(1, (int)app.m_dir[6]);
		Assert.Equal("rider", app.m_player_id);
		Assert.Equal(99, app.m_score);
	}

	[Fact]
	public void each_full_300_seconds_away_lowers_nandu_by_one_down_to_zero()
	{
		boot();
		app.m_nandu = 5;
		// 1000 s away holds three full 300 s spans, so 5 − 3 = 2. 3000 s holds ten spans, and 2 −
		// 10 stops at 0.
		app.m_time = app.get_tick() - 1000;
		app.save();
		boot();
		Assert.Equal(2, app.m_nandu);
		app.m_time = app.get_tick() - 3000;
		app.save();
		boot();
		Assert.Equal(0, app.m_nandu);
	}

	[Fact]
	public void loading_shows_a_tip_fills_the_bar_and_loads_the_scene_after_its_time()
	{
		Engine.Start("boot");
		Engine.Run(0.1f);
		string tip = find<UILabel>("tip").text;
		// The tip is one of the common strings whose key starts with "tip".
		Assert.Contains(tip, app.m_commons.Values);
		Assert.StartsWith("tip", System.Linq.Enumerable.First(app.m_commons, p => p.Value == tip).Key);
		UISprite bar = find<UISprite>("prograss");
		Assert.InRange(bar.fillAmount, 0.1f, 0.3f);
		Engine.Run(2.4f);
		Assert.Equal("loading", Engine.Scene);
		Assert.True(bar.fillAmount >= 1);
		// The first load waits between 2.5 s and 2.7 s, and the bar is full before the scene
		// changes.
		Engine.Run(0.2f);
		Assert.Equal("login", Engine.Scene);
		// every load after the first waits only 0.5 s
		click("login", "single_start");
		// A wait of 0.45 s is still too short, but 0.55 s in total passes the 0.5 s wait.
		Engine.Run(0.45f);
		Assert.Equal("loading", Engine.Scene);
		Engine.Run(0.1f);
		Assert.Equal("select", Engine.Scene);
	}
}
