/*
 * Holds one record of an unsigned text id and a 256-byte text string, and fills it from a binary
 * buffer. The byte-array load checks the input, wraps it in a TdrReadBuf, calls the TdrReadBuf
 * load and reports the bytes used. The TdrReadBuf load clamps the requested version, then reads
 * TextId and TextContent, returning at the first failure. construct only returns success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class TextInfo : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_TextContent = 256;
        public UInt32 TextId;
        public byte[] TextContent;
        /// <summary>
        /// TextContent starts at the 256 bytes load asks for.
        /// </summary>
        public TextInfo ()
        {
            TextContent = new byte[256];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Null, empty, or an oversize count returns an error before reading, with usedSize
            // left as passed.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Written even when the inner load reports an error.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // A request of 0 or above CURRVERSION is read as CURRVERSION.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // TextId is read as an unsigned 32-bit value, unlike the signed ids in the other
            // records.
            iRet = srcBuf.readUInt32(ref TextId);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nTextContentCount = 256;
            // A shorter TextContent array is replaced by a new LENGTH_TextContent array so it
            // holds at least 256 bytes; a longer one is reused.
            if (TextContent.GetLength(0) < nTextContentCount)
            {
                TextContent = new byte[LENGTH_TextContent];
            }
            
            iRet = srcBuf.readCString(ref TextContent, nTextContentCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
