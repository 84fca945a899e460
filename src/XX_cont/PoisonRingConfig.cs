/*
 * Holds one record made of a plan id, three stages that each have a 128-byte position string, a
 * radius and a time, and three float wait times, and fills it from a binary buffer. The byte-array
 * load checks the buffer, wraps it in a TdrReadBuf, passes it to the TdrReadBuf load and then
 * reports the bytes used. The TdrReadBuf load clamps the requested version and reads every field
 * in declaration order, returning at the first read that fails. construct does no work and returns
 * success.
 */
using System;
using XXBDT;

namespace XX_cont
{
    public class PoisonRingConfig : tsf4g_csharp_interface
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public static readonly UInt32 LENGTH_Step1Pos = 128;
        public static readonly UInt32 LENGTH_Step2Pos = 128;
        public static readonly UInt32 LENGTH_Step3Pos = 128;
        public Int32 PlanId;
        public byte[] Step1Pos;
        public float Step1Radius;
        public float Step1Time;
        public byte[] Step2Pos;
        public float Step2Radius;
        public float Step2Time;
        public byte[] Step3Pos;
        public float Step3Radius;
        public float Step3Time;
        public float WaitTime1;
        public float WaitTime0;
        public float WaitTime2;
        /// <summary>
        /// The three position arrays start at 128 bytes each, the same as their LENGTH_ constants
        /// and the counts used in load.
        /// </summary>
        public PoisonRingConfig ()
        {
            Step1Pos = new byte[128];
            Step2Pos = new byte[128];
            Step3Pos = new byte[128];
        }

        public BDTError.ErrorType construct()
        {
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            return iRet;
        }
        public BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
        {
            // A null or empty array, or a size beyond the array's length, returns an error before
            // any read, and usedSize is left untouched.
            if ((null == buffer) || (0 == buffer.GetLength(0)) || (size > buffer.GetLength(0)))
            {
                return XXBDT.BDTError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);

            BDTError.ErrorType iRet = this.load(ref srcBuf, cutVer);

            // Set from the read buffer whether or not the inner load succeeded.
            usedSize = srcBuf.getUsedSize();

            return iRet;
        }
        public BDTError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
        {
            // The call acts on the caller's own buffer before any read, so a caller that reuses
            // one TdrReadBuf for several records keeps this setting afterwards.
            srcBuf.disableEndian();
            BDTError.ErrorType iRet = BDTError.ErrorType.TDR_NO_ERROR;
            
            // Version 0 or anything above CURRVERSION becomes CURRVERSION; for example a request
            // of 3 is read as version 1.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return BDTError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            
            
            // The first read that fails is returned at once, so fields further down this list are
            // not read in that call.
            iRet = srcBuf.readInt32(ref PlanId);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nStep1PosCount = 128;
            // If a caller put a shorter array in Step1Pos, it is replaced with a new
            // LENGTH_Step1Pos array so that readCString gets an array at least 128 bytes long;
            // longer arrays stay.
            if (Step1Pos.GetLength(0) < nStep1PosCount)
            {
                Step1Pos = new byte[LENGTH_Step1Pos];
            }
            
            iRet = srcBuf.readCString(ref Step1Pos, nStep1PosCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            // Each stage is read as position string, then radius, then time, and stages 2 and 3
            // repeat that same pattern.
            iRet = srcBuf.readFloat(ref Step1Radius);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref Step1Time);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nStep2PosCount = 128;
            if (Step2Pos.GetLength(0) < nStep2PosCount)
            {
                Step2Pos = new byte[LENGTH_Step2Pos];
            }
            
            iRet = srcBuf.readCString(ref Step2Pos, nStep2PosCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref Step2Radius);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref Step2Time);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            int nStep3PosCount = 128;
            if (Step3Pos.GetLength(0) < nStep3PosCount)
            {
                Step3Pos = new byte[LENGTH_Step3Pos];
            }
            
            iRet = srcBuf.readCString(ref Step3Pos, nStep3PosCount);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref Step3Radius);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref Step3Time);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            // The three wait times are read as WaitTime1, WaitTime0, WaitTime2, so the first float
            // after Step3Time goes to WaitTime1 and the second to WaitTime0.
            iRet = srcBuf.readFloat(ref WaitTime1);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref WaitTime0);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            iRet = srcBuf.readFloat(ref WaitTime2);
            if (iRet != BDTError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
            
            return iRet;
        }
    }
}
