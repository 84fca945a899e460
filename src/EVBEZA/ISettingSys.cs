/*
 * A settings store that is read by string key and written by a key and value pair, with user-name
 * setup and an event that passes a string.
 */
using System;

namespace EVBEZA
{
    /// <summary>
    /// 设置模块的接口
    /// </summary>
    public interface ISettingSys
    {
        /// <summary>
        /// 关于name的Key的事件
        /// </summary>
        event Action<string> OnNameChangeEvent;
        /// <summary>
        /// 根据key获取特定的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        string getSettingValue(string key);

        void SetValue(string KeyStr,string ValueStr);

        /// <summary>
        /// Overloaded with this no-argument form and a form that takes a string.
        /// </summary>
        void SetUserName ();

        bool CheckUserName ();

        void SetUserName (string str);

        string GetChineseRandomName ();
    }
}
