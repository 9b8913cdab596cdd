/*
 * Wraps a static Java class on Android, reached through Unity's AndroidJavaClass, behind one
 * lazily created shared instance. initPaymentSDK must run first: it creates the Java class handle
 * and hands the current Unity activity to its onCreate, and mJavaClass stays null until then.
 * Every other method forwards its call to a static Java method on that handle. Methods that need
 * the activity fetch it again from UnityPlayer.currentActivity on each call and dispose the
 * wrappers afterwards.
 */
using UnityEngine;

public class PaymentSDK
{
		private AndroidJavaClass mJavaClass;
		#region create_instanse
		private static PaymentSDK mInstance = null;

		private PaymentSDK ()
		{
		}
		
		/// <summary>
		/// Created on first access and returned unchanged on every later access.
		/// </summary>
		public static PaymentSDK getInstance {
			get {
				if (mInstance == null) {
						mInstance = new PaymentSDK ();
				}
				return mInstance;
		}
		}
		/// <summary>
		/// Guards initPaymentSDK so the Java onCreate runs at most once per instance.
		/// </summary>
		private bool isCreated ;
		#endregion
		
		#region init_payment
		public void initPaymentSDK ()
		{
				if (isCreated) {
						Debug.Log ("already created");
						return;
				}
				// Set before the Java calls, so a call that throws still leaves later init
				// attempts skipped.
				isCreated = true;
				mJavaClass = new AndroidJavaClass ("com.joymeng.PaymentSdkV2.PaymentJoy");
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
						// Both using blocks release the Java references once the call returns.
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
								mJavaClass.CallStatic ("onCreate" , jo);
						}
				}
		}
		#endregion
		/// <summary>
		/// Does the charge.
		/// </summary>
		/// <param name="chargeIndex">Charge index.</param>
		public void doCharge (int  chargeIndex)
		{
				// The index is passed through unchanged; which charge it selects is decided on the
				// Java side.
				mJavaClass.CallStatic ("doCharge" , chargeIndex);
		}
		
		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <returns>The result.</returns>
		/// <param name="chargeIndex">Charge index.</param>
		public int getResult(int chargeIndex){
		    return   mJavaClass.CallStatic<int> ("getResult" , chargeIndex);
		}
		
		public void exitGame ()//退出
		{
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
								mJavaClass.CallStatic ("exitGame" , jo);
						}
				}
		}

		public bool haveMoreGame(){//更多
				return mJavaClass.CallStatic<bool> ("haveMoreGame");
		}

		public void pause() {
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
								mJavaClass.CallStatic ("pause", jo);
						}
				}
		}

		public void startMoreGame(){
				using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
								mJavaClass.CallStatic ("startMoreGame", jo);
						}
				}
		}

		public bool isMusic(){
				// The Java method called is isMusicon.
				return mJavaClass.CallStatic<bool> ("isMusicon");
		}

		public void setHandleName(string name){
				// The demo passes "Main Camera", the object it uses for results.
				mJavaClass.CallStatic ("setHandleName", name);
		}
}
