/*
 * Writes a packet as one text frame: the engine digit, then for a MESSAGE the socket digit, the
 * attachment count and '-' for binary kinds, the namespace and ',' when it is not "/", the ack id
 * when it is not negative, and last the JSON payload. "42" + "5" + "[\"beep\"]" is an EVENT with
 * ack id 5 in the root namespace.
 */
using System;
using System.Text;

namespace SocketIO
{
	public class Encoder
	{
		public string EncodeNew(Packet packet)
		{
			try
			{
				StringBuilder builder = new StringBuilder();
				builder.Append((int)packet.enginePacketType);
				if (packet.enginePacketType == EnginePacketType.MESSAGE)
				{
					builder.Append((int)packet.socketPacketType);
					if (packet.socketPacketType == SocketPacketType.BINARY_EVENT || packet.socketPacketType == SocketPacketType.BINARY_ACK)
					{
						builder.Append(packet.attachments).Append('-');
					}
					if (!string.IsNullOrEmpty(packet.nsp) && packet.nsp != "/")
					{
						builder.Append(packet.nsp).Append(',');
					}
					if (packet.id > -1)
					{
						builder.Append(packet.id);
					}
				}
				if (packet.jsonStr != null)
				{
					builder.Append(packet.jsonStr);
				}
				else if (packet.jsonData != null)
				{
					builder.Append(packet.jsonData.ToJson());
				}
				else if (packet.json != null)
				{
					builder.Append(packet.json.ToString());
				}
				return builder.ToString();
			}
			catch (Exception ex)
			{
				throw new SocketIOException("Cannot encode a " + packet.enginePacketType + " " + packet.socketPacketType + " packet", ex);
			}
		}
	}
}
