/*
 * Reads one text frame into a packet, the reverse of Encoder: the engine digit, and for a MESSAGE
 * the socket digit, an attachment count ending in '-' for binary kinds, a namespace starting with
 * '/' and ending in ',', the ack id digits, then JSON parsed with LitJson. The payload of any
 * other kind is parsed only when it is JSON (OPEN carries {"sid":...}); a PING's "probe" is not.
 */
using System;
using LitJson;
using WebSocketSharp;

namespace SocketIO
{
	public class Decoder
	{
		public Packet DecodeNew(MessageEventArgs e)
		{
			if (e == null || !e.IsText || string.IsNullOrEmpty(e.Data))
			{
				return new Packet(EnginePacketType.UNKNOWN);
			}
			try
			{
				string data = e.Data;
				Packet packet = new Packet(EnginePacketType.UNKNOWN);
				if (data[0] < '0' || data[0] > '6')
				{
					throw new SocketIOException("Unknown engine packet type: " + data[0]);
				}
				packet.enginePacketType = (EnginePacketType)(data[0] - '0');
				int i = 1;
				if (packet.enginePacketType == EnginePacketType.MESSAGE)
				{
					if (data.Length < 2 || data[1] < '0' || data[1] > '7')
					{
						throw new SocketIOException("Unknown socket packet type in: " + data);
					}
					packet.socketPacketType = (SocketPacketType)(data[1] - '0');
					i = 2;
					if (packet.socketPacketType == SocketPacketType.BINARY_EVENT || packet.socketPacketType == SocketPacketType.BINARY_ACK)
					{
						int dash = data.IndexOf('-', i);
						packet.attachments = int.Parse(data.Substring(i, dash - i));
						i = dash + 1;
					}
					if (i < data.Length && data[i] == '/')
					{
						int comma = data.IndexOf(',', i);
						if (comma < 0)
						{
							comma = data.Length;
						}
						packet.nsp = data.Substring(i, comma - i);
						i = Math.Min(comma + 1, data.Length);
					}
					int start = i;
					while (i < data.Length && char.IsDigit(data[i]))
					{
						i++;
					}
					if (i > start)
					{
						packet.id = int.Parse(data.Substring(start, i - start));
					}
				}
				string json = data.Substring(i);
				if (json.Length > 0 && (packet.enginePacketType == EnginePacketType.MESSAGE || json[0] == '{' || json[0] == '['))
				{
					packet.jsonData = JsonMapper.ToObject(json);
				}
				return packet;
			}
			catch (SocketIOException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new SocketIOException("Cannot decode the frame: " + e.Data, ex);
			}
		}
	}
}
