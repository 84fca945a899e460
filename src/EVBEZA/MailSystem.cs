/*
 * Keeps a new-mail flag for the player and sends mail requests over the shared socket connection.
 * Initialize subscribes OnNewMail to the new-mail notice, and UnInitialize removes that same
 * handler, so the two are meant to be called in pairs. OnNewMail sets the flag and lights
 * main-menu red dot 3. GetAllMails sends the role's UID and hands the reply to OnGetAllMsils,
 * which clears the flag and that dot and passes the list to the main menu. ReqReadLetter sends
 * mail IDs, and RespReadLetter then shows a tip, asks for the list again and shows any awards.
 */
using System.Collections.Generic;
using LitJson;
using SocketIO;
using JALTEVIO.Framework;

namespace EVBEZA
{
    using System;
    using XX_cont;
    public class MailSystem : JALTEVIO.Framework.Iinitializeable, IMailSys
    {
        /// <summary>
        /// True from a new-mail notice until the next successful mail-list reply, and read through
        /// GetNewMailDot.
        /// </summary>
        private bool NewMailDot;
        /// <summary>
        /// 初始化函数
        /// </summary>
        public MailSystem()
        {

        }

        //*注册命令*

        /// <summary>
        /// 初始化函数
        /// </summary>
        public void Initialize()
        {

            // The event name is the enum member's integer value as a decimal string; Off must be
            // given the same string and handler.
            SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_NEW_MAIL).ToString(), OnNewMail);
        }


        /// <summary>
        /// 反初始化函数
        /// </summary>
        public void UnInitialize()
        {
            SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_NEW_MAIL).ToString(), OnNewMail);
        }

        public void GetAllMails()
        {
            JsonData obj = new JsonData();
            // Stored as a JSON double, which holds integer UIDs exactly only up to 2^53.
            obj["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_MAIL_LIST, obj, OnGetAllMsils);
        }


        public void OnGetAllMsils(JsonData obj)
        {
            // Zero means success; any other errno shows the server's errstr as a tip instead.
            if ((int)obj["errno"] == 0)
            {
                // Cleared before the menu check, so the flag resets even when no main menu exists.
                SetNewMailDot(false);
                // The data object is turned back into JSON text and then mapped onto
                // CsREQ_MAIL_LIST by matching field names.
                CsREQ_MAIL_LIST result = JsonMapper.ToObject<CsREQ_MAIL_LIST>(obj["data"].ToJson());
                if (UIComponent<UIMainMenu>.HasInstance)
                {
                    UIComponent<UIMainMenu>.Instance.OnMailListBack(result.mail_list);
                    if (UIComponent<UIMainMenu>.HasInstance)
                    {
                        // Index 3 is the same dot that OnNewMail turns on.
                        UIComponent<UIMainMenu>.Instance.SetRedDotActive(3, false);
                    }

                }
            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }

        public void ReqReadLetter(List<int> mailList)
        {
            // An empty list sends nothing, so RespReadLetter never runs for it.
            if (mailList.Count <= 0)
                return;
            JsonData obj = new JsonData();
            obj["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
            // Starts as an empty value, and the first Add turns it into a JSON array.
            obj["mail_id_list"] = new JsonData();
            for (var i = 0; i < mailList.Count; ++i)
            {
                // IDs go into the array as JSON integers, in list order.
                JsonData item = new JsonData(mailList[i]);
                obj["mail_id_list"].Add(item);
            }
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_READ_MAIL, obj, RespReadLetter);
        }

        public void RespReadLetter(JsonData obj)
        {
            if ((int)obj["errno"] == 0)
            {
                UISystem.Instance.showTip("领取成功");
                // Asks for the list again, and a successful reply to that clears the new-mail flag
                // and the dot.
                GetAllMails();
                CsREQ_READ_MAIL result = JsonMapper.ToObject<CsREQ_READ_MAIL>(obj["data"].ToJson());
                // The award panel opens only when the reply holds at least one award.
                if (result.award_list.Count > 0)
                {
                    UISystem.Instance.showAwardPanel(result.award_list);
                }

            }
            else
            {
                UISystem.Instance.showTip((string)obj["errstr"]);
            }
        }

        public void SetNewMailDot(bool value)
        {
            NewMailDot = value;
        }

        public bool GetNewMailDot()
        {
            return NewMailDot;
        }
        public void OnNewMail(SocketIOEvent e)
        {
            // Set before the menu check, so the notice is kept even when no main menu exists.
            SetNewMailDot(true);
            if (UIComponent<UIMainMenu>.HasInstance)
            {
                UIComponent<UIMainMenu>.Instance.SetRedDotActive(3, true);
            }
        }
    }
}
