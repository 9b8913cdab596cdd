/*
 * Checks the account screen shown after a race. Each test boots to login, and finish sets the race
 * result on the app and loads the account scene through loading. The tests then read the labels
 * and which star and win objects are active; shown counts only active objects. Booting again
 * reloads the save, which shows what the account screen stored. The last test opens the ranking
 * list, closes it and continues through loading to the garage.
 */
using UnityEngine;
using Xunit;

public class account_tests : game
{
	// The result as the race leaves it, then through loading to the account screen.
	static void finish(int place, int gold, float time)
	{
		app.m_now_ranking = place;
		app.m_now_gold = gold;
		app.m_now_score = time;
		app.load_scene("account");
		// One second is more than the 0.5 s that boot_tests shows every load after the first
		// waits.
		Engine.Run(1);
		Assert.Equal("account", Engine.Scene);
	}

	static string text(string name)
	{
		return find<UILabel>(name).text;
	}

	[Fact]
	public void a_win_shows_place_gold_and_stars_unlocks_the_next_track_and_saves()
	{
		boot();
		finish(1, 600, 40.5f);
		Assert.Equal("1", text("ranking"));
		Assert.Equal("600", text("gold"));
		Assert.True(shown("xing_l_2") && !shown("xing_b_0"));
		Assert.True(shown("win_true") && !shown("win_false"));
		Assert.Equal(600, app.m_gold);
		Assert.Equal(600, app.m_score);
		// A second boot reloads from the save file, so the asserts below prove that the account
		// screen saved the best time, three stars and the unlocked next track.
		boot();
		Assert.Equal(40.5f, (float)app.m_top_score[0]);
		Assert.Equal(3, (int)app.m_top_star[0]);
		Assert.Equal(1, (int)app.m_autodrome[1]);
		Assert.Equal(1, app.m_select_map);
		Assert.Equal(600, app.m_score);
	}

	[Fact]
	public void a_loss_keeps_the_better_time_and_stars_and_unlocks_nothing()
	{
		boot();
		finish(2, 300, 50);
		Assert.True(shown("xing_l_1") && !shown("xing_l_2") && shown("xing_b_2"));
		Assert.True(shown("win_false") && !shown("win_true"));
		Assert.Equal(2, (int)app.m_top_star[0]);
		// The best time and the stars are kept apart: 45 s beats 50 s and replaces it, while third
		// place leaves the earlier two stars.
		finish(3, 200, 45);
		Assert.Equal(45, (float)app.m_top_score[0]);
		Assert.Equal(2, (int)app.m_top_star[0]);
		finish(5, 0, 60);
		Assert.Equal(45, (float)app.m_top_score[0]);
		Assert.False(shown("xing_l_0"));
		Assert.Equal(0, (int)app.m_autodrome[1]);
		// The gold of all three races adds up: 300 + 200 + 0 = 500.
		Assert.Equal(500, app.m_gold);
	}

	[Fact]
	public void ranking_list_shows_ten_rows_and_the_players_own_then_continues_to_the_garage()
	{
		boot();
		app.m_player_id = "Me";
		finish(1, 600, 40);
		// This is set after the race and before the list opens, and the player's own row shows it.
		app.m_self_ranking = 61234;
		click("account", "ranking_list");
		Assert.False(shown("account_over"));
		// list_1 to list_10 are the ten ranking rows and list_11 is the player's own row, with the
		// player id and this race's 600.
		Transform first = GameObject.Find("list_1").transform, own = GameObject.Find("list_11").transform;
		Assert.Equal("Ace", first.Find("name").GetComponent<UILabel>().text);
		Assert.Equal("98000", first.Find("sorce").GetComponent<UILabel>().text);
		Assert.Equal("10", GameObject.Find("list_10").transform.Find("no").GetComponent<UILabel>().text);
		Assert.Equal("61234", own.Find("no").GetComponent<UILabel>().text);
		Assert.Equal("Me", own.Find("name").GetComponent<UILabel>().text);
		Assert.Equal("600", own.Find("sorce").GetComponent<UILabel>().text);
		click("account", "hide_list");
		Assert.True(shown("account_over") && !shown("account_list"));
		// Continuing passes through loading, and one more second reaches the garage scene.
		click("account", "continue_game");
		Assert.Equal("loading", Engine.Scene);
		Engine.Run(1);
		Assert.Equal("select", Engine.Scene);
	}
}
