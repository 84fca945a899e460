/*
 * Holds one record of three 32-bit integers and a 128-byte award string, and fills it from a
 * binary buffer. The byte-array load validates the input, wraps it in a TdrReadBuf, calls the
 * TdrReadBuf load and reports how many bytes were used. The TdrReadBuf load clamps the requested
 * version and reads GameType, RoomId, Ranking and AwardInfo in that order, returning at the first
 * failed read. construct only reports success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class RoomAwardConfig : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_AwardInfo = 128;
        public Int32 GameType;
        public Int32 RoomId;
        public Int32 Ranking;
        public byte[] AwardInfo;
        /// <summary>
        /// AwardInfo starts at the 128 bytes load asks readCString for.
        /// </summary>
        public RoomAwardConfig ()
        {
            AwardInfo = new byte[128];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Rejects a null or empty array, or a size larger than the array, before any read;
            // usedSize is left unchanged.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Filled in even when the inner load failed.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // A version of 0, or one greater than CURRVERSION, is read as CURRVERSION.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // The three integers come first and in this order; a failure in any read returns
            // immediately and skips what follows.
            iRet = srcBuf.readInt32(ref GameType);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readInt32(ref RoomId);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readInt32(ref Ranking);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nAwardInfoCount = 128;
            // If AwardInfo was set to a shorter array, a new LENGTH_AwardInfo array replaces it so
            // it is at least 128 bytes; a longer one is kept.
            if (AwardInfo.GetLength(0) < nAwardInfoCount)
            {
                AwardInfo = new byte[LENGTH_AwardInfo];
            }
            
            iRet = srcBuf.readCString(ref AwardInfo, nAwardInfoCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
