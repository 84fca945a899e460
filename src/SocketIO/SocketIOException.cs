/*
 * Raised when a packet cannot be encoded or a received frame cannot be decoded or parsed.
 */
using System;

namespace SocketIO
{
	public class SocketIOException : Exception
	{
		public SocketIOException(string message) : base(message)
		{
		}

		public SocketIOException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
