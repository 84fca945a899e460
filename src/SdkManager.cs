/*
 * Bridge from Unity to the Android side. Every call looks up the current activity through
 * UnityPlayer.currentActivity and invokes a Java method on it by name, so each name and argument
 * list must match a public method on that activity. It is a lazily created singleton that holds no
 * state. ShopSystem calls StartBuyWx with the server's payment parameters. Login, logout and share
 * calls return nothing here, and the two getters return whatever string the Java side gives.
 */
using System.Collections.Generic;
using UnityEngine;
using JALTEVIO.Framework;

public class SdkManager {

	private static SdkManager SdkManagerInstance;

	/// <summary>
	/// Created on first access and never released.
	/// </summary>
	public static SdkManager Instance
    {
        get
        {
            if (SdkManagerInstance == null)
            {
                SdkManagerInstance = new SdkManager ();
            }
            return SdkManagerInstance;
        }
    }
	
	public void WxLogin()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity"); //获取Android当前的Activity

		Debug.LogError ("ToAndroid1");
		jo.Call ("weiLogin");

		Debug.LogError ("ToAndroid2");
		jo.Dispose ();
		jc.Dispose ();
    }

    public void weiinPreLogin()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); //获取Android当前的Activity

        string argugetnt1 = "123";
        string argugetnt2 = "123";

        jo.Call("weiinPreLogin", new object[] { argugetnt1, argugetnt2 });
        jo.Dispose();
        jc.Dispose();
    }

    public void QuitWx()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); //获取Android当前的Activity

		Debug.LogError ("QuitWx1");
		jo.Call("QuitWx");
		Debug.LogError ("QuitWx2");
		jo.Dispose();
		jc.Dispose();
    }

    public void StartBuyWx(string appid, string partnerid, string prepayid, string strpackage, string noncestr, string timestamp, string sign)
    {
        System.Collections.Generic.Dictionary<string, object> m_pram = new System.Collections.Generic.Dictionary<string, object>();
        m_pram.Add ("prepayid", prepayid);
        m_pram.Add ("timestamp", timestamp);
        // The analytics event carries prepayid, timestamp and uid, so the attempt is recorded
        // before control passes to the Java side.
        m_pram.Add ("uid", GameKernel.Get<EVBEZA.IDatacenter> ().GetTheRoleData ().UID);


        TalkingDataGA.OnEvent ("准备调用微信支付", m_pram);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); //获取Android当前的Activity
		// Argument order must match the Java method: appid, partnerid, prepayid, package,
		// noncestr, timestamp, sign.
		jo.Call("StartBuyWx", new object[] {appid, partnerid, prepayid, strpackage, noncestr, timestamp, sign });
		jo.Dispose();
		jc.Dispose();
    }

    public string GetSignal()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");//获取Android当前的Activity
        string signal = jo.Call<string>("GetSignal");
        jo.Dispose();
        jc.Dispose();
        return signal;
    }

	public string GetVersion()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");//获取Android当前的Activity
		// Calls the Java method GetAndroid, whose name differs from this wrapper's name.
		string version = jo.Call<string>("GetAndroid");
		jo.Dispose();
		jc.Dispose();
		return version;
	}

	public void StartShareWx()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); //获取Android当前的Activity

        // Fixed share link, title and description. A string[] fills the params object[] directly
        // through array covariance, so Java receives three separate string arguments.
        jo.Call("WxShare", new string[] { "https://www.taptap.com/app/62314", "枪手大作战邀您一起来打枪", "欢迎加入枪手大作战的大家庭" });
        jo.Dispose();
        jc.Dispose();
	}

    public void StartShareWx(string url, string name, string desc)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); //获取Android当前的Activity

        // Same call as above, with a caller-supplied link, title and description in that order.
        jo.Call("WxShare", new string[] {url, name, desc});
        jo.Dispose();
        jc.Dispose();
    }
}
