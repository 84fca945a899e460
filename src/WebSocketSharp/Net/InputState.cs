/*
 * Two stages of reading a request: the request line first, then the headers.
 */
namespace WebSocketSharp.Net {

  internal enum InputState {
    RequestLine,
    Headers
  }
}
