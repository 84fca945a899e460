/*
 * Sample listener that attaches to the existing SocketIO object and subscribes to its open, boop,
 * error and close events. Its coroutine sends four beep requests, each with a reply callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SocketIO;
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;

public class TestSocketIO : MonoBehaviour
{
	private SocketIO.SocketIOComponent socket;

	public void Start()
	{
		// The object named SocketIO has to exist already; if it does not, Find returns null and
		// GetComponent throws.
		GameObject gameObject = GameObject.Find("SocketIO");
		this.socket = gameObject.GetComponent<SocketIO.SocketIOComponent>();
		this.socket.On("open", new Action<SocketIO.SocketIOEvent>(this.TestOpen));
		this.socket.On("boop", new Action<SocketIO.SocketIOEvent>(this.TestBoop));
		this.socket.On("error", new Action<SocketIO.SocketIOEvent>(this.TestError));
		this.socket.On("close", new Action<SocketIO.SocketIOEvent>(this.TestClose));
		base.StartCoroutine(this.BeepBoop());
	}

	/// <summary>
	/// Waits 1, 3 and 2 seconds, then one frame, between the four sends.
	/// </summary>
	private IEnumerator BeepBoop()
	{
		yield return new WaitForSeconds(1f);
		this.socket.Emit("beep", delegate(JSONObject a)
		{
			this.Callback(a);
		});
		yield return new WaitForSeconds(3f);
		this.socket.Emit("beep", delegate(JSONObject a)
		{
			this.Callback(a);
		});
		yield return new WaitForSeconds(2f);
		this.socket.Emit("beep", delegate(JSONObject a)
		{
			this.Callback(a);
		});
		yield return null;
		this.socket.Emit("beep", delegate(JSONObject a)
		{
			this.Callback(a);
		});
	}

	/// <summary>
	/// Only closes the login UI, and only when it is open.
	/// </summary>
	public void SendMsgToserver()
	{
		if (!UIComponent<UILogin>.HasInstance)
		{
			return;
		}
		UISystem.Instance.DestroyTheUIByName("UILogin");
	}

	public void Callback(JSONObject a)
	{
	}

	public void TestOpen(SocketIO.SocketIOEvent e)
	{
	}

	public void TestBoop(SocketIO.SocketIOEvent e)
	{
		if (e.data == null)
		{
			return;
		}
	}

	public void TestError(SocketIO.SocketIOEvent e)
	{
	}

	public void TestClose(SocketIO.SocketIOEvent e)
	{
	}
}
