/*
 * Demo component that sets up the SDK wrapper in Awake, reads the music flag once, and draws an
 * immediate-mode GUI with buttons for two charges, more games and exit. handleResult keeps the
 * latest string, which the next OnGUI pass shows.
 */
using UnityEngine;

public class PaymentUnityDemo : MonoBehaviour
{
		private bool isMusic = true;
		string resultStr = string.Empty;
		void Awake ()
		{
				// Init must come before the other SDK calls, which use the Java handle it creates.
				PaymentSDK.getInstance.initPaymentSDK ();
				PaymentSDK.getInstance.setHandleName ("Main Camera");
				isMusic = PaymentSDK.getInstance.isMusic ();
		}

		void Start ()
		{
		}

		void Pause ()
		{
				PaymentSDK.getInstance.pause ();
		}

		void OnGUI ()
		{

				if (GUILayout.Button ("do ChargeIndex 1", GUILayout.Height (80), GUILayout.Width (Screen.width))) {
						PaymentSDK.getInstance.doCharge (1);
				}
				
				if (GUILayout.Button ("do ChargeIndex 2", GUILayout.Height (80), GUILayout.Width (Screen.width))) {
						PaymentSDK.getInstance.doCharge (2);
				}
				
				if (GUILayout.Button ("start moregame", GUILayout.Height (80), GUILayout.Width (Screen.width))) {
						// Only opens more games when the Java side says there are any.
						if(PaymentSDK.getInstance.haveMoreGame()){
								PaymentSDK.getInstance.startMoreGame();
						}
				}
				
				if (GUILayout.Button ("exit game", GUILayout.Height (80), GUILayout.Width (Screen.width))) {
						PaymentSDK.getInstance.exitGame ();
				}
				GUILayout.Label ("isMusic : " + isMusic);
				GUILayout.Label ("result : " + resultStr);
		}

		/// <summary>
		/// Public with one string parameter, so it can be called by name; the label updates on the
		/// next GUI repaint.
		/// </summary>
		public void handleResult (string result)
		{
				Debug.Log (result);
				resultStr = result;
		}
}
