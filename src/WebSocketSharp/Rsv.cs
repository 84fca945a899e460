/*
 * Value of one reserved frame header bit: Off is zero and On is one.
 */
namespace WebSocketSharp {

  internal enum Rsv : byte {
    Off,
    On
  }
}
