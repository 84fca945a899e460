/*
 * A request waiting for its reply: the id it was sent with, when it was sent (for expiry) and the
 * callback, which takes either a JSONObject or JsonData. A reply's payload is the socket.io list
 * of ack arguments, so the callback gets its first element ({errno, errstr, data, timeStamp});
 * a payload that is not a list is passed as it is. Each form is converted to the callback's kind.
 */
using System;
using LitJson;

namespace SocketIO
{
	public class Ack
	{
		public int packetId;

		public DateTime time;

		private Action<JSONObject> action;

		private Action<JsonData> actionJsonData;

		public Ack(int packetId, Action<JSONObject> action)
		{
			this.packetId = packetId;
			this.time = DateTime.Now;
			this.action = action;
		}

		public Ack(int packetId, Action<JsonData> action)
		{
			this.packetId = packetId;
			this.time = DateTime.Now;
			this.actionJsonData = action;
		}

		public void Invoke(JsonData ev)
		{
			if (ev != null && ev.IsArray && ev.Count > 0)
			{
				ev = ev[0];
			}
			if (this.actionJsonData != null)
			{
				this.actionJsonData(ev);
			}
			else if (this.action != null)
			{
				this.action(ev == null ? null : JSONObject.FromJsonData(ev));
			}
		}

		public void Invoke(JSONObject ev)
		{
			this.Invoke(ev == null ? null : JsonMapper.ToObject(ev.ToString()));
		}
	}
}
