/*
 * Sweeps the main texture's horizontal offset back and forth between about -0.1 and 0.2, at one
 * unit per second.
 */
using UnityEngine;

public class TextureFlash : MonoBehaviour {

	float _offset = -0.1f;//紋理移動量
	bool _up=true;//移動的方向

	// Update is called once per frame
	void Update () {
				if(_offset <=  -0.1){
					_up=true;
				}
				else if(_offset >= 0.2){
					_up=false;
				}
				if(_up){
					_offset+=Time.deltaTime;
				}
				else{
					_offset-=Time.deltaTime;
				}
				renderer.material.SetTextureOffset("_MainTex",new Vector2(_offset,0));
	}
}
