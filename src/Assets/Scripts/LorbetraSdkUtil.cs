/*
 * A lazily created singleton that survives scene loads bridges ad requests to the Android
 * activity. CreateAd stores a callback under the position name, then asks the activity to show the
 * ad, passing this object's name and OnAdCallback so the reply comes back as a "position|result"
 * string. OnAdCallback splits that string and invokes the stored callback. IsEnabledAd queries the
 * activity directly, and errors from either Java call are only logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdPosition
{
	GameResume,
	NextLevel,
	ad_banner,
}

public class LorbetraSdkUtil : MonoBehaviour
{
	public const string CALLBACK_OBJ = "LorbetraSdkUtil";
	private static LorbetraSdkUtil instance;
	/// <summary>
	/// One callback per position name; a later CreateAd for the same name replaces the earlier one.
	/// </summary>
	private Dictionary<string, Action<bool>> callbackMap=new Dictionary<string, Action<bool>>();

	public static LorbetraSdkUtil GetInstance()
	{
		if (instance == null) {
			var GM = new GameObject (CALLBACK_OBJ);
			// AddComponent runs Awake immediately, which sets instance, so the return below is not
			// null.
			GM.AddComponent<LorbetraSdkUtil> ();
		}
		return instance;
	}
		
	void Awake()
	{
		DontDestroyOnLoad (this.gameObject);
		instance = this;
	}
	void OnDestroy(){
		instance = null;
	}

	public void OnAdCallback(string positionAdResult)
	{
		string[] arr=positionAdResult.Split ('|');
		string adPos=arr [0];
		// A missing result counts as "0", so "GameResume" alone reports true.
		string result=arr.Length>1?arr [1]:"0";
		// Replies for unregistered positions or null callbacks are dropped.
		if (callbackMap.ContainsKey (adPos) && callbackMap [adPos] != null) {
			callbackMap [adPos] (result == "0");
		}
	}
		
	/// 创建广告组件
	/// <param name="adPostionName">广告位置,定义在 AdPosition </param>
	public void CreateAd(string adPostionName, Action<bool> callback = null)
	{
		try {
			// Stored before the Java call so a reply can find it even if the call fails.
			callbackMap[adPostionName]=callback;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call ("unityShowAd", adPostionName,CALLBACK_OBJ,"OnAdCallback");
			}
		} catch (Exception e) {
			Debug.LogError ("Unity-ShowAD:"+e);
		}
	}

	/// <summary>
	/// 广告是否已经配置
	/// </summary>
	/// <returns><c>true</c>, if enabled ad was ised, <c>false</c> otherwise.</returns>
	/// <param name="adPostionName">Ad postion name.</param>
	public bool IsEnabledAd(string adPostionName)
	{
		bool result = false;
		try {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				result = jo.Call<bool> ("unityIsEnabledAd", adPostionName);
			}
		} catch (Exception e) {
			Debug.LogError ("Unity-IsEnabledAd:"+e);
		}
		// Stays false when the Java call throws.
		return result;
	}

}
