/*
 * Holds one record of an integer id and two 64-byte name strings, and fills it from a binary
 * buffer. The byte-array load validates the array, wraps it in a TdrReadBuf, calls the TdrReadBuf
 * load and reports the bytes used. The TdrReadBuf load clamps the requested version, then reads
 * RandomId, PreName and LastName in order and stops at the first failed read. construct only
 * reports success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class RandomNameInfo : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_PreName = 64;
        public static readonly UInt32 LENGTH_LastName = 64;
        public Int32 RandomId;
        public byte[] PreName;
        public byte[] LastName;
        /// <summary>
        /// Both name arrays begin at 64 bytes, matching the counts that load passes to readCString.
        /// </summary>
        public RandomNameInfo ()
        {
            PreName = new byte[64];
            LastName = new byte[64];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Fails with an invalid-buffer error for a null or empty array, or a size greater than
            // the array, without touching usedSize.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Written even if the inner load failed part way.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // A version of 0 or above CURRVERSION is replaced by CURRVERSION, so a request of 0 is
            // read as 1.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // A failed read returns its error immediately and leaves the name fields after it
            // unread.
            iRet = srcBuf.readInt32(ref RandomId);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nPreNameCount = 64;
            // A shorter array set on the public field is swapped for a new LENGTH_PreName array so
            // it holds at least the 64 bytes requested; a longer one is reused.
            if (PreName.GetLength(0) < nPreNameCount)
            {
                PreName = new byte[LENGTH_PreName];
            }
            
            iRet = srcBuf.readCString(ref PreName, nPreNameCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nLastNameCount = 64;
            if (LastName.GetLength(0) < nLastNameCount)
            {
                LastName = new byte[LENGTH_LastName];
            }
            
            iRet = srcBuf.readCString(ref LastName, nLastNameCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
