// Stand-in for the NGUI 2 widgets the game uses (UILabel, UISprite, UIAtlas, UIPanel, UICheckbox,
// SpringPanel): each keeps what the game sets; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect inner;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		return spriteList.Find(s => s.name == name);
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1;

	public UIAtlas.Sprite GetAtlasSprite()
	{
		return atlas.GetSprite(spriteName);
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

// Moves its panel toward target a little each frame.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10;

	void Update()
	{
		float f = System.Math.Min(1, strength * Time.deltaTime);
		transform.localPosition = transform.localPosition + (target - transform.localPosition) * f;
	}
}
