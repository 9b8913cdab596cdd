/*
 * Shows the end-of-race results screen. On start, it adds the run's gold to the totals and updates
 * this map's stored best score and stars. It then shows star and win/lose sprites for the
 * finishing rank, unlocks the next map on a first place, and saves. Buttons switch between this
 * summary and a ranking list filled from an XML resource, or open the loading scene on the way
 * back to selection.
 */
using UnityEngine;
using System.Xml;

public class account : MonoBehaviour {
	
	public GameObject m_pos_tag;
	
	// Use this for initialization
	void Start () {
		
		// The screen never dims while this screen is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
						
		sys.app.play_mus ("");
		
		m_ranking_label.text = string.Empty + sys.app.m_now_ranking;
		m_gold_label.text = string.Empty + sys.app.m_now_gold;
		// The run's gold is added both to the gold total and to the cumulative score that row 11
		// of the ranking list shows.
		sys.app.m_gold += sys.app.m_now_gold;
		sys.app.m_score += sys.app.m_now_gold;
		
		float top_score = (float)sys.app.m_top_score[sys.app.m_select_map];
		
		// A stored zero means no record yet; otherwise a lower current score replaces it, so
		// smaller counts as better.
		if(top_score == 0 || sys.app.m_now_score<top_score)
		{
			sys.app.m_top_score[sys.app.m_select_map] = sys.app.m_now_score;
		}
		
		// Stars are 4 minus rank, so rank 1 gives 3 and rank 3 gives 1; the stored value only ever
		// rises.
		if (4 - sys.app.m_now_ranking > (int)sys.app.m_top_star[sys.app.m_select_map]) {
			sys.app.m_top_star[sys.app.m_select_map] = 4 - sys.app.m_now_ranking;
		} // end if
		
		
		// The first array gets 4 minus rank sprites active and the second array the rest; ranks
		// above 3 show none of the first.
		if (sys.app.m_now_ranking == 1)
		{
			Xing_L[0].gameObject.SetActive(true);
			Xing_L[1].gameObject.SetActive(true);
			Xing_L[2].gameObject.SetActive(true);
			Xing_B[0].gameObject.SetActive(false);
			Xing_B[1].gameObject.SetActive(false);
			Xing_B[2].gameObject.SetActive(false);
		} 
		else if (sys.app.m_now_ranking == 2)
		{
			Xing_L[0].gameObject.SetActive(true);
			Xing_L[1].gameObject.SetActive(true);
			Xing_L[2].gameObject.SetActive(false);
			Xing_B[0].gameObject.SetActive(false);
			Xing_B[1].gameObject.SetActive(false);
			Xing_B[2].gameObject.SetActive(true);
		}
		else if (sys.app.m_now_ranking == 3)
		{
			Xing_L[0].gameObject.SetActive(true);
			Xing_L[1].gameObject.SetActive(false);
			Xing_L[2].gameObject.SetActive(false);
			Xing_B[0].gameObject.SetActive(false);
			Xing_B[1].gameObject.SetActive(true);
			Xing_B[2].gameObject.SetActive(true);
		}
		else
		{
			Xing_L[0].gameObject.SetActive(false);
			Xing_L[1].gameObject.SetActive(false);
			Xing_L[2].gameObject.SetActive(false);
			Xing_B[0].gameObject.SetActive(true);
			Xing_B[1].gameObject.SetActive(true);
			Xing_B[2].gameObject.SetActive(true);
		}
		
		if (sys.app.m_now_ranking == 1)
		{
			Win_true.gameObject.SetActive(true);
			Win_false.gameObject.SetActive(false);
			
			//通關後開放下一張地圖
			int nCount = sys.app.m_select_map + 1;
			// The next map is unlocked only if it exists and is still 0, and selection moves to it
			// only when it is newly unlocked.
			if(nCount < sys.app.m_autodrome.Count){
				if((int)sys.app.m_autodrome[nCount] == 0){
					sys.app.m_autodrome[nCount] = 1;
					sys.app.m_select_map = nCount;
				}//end if
			}//end if
		} 
		else
		{
			Win_true.gameObject.SetActive(false);
			Win_false.gameObject.SetActive(true);
		}
		
		// Saves after all totals, records and unlocks are updated.
		sys.app.save();
	}//end start
	
	public void ranking_list()
	{
		m_account_over.SetActive(false);
		m_account_list.SetActive(true);
		// Rows 1 to 10 come from the XML file and row 11 shows the player.
		for (int k = 1; k <= 11; k++) // 1 ~ 10, 11 = self
		{
			GameObject row = GameObject.Find("list_" + k);				
			Transform no_label = row.transform.FindChild("no");
			Transform name_label = row.transform.FindChild("name");
			Transform score_label = row.transform.FindChild("sorce");
			if (k == 11)
			{
				no_label.GetComponent<UILabel>().text = string.Empty + sys.app.m_self_ranking;
				name_label.GetComponent<UILabel>().text = sys.app.m_player_id;
				score_label.GetComponent<UILabel>().text = string.Empty + sys.app.m_score;
			}
			else
			{
				XmlDocument xmlDoc = new XmlDocument();
				// The resource is reloaded and parsed on every row; row k reads the (k-1)th
				// ranking element, so the file needs at least ten.
				TextAsset textasset = (TextAsset)Resources.Load("ranking");
				
				xmlDoc.LoadXml(textasset.text);
				XmlElement root = xmlDoc.DocumentElement;
				
				XmlNodeList rankingNodes = root.SelectNodes("ranking");
				XmlElement pElem = (XmlElement)rankingNodes[k - 1];
				
				no_label.GetComponent<UILabel>().text = pElem.GetAttribute("id");
				name_label.GetComponent<UILabel>().text = pElem.GetAttribute("name");
				score_label.GetComponent<UILabel>().text = pElem.GetAttribute("score");
			} // end if
		} // end for
	}//end ranking_list
	
	public void hide_list()
	{
		m_account_over.SetActive(true);
		m_account_list.SetActive(false);
	}//end hide_list
	
	public void continue_game(){
		// Stores "select" in the shared app object before opening the loading scene.
		sys.app.m_load_name="select";
		Application.LoadLevel("loading");

	}//end continue_game

  public GameObject m_account_list;
  public GameObject m_account_over;
  public UILabel m_ranking_label;
  public UILabel m_gold_label;
  public UISprite[] Xing_L;
  public UISprite[] Xing_B;
  public UISprite Win_true;
  public UISprite Win_false;

  void Update()
  {
  } // end Update

}//end class
