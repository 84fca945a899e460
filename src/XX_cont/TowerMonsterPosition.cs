/*
 * Holds one record of an integer id and three float coordinates, and fills it from a binary
 * buffer. The byte-array load validates the input, wraps it in a TdrReadBuf, calls the TdrReadBuf
 * load and reports the bytes used. The TdrReadBuf load clamps the requested version, then reads
 * ID, x, y and z in that order, returning at the first error. construct does nothing but report
 * success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class TowerMonsterPosition : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public Int32 ID;
        public float x;
        public float y;
        public float z;
        /// <summary>
        /// There are no arrays to allocate, so every field keeps its default of zero until load
        /// runs.
        /// </summary>
        public TowerMonsterPosition ()
        {
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // Rejects a null or empty array, or a size larger than it, before reading; usedSize
            // stays as passed.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Written even when the inner load failed.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // A request of 0 or above CURRVERSION is read as CURRVERSION; with CURRVERSION at 1, a
            // request of 9 is read as 1.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // The id comes first, then the coordinates as x, y, z; a failed read returns at once
            // and the coordinates after it are not read.
            iRet = srcBuf.readInt32(ref ID);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref x);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref y);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref z);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
