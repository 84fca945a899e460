/*
 * Stages of reading a chunked body, moving from None through Body to Trailer.
 */
namespace WebSocketSharp.Net {

  internal enum InputChunkState {
    None,
    Body,
    BodyFinished,
    Trailer
  }
}
