namespace WebSocketSharp
{
  /// <summary>
  /// Indicates the state of a WebSocket connection.
  /// </summary>
  public enum WebSocketState : ushort {
    /// <summary>
    /// Equivalent to numeric value 0.
    /// </summary>
    Connecting,
    /// <summary>
    /// Equivalent to numeric value 1.
    /// </summary>
    Open,
    /// <summary>
    /// Equivalent to numeric value 2.
    /// </summary>
    Closing,
    /// <summary>
    /// Equivalent to numeric value 3.
    /// </summary>
    Closed
  }
}
