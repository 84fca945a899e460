/*
 * Tracks line endings while reading: None, then CR seen, then LF seen.
 */
namespace WebSocketSharp.Net {

  internal enum LineState {
    None,
    CR,
    LF
  }
}
