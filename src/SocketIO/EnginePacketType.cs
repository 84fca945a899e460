/*
 * Engine-level packet kinds, numbered zero to six, with UNKNOWN at minus one outside that range.
 */
namespace SocketIO
{
	public enum EnginePacketType
	{
		UNKNOWN = -1,
		OPEN = 0,
		PING = 2,
		PONG = 3,
		CLOSE = 1,
		MESSAGE = 4, // This type can actually hold the inner SocketIO packets.
		UPGRADE = 5,
		NOOP = 6
	}
}
