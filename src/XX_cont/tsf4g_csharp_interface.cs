/*
 * Records expose construct and two load overloads, one from a byte buffer with a ref usedSize and
 * one from a read buffer, and all return error types.
 */
namespace XX_cont
{
    public enum ROLE_ATTRIBUTE_TYPE
    {
		CAIJI_SKILL_2_LEVEL = 335,
    };
    
    public interface tsf4g_csharp_interface
    {
        global::XXBDT.BDTError.ErrorType construct();

        global::XXBDT.BDTError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer);

        global::XXBDT.BDTError.ErrorType load(ref global::XXBDT.TdrReadBuf srcBuf, uint cutVer);
    }
}
