// Stand-in for the XXBDT table runtime's error codes (outside code Unity compiled with the game):
// only the members the record classes in src/XX_cont and src/EVBEZA/BinData.cs use.
namespace XXBDT
{
	public class BDTError
	{
		public enum ErrorType
		{
			TDR_NO_ERROR = 0,
			TDR_ERR_INVALID_BUFFER_PARAMETER,
			TDR_ERR_CUTVER_TOO_SMALL,
			TDR_ERR_SHORT_BUF_FOR_READ,
		}
	}
}
