using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game from the start, on the example's scenes, in a save folder of its own.
/// </summary>
public class game : IDisposable
{
	static game()
	{
		scenes.register();
		Engine.Print = delegate { };
	}

	public game()
	{
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "moto_test_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Engine.DataPath);
		com.joymeng.PaymentSdkV2.PaymentJoy.m_more_game = true;
		com.joymeng.PaymentSdkV2.PaymentJoy.m_music = true;
		Engine.Platform = RuntimePlatform.Android;
	}

	public void Dispose()
	{
		Directory.Delete(Engine.DataPath, true);
	}

	// Boots and waits through loading to the login screen.
	public static void boot()
	{
		Engine.Start("boot");
		Engine.Run(3);
	}

	// From login to the garage.
	public static void garage()
	{
		boot();
		click("login", "single_start");
		Engine.Run(1);
	}

	public static void click(string target, string handler, string clicked = null)
	{
		program.click(target, handler, clicked ?? target);
	}

	public static T find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static bool shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static main_game app
	{
		get { return sys.app; }
	}
}
