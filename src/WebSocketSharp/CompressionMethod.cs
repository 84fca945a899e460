namespace WebSocketSharp {
  /// <summary>
  /// Specifies a compression method for a WebSocket connection.
  /// </summary>
  ///	<remarks>
  /// The compression method is defined in the
  /// <see href="http://tools.ietf.org/html/draft-ietf-hybi-permessage-compression-17">
  /// draft-ietf-hybi-permessage-compression-17</see>.
  /// </remarks>
  public enum CompressionMethod : byte {
    /// <summary>
    /// Specifies non compression.
    /// </summary>
    None,
    /// <summary>
    /// Specifies DEFLATE.
    /// </summary>
    Deflate
  }
}
