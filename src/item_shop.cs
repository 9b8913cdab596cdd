using UnityEngine;

/// <summary>
/// Gold purchases cost m_item_game each, 1200 by default.
/// </summary>
public class item_shop : MonoBehaviour {

	public GameObject m_rmb;
	public GameObject m_gold;
	public int m_item_game = 1200 ;
	
	void show_rmb(){
		m_gold.SetActive(false);
		m_rmb.SetActive(true);
	}
	
	void show_gold(){
		m_gold.SetActive(true);
		m_rmb.SetActive(false);
	}

	void gold_buy_bomb(){
		
		// Needs strictly more gold than the price; an exact balance is refused.
		if(sys.app.m_gold > m_item_game)
		{
			sys.app.m_gold -= m_item_game ;
			sys.app.m_item_0 ++ ;
			sys.app.save();
		}
		
		
		// The panel closes and item counts refresh whether or not the purchase went through.
		hide();
		update_item();
	}
	
	void gold_buy_missile(){
				if(sys.app.m_gold > m_item_game)
		{
			sys.app.m_gold -= m_item_game ;
			sys.app.m_item_1 ++ ;
			sys.app.save();
		}
		hide();
		update_item();
	}
	
	void gold_buy_upspeed(){
		
				if(sys.app.m_gold > m_item_game)
		{
			
			sys.app.m_gold -= m_item_game ;
			sys.app.m_item_2 ++ ;
			sys.app.save();
		}
		
		hide();
		update_item();
	}

	 void update_item()
	{
		autodrome.GetInstance().update_item();
	}
	
	void rmb_buy_bomb(){
		
	}
	
	void rmb_buy_missile(){
		
	}
	
	void rmb_buy_upspeed(){
		
	}
	
	
	void hide(){
		gameObject.SetActive(false);
	}
	
	
	// Start is called on the frame when a script is enabled just before
	// any of the Update methods is called the first time.
	void Start () {
		m_gold.SetActive(false);
		m_rmb.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
