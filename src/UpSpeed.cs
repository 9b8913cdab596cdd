using UnityEngine;

public class UpSpeed : MonoBehaviour {
	public static bool PlayerSpeedUp;
	public Material[] MapMaterial;//map materials
	public Texture[] MapTexture_SpeedUp;//speedup texture per map
	public Texture[] MapTexture_Normal;//normal texture per map
	
	public static UpSpeed self=null;
	void  Awake (){
		self = this;
	}//end awake
	
	/// <summary>
	/// Both texture arrays need at least as many entries as MapMaterial, because index i pairs each
	/// material with its two textures.
	/// </summary>
	public void  ChangeMap(){
		if(PlayerSpeedUp){
			for(int i = 0; i < MapMaterial.Length; i++){
				// Materials are assets, so the swap shows on every renderer that uses them.
				MapMaterial[i].mainTexture = MapTexture_SpeedUp[i];
			}
		}
		else if(!PlayerSpeedUp){
			for(int i = 0; i < MapMaterial.Length; i++){
				MapMaterial[i].mainTexture = MapTexture_Normal[i];
			}
		}
	}
}//end class
