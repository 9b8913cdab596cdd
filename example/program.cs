using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Starts the boot scene (or the scene named as the argument), then reads typed commands from
/// standard input until it ends or the game quits.
/// </summary>
public static class program
{
	const string m_help = "commands: run <seconds> | click <object> <handler> [<clicked object>] | key <A|E|Q|W|Escape|Home|Menu> | "
		+ "tilt <x> | drag <object> <dx> | type <label> <text> | press <button text> | show | quit";

	public static void Main(string[] args)
	{
		Engine.DataPath = Environment.GetEnvironmentVariable("MOTO_DATA")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "moto518");
		Directory.CreateDirectory(Engine.DataPath);
		scenes.register();
		Engine.Start(args.Length > 0 ? args[0] : "boot");
		Console.WriteLine(m_help);
		string line;
		while (!Engine.Quitted && (line = Console.ReadLine()) != null)
		{
			try
			{
				command(line);
			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	static void command(string line)
	{
		string[] word = line.Trim().Split(' ', 2);
		string rest = word.Length > 1 ? word[1] : "";
		string[] part = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word[0])
		{
		case "":
			break;
		case "run":
			Engine.Run(float.Parse(rest));
			break;
		case "click":
			click(part[0], part[1], part.Length > 2 ? part[2] : part[0]);
			break;
		case "key":
			Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest));
			Engine.Run(2 * Engine.deltaTime);
			break;
		case "tilt":
			Engine.Tilt(float.Parse(rest));
			break;
		case "drag":
			drag(part[0], float.Parse(part[1]));
			break;
		case "type":
			string[] typed = rest.Split(' ', 2);
			GameObject.Find(typed[0]).GetComponent<UILabel>().text = typed.Length > 1 ? typed[1] : "";
			break;
		case "press":
			Engine.PressButton(rest);
			Engine.Run(2 * Engine.deltaTime);
			break;
		case "show":
			Console.WriteLine("scene " + Engine.Scene);
			foreach (string text in Engine.Labels())
				Console.WriteLine("  " + text);
			break;
		case "quit":
			Engine.Quitted = true;
			break;
		default:
			Console.WriteLine(m_help);
			break;
		}
	}

	// Moves the object by dx and touches with that delta for a frame.
	public static void drag(string name, float dx)
	{
		GameObject panel = GameObject.Find(name);
		panel.transform.localPosition = panel.transform.localPosition + new Vector3(dx, 0, 0);
		Engine.Touch(new Vector2(dx, 0));
		Engine.Frame();
	}

	// As an NGUI button does: the handler is sent to the object, with the clicked object.
	public static void click(string target, string handler, string clicked)
	{
		GameObject go = GameObject.Find(target);
		if (go == null)
		{
			Console.WriteLine("no visible object " + target);
			return;
		}
		go.SendMessage(handler, GameObject.Find(clicked));
		Engine.Frame();
	}
}
