/*
 * Frame mask bit: zero is Unmask, and one marks the payload as masked.
 */
namespace WebSocketSharp {

  internal enum Mask : byte {
    Unmask,
    Mask
  }
}
