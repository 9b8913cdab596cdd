using UnityEngine;

/// <summary>
/// Every script reaches the running game through sys.app.
/// </summary>
public class sys
{
	public static main_game app
	{
		get { return main_game.self; }
	}
}
