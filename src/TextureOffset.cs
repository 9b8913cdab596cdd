using UnityEngine;

public class TextureOffset : MonoBehaviour {

	int[] _road_offset=new int[3]{-4,0,4};

	/// <summary>
	/// Each instance scrolls its own texture by this value, one unit a second.
	/// </summary>
	float offsetx = 0;//紋理移動量

	void Start()
	{

		int _rand_array=Random.Range(0,3);
		// Moves the parent to this object's x plus -4, 0 or 4, one of three random lanes.
		gameObject.transform.parent.position=new Vector3(gameObject.transform.position.x+_road_offset[_rand_array],
		                                    gameObject.transform.position.y,
		                                    gameObject.transform.position.z);
	}

	// Update is called once per frame
	void Update () {

		offsetx -= Time.deltaTime;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2 (offsetx, 0));
	}
}
