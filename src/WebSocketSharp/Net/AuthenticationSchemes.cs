using System;

namespace WebSocketSharp.Net {
  /// <summary>
  /// Contains the values of the HTTP authentication schemes.
  /// </summary>
  /// <remarks>
  /// The HTTP authentication schemes are defined in
  /// <see href="http://tools.ietf.org/html/rfc2617">RFC 2617</see>.
  /// </remarks>
  [Flags]
  public enum AuthenticationSchemes {
    /// <summary>
    /// Indicates no authentication is allowed.
    /// </summary>
    None      = 0,
    /// <summary>
    /// Indicates digest authentication is allowed.
    /// </summary>
    Digest    = 1,
    /// <summary>
    /// Indicates basic authentication is allowed.
    /// </summary>
    Basic     = 8,
    /// <summary>
    /// Indicates anonymous authentication is allowed.
    /// </summary>
    Anonymous = 0x8000,
  }
}
