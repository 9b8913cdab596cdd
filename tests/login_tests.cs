/*
 * Checks the login scene: the daily reward panel and its day rules, the settings, about and gear
 * menus, quitting, the single-player start, stamina refill and the add_gold message. Tests fake
 * earlier claims by setting fields on login.instance and calling its save() before boot(). alpha
 * reads a day_N card's panel alpha, where 1 marks the day on offer and 0.2 the others.
 */
using System;
using UnityEngine;
using Xunit;

public class login_tests : game
{
	static float alpha(int day)
	{
		return find<UIPanel>("day_" + day).alpha;
	}

	[Fact]
	public void daily_reward_opens_on_day_0_and_award_adds_its_gold_and_saves()
	{
		// The first boot offers day 0. Claiming it adds 1500 gold and closes the panel, and a
		// reload on the same day keeps the gold and leaves the panel closed.
		boot();
		Assert.True(shown("reward_panel"));
		Assert.Equal(1, alpha(0));
		Assert.Equal(0.2f, alpha(1));
		click("login", "award");
		Assert.False(shown("reward_panel"));
		Assert.Equal(1500, app.m_gold);
		boot();
		Assert.Equal(1500, app.m_gold);
		Assert.False(shown("reward_panel"));
	}

	[Fact]
	public void the_next_day_gives_the_next_reward_and_48_hours_away_starts_over()
	{
		boot();
		click("login", "award");
		// Moving the claim back one day, by one day number and by 86400 seconds, makes the next
		// boot offer day 1, which is worth 500.
		login.instance.m_day = DateTime.Now.Day - 1;
		login.instance.m_time = app.get_tick() - 86400;
		login.instance.save();
		boot();
		Assert.Equal(1, alpha(1));
		Assert.Equal(0.2f, alpha(0));
		click("login", "award");
		Assert.Equal(1500 + 500, app.m_gold);
		// a day number above today's, as when the month has turned since the claim
		login.instance.m_day = DateTime.Now.Day + 1;
		login.instance.m_time = app.get_tick() - 86400;
		login.instance.save();
		boot();
		Assert.True(shown("reward_panel"));
		// This still counts as the next day, so day 2 is on offer.
		Assert.Equal(1, alpha(2));
		// 49 hours since the claim is past 48, so the streak restarts at day 0 and m_reward
		// returns to 0.
		login.instance.m_time = app.get_tick() - 49 * 3600;
		login.instance.save();
		boot();
		Assert.True(shown("reward_panel"));
		Assert.Equal(1, alpha(0));
		Assert.Equal(0, login.instance.m_reward);
	}

	[Fact]
	public void settings_about_gear_and_more_games()
	{
		boot();
		click("login", "seting");
		Assert.True(shown("seting"));
		click("login", "hide_seting");
		Assert.False(shown("seting"));
		click("login", "GetAbout");
		Assert.True(shown("about"));
		click("login", "CloseAbout");
		Assert.False(shown("about"));
		// SetGear toggles the more, about and setting buttons together. With m_more_game false,
		// more_button stays hidden while about_button shows.
		click("login", "SetGear");
		Assert.True(shown("more_button") && shown("about_button") && shown("setting_button"));
		click("login", "SetGear");
		Assert.False(shown("more_button") || shown("about_button") || shown("setting_button"));
		com.joymeng.PaymentSdkV2.PaymentJoy.m_more_game = false;
		click("login", "SetGear");
		Assert.False(shown("more_button"));
		Assert.True(shown("about_button"));
		com.joymeng.PaymentSdkV2.PaymentJoy.m_more_game = true;
		click("login", "GetMore");
		Assert.Contains("PaymentJoy.startMoreGame", Engine.Log);
	}

	[Fact]
	public void end_saves_and_exits_through_the_billing_sdk()
	{
		boot();
		app.m_gold = 777;
		// end saves, quits and logs exitGame, so the reload finds 777 gold.
		click("login", "end");
		Assert.True(Engine.Quitted);
		Assert.Contains("PaymentJoy.exitGame", Engine.Log);
		boot();
		Assert.Equal(777, app.m_gold);
	}

	[Fact]
	public void escape_exits_and_the_online_button_shows_with_spa()
	{
		boot();
		Assert.False(shown("net_start"));
		// net_start appears one frame after m_spa becomes 1.
		app.m_spa = 1;
		Engine.Frame();
		Assert.True(shown("net_start"));
		Engine.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Engine.Quitted);
	}

	[Fact]
	public void single_start_goes_to_the_garage_through_loading()
	{
		boot();
		// single_start switches to loading immediately and resets m_network to 0. The select scene
		// follows within a second.
		app.m_network = 2;
		click("login", "single_start");
		Assert.Equal("loading", Engine.Scene);
		Assert.Equal(0, app.m_network);
		Engine.Run(1);
		Assert.Equal("select", Engine.Scene);
	}

	[Fact]
	public void stamina_refills_one_point_per_300_seconds_up_to_10()
	{
		boot();
		// Each point of refill moves the mark 300 seconds later while the mark is in the past.
		// From 700 seconds behind, -700 becomes -400, then -100, then +200, which is three points:
		// 5 becomes 8, and the mark ends about 200 seconds ahead.
		app.m_mass = 5;
		app.m_time = app.get_tick() - 700;
		Engine.Frame();
		Assert.Equal(8, app.m_mass);
		Assert.InRange(app.m_time - app.get_tick(), 199, 200);
		// under 300 s past the mark: one point, and the mark moves 300 s on
		long mark = app.get_tick() - 10;
		app.m_time = mark;
		Engine.Frame();
		Assert.Equal(9, app.m_mass);
		Assert.Equal(mark + 300, app.m_time);
		// 3000 seconds behind would give ten points, but stamina stops at 10.
		app.m_time = app.get_tick() - 3000;
		Engine.Frame();
		Assert.Equal(10, app.m_mass);
	}

	[Fact]
	public void payment_result_adds_that_gold_and_saves()
	{
		boot();
		// The add_gold message carries the amount as a string, and that amount is saved.
		GameObject.Find("main_game").SendMessage("add_gold", "500");
		Assert.Equal(500, app.m_gold);
		boot();
		Assert.Equal(500, app.m_gold);
	}
}
