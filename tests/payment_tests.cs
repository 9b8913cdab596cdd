/*
 * Runs the billing demo scene with music off and presses its on-screen buttons. Each charge
 * reports not paid, start moregame logs a call, and only exit game quits. press waits two frames
 * before the test reads the GUI text.
 */
using UnityEngine;
using Xunit;
using com.joymeng.PaymentSdkV2;

public class payment_tests : game
{
	static void press(string button)
	{
		Engine.PressButton(button);
		Engine.Run(2 * Engine.deltaTime);
	}

	[Fact]
	public void the_demo_charges_unpaid_shows_its_labels_starts_more_games_and_exits()
	{
		PaymentJoy.m_music = false;
		Engine.Start("PaymentUnityDemo");
		Engine.Frame();
		Assert.Contains("isMusic : False", Engine.Gui);
		Assert.Contains("[do ChargeIndex 1]", Engine.Gui);
		press("do ChargeIndex 1");
		Assert.Contains("result : charge 1: not paid", Engine.Gui);
		press("do ChargeIndex 2");
		Assert.Contains("result : charge 2: not paid", Engine.Gui);
		press("start moregame");
		Assert.Contains("PaymentJoy.startMoreGame", Engine.Log);
		Assert.False(Engine.Quitted);
		press("exit game");
		Assert.True(Engine.Quitted);
	}
}
