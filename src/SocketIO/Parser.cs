/*
 * Turns an EVENT packet, whose payload is ["<name>", payload], into a SocketIOEvent named by the
 * first element. The payload is kept as JsonData in jsondata and, for handlers written against
 * JSONObject, also as data; an event with no payload has both null.
 */
using LitJson;

namespace SocketIO
{
	public class Parser
	{
		public SocketIOEvent ParseNew(Packet packet)
		{
			JsonData json = packet.jsonData;
			if (json == null || !json.IsArray || json.Count == 0)
			{
				throw new SocketIOException("Invalid event packet: " + (json == null ? "no payload" : json.ToJson()));
			}
			JsonData payload = json.Count > 1 ? json[1] : null;
			SocketIOEvent ev = new SocketIOEvent(payload, json[0].ToString());
			if (payload != null)
			{
				ev.data = JSONObject.FromJsonData(payload);
			}
			return ev;
		}
	}
}
