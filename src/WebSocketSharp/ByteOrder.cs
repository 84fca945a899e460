namespace WebSocketSharp
{
  /// <summary>
  /// Indicates whether the order of elements is from left to right or right to left.
  /// </summary>
  public enum ByteOrder : byte {
    /// <summary>
    /// Equivalent to the 0 bit.
    /// </summary>
    Little,
    /// <summary>
    /// Equivalent to the 1 bit.
    /// </summary>
    Big
  }
}
