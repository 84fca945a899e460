/*
 * Mail fetching, reading by a list of ids, and a new-mail dot flag you can get or set.
 */
using System.Collections.Generic;

namespace EVBEZA
{
	public interface IMailSys
    {
        void GetAllMails();
        void ReqReadLetter(List<int> mailList);
        void SetNewMailDot(bool value);
        bool GetNewMailDot();

    }
}
