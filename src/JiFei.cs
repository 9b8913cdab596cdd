using UnityEngine;

/// <summary>
/// The game's billing component on the login screen; starts the payment SDK that every other
/// PaymentSDK call needs.
/// </summary>
public class JiFei : MonoBehaviour {

	public static JiFei Self;

	void Awake()
	{
		Self = this;
		PaymentSDK.getInstance.initPaymentSDK();
	}

	public void ExitGame()
	{
		PaymentSDK.getInstance.exitGame();
	}

	public bool MoreGame()
	{
		return PaymentSDK.getInstance.haveMoreGame();
	}
}
