/*
 * The request envelope {type, id, data, timeStamp} for a battle record, serialized with
 * JsonMapper: type is the request code and id the request counter, both as decimal strings, and
 * timeStamp the seconds string from StringUtility.GetTimeStamp.
 */
namespace SocketIO
{
	public class CsMsg
	{
		public string type;

		public string id;

		public CSRecordData data;

		public string timeStamp;
	}
}
