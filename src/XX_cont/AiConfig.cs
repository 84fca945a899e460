/*
 * Reads one AI configuration record from a binary buffer into this object's public fields. The
 * byte-array load checks its arguments, wraps them in a TdrReadBuf and passes that to the reader
 * overload. The reader overload reads AiID and AIType as Int32, then the five Single fields in the
 * order they are declared. Each read result is checked, and the first code other than TDR_NO_ERROR
 * is returned at once, so fields read before the failure hold new values and later ones keep their
 * old values.
 */
using System;
using XXBDT;
namespace XX_cont 
{
    public class AiConfig : tsf4g_csharp_interface
    {
        public Int32 AiID;
        public Int32 AIType;
        public Single ChaseRange;
        public Single AttAckRange;
        public Single ItemUseSpan;
        public Single MissRate;
        public Single ReactionTime;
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
        /// A null or empty buffer, or a size larger than the array, is rejected before anything is
        /// read; a size smaller than the array is accepted. usedSize is set from the reader even
        /// when the inner load fails.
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

            // With both versions equal to 1, a cutVer of 0 or 5 becomes 1 and a cutVer of 1 stays
            // 1, so the BASEVERSION check below never returns with these constants.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The read order here is the record layout; adding or moving a field means changing
            // the reads and the data together.
            iRet = srcBuf.readInt32(ref this.AiID);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readInt32(ref this.AIType);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.ChaseRange);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.AttAckRange);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.ItemUseSpan);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.MissRate);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            iRet = srcBuf.readFloat(ref this.ReactionTime);
            if ((Int32)BDTError.ErrorType.TDR_NO_ERROR != (Int32)iRet)
            {
                return iRet;
            }
            // This is reached only after every read succeeded, so it returns TDR_NO_ERROR.
            return iRet;
        }
    }
}
