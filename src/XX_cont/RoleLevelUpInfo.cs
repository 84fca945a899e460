/*
 * Decodes one level-up record made of four Int32 values, ID, Level, NeedCoin and TalentPointGot,
 * from a binary buffer in that order. The byte-array load checks its arguments and builds a
 * TdrReadBuf for the reader overload. The reader overload stops at the first read that does not
 * report TDR_NO_ERROR and returns that code.
 */
using System;
using XXBDT;
namespace XX_cont 
{
    public class RoleLevelUpInfo : tsf4g_csharp_interface
    {
        public Int32 ID;
        public Int32 Level;
        public Int32 NeedCoin;
        public Int32 TalentPointGot;
        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;
        /// <summary>
        /// Always returns TDR_NO_ERROR and sets no field.
        /// </summary>
        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }

        /// <summary>
        /// Null, empty, or a size larger than the array is rejected before reading; usedSize is
        /// written even when reading fails.
        /// </summary>
        public BDTError.ErrorType load(ref Byte[] buffer, Int32 size, ref Int32 usedSize, UInt32 cutVer)
        {
            if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }            
            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);
            usedSize = srcBuf.getUsedSize();
            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;

            // A cutVer of 0 or above 1 becomes 1, and BASEVERSION is also 1, so the next check
            // cannot return.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // If a later read fails, the fields read before it keep their new values.
            iRet = srcBuf.readInt32(ref this.ID);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readInt32(ref this.Level);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readInt32(ref this.NeedCoin);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readInt32(ref this.TalentPointGot);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // Reached only after all four reads succeeded, so this returns TDR_NO_ERROR.
            return iRet;
        }
    }
}
