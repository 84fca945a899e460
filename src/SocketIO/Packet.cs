/*
 * One frame on the socket: the engine kind, and for a MESSAGE the socket kind, namespace, ack id
 * (-1 for none) and payload. The payload is JsonData, a JSONObject, or text sent as it is.
 */
using LitJson;

namespace SocketIO
{
	public class Packet
	{
		public EnginePacketType enginePacketType;

		public SocketPacketType socketPacketType;

		public int attachments;

		public string nsp;

		public int id;

		/// <summary>
		/// Taken before jsonData when a reply is handed to its Ack; the decoder fills only jsonData.
		/// </summary>
		public JSONObject json;

		public JsonData jsonData;

		/// <summary>
		/// JSON text the encoder writes unchanged; used when the caller has serialized it already.
		/// </summary>
		public string jsonStr;

		public Packet(EnginePacketType enginePacketType) : this(enginePacketType, SocketPacketType.UNKNOWN, 0, "/", -1, (JsonData)null)
		{
		}

		public Packet(EnginePacketType enginePacketType, SocketPacketType socketPacketType, int attachments, string nsp, int id, JsonData jsonData)
		{
			this.enginePacketType = enginePacketType;
			this.socketPacketType = socketPacketType;
			this.attachments = attachments;
			this.nsp = nsp;
			this.id = id;
			this.jsonData = jsonData;
		}

		public Packet(EnginePacketType enginePacketType, SocketPacketType socketPacketType, int attachments, string nsp, int id, string jsonStr) : this(enginePacketType, socketPacketType, attachments, nsp, id, (JsonData)null)
		{
			this.jsonStr = jsonStr;
		}
	}
}
