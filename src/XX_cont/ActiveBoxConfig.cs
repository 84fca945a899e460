/*
 * Holds one record of two 32-bit integers and two 256-byte string fields, and fills it from a
 * binary buffer. The byte-array load checks the raw bytes, wraps them in a TdrReadBuf and hands
 * that to the TdrReadBuf load, then reports how many bytes were used. The TdrReadBuf load clamps
 * the requested version and reads ID, ActivePointNeed, PicResource and AwardDesc in that order,
 * stopping at the first read that fails. construct does no work and reports success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class ActiveBoxConfig : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_PicResource = 256;
        public static readonly UInt32 LENGTH_AwardDesc = 256;
        public Int32 ID;
        public Int32 ActivePointNeed;
        public byte[] PicResource;
        public byte[] AwardDesc;
        /// <summary>
        /// Both string arrays start at their full declared lengths, so a fresh object never
        /// triggers the reallocation inside load.
        /// </summary>
        public ActiveBoxConfig ()
        {
            PicResource = new byte[256];
            AwardDesc = new byte[256];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // A null or empty buffer, or a size larger than the array, is rejected before any
            // reading, and usedSize keeps whatever value the caller passed in.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // usedSize is written even when the inner load returned an error.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // A requested version of 0, or one above CURRVERSION, is treated as CURRVERSION; with
            // CURRVERSION at 1, requests of 0 and of 7 both become 1.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // Reads follow this fixed order, so moving a read changes which bytes each field
            // takes; on the first failure the method returns and later fields are not read.
            iRet = srcBuf.readInt32(ref ID);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readInt32(ref ActivePointNeed);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nPicResourceCount = 256;
            // The public field may have been given a shorter array; it is replaced by a new
            // LENGTH_PicResource array so it is at least as long as the 256 passed to readCString.
            // A longer array is kept.
            if (PicResource.GetLength(0) < nPicResourceCount)
            {
                PicResource = new byte[LENGTH_PicResource];
            }
            
            iRet = srcBuf.readCString(ref PicResource, nPicResourceCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nAwardDescCount = 256;
            if (AwardDesc.GetLength(0) < nAwardDescCount)
            {
                AwardDesc = new byte[LENGTH_AwardDesc];
            }
            
            iRet = srcBuf.readCString(ref AwardDesc, nAwardDescCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
