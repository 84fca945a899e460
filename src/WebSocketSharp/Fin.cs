/*
 * Frame FIN bit: More (0) means further fragments follow, and Final (1) ends the message.
 */
namespace WebSocketSharp {

  internal enum Fin : byte {
    More,
    Final
  }
}
