/*
 * Keeps two on/off switches, BGM and MUSIC, mirrored between PlayerPrefs and the in-memory
 * DicSetting, and manages the player's display name. Initialize must run first: it fills
 * DicSetting from PlayerPrefs or, when either key is missing, writes "On" for both. SetValue and
 * getSettingValue only see keys already in DicSetting. Changing BGM calls AudioSystem's PlayBgm
 * after the new value is stored. The name methods read or write the PlayerPrefs key "UserName" and
 * copy it into the role data from IDatacenter; a random name is built from rows of the random-name
 * table, with a random alphanumeric string as fallback.
 */
using UnityEngine;
using System.Collections.Generic;
using JALTEVIO.Framework;
using System;
using System.Security.Cryptography;

namespace EVBEZA
{
    public class SettingSystem : Iinitializeable, ISettingSys
    {

        #region 接口实现
        public void Initialize()
        {
            // ReadLocalSetting fills DicSetting only when both keys hold a non-empty value;
            // otherwise defaults are written and loaded instead.
            if (!ReadLocalSetting())
            {
                GeneratDefaultSetting();
            }
        }

        public void UnInitialize()
        {


        }

        /// <summary>
        /// 创建默认设定
        /// </summary>
        public void GeneratDefaultSetting()
        {
            // Both switches default to On and are saved before being mirrored; Dictionary.Add
            // throws on an existing key, so this expects DicSetting to lack both keys, as it does
            // after a failed ReadLocalSetting on a fresh instance.
            PlayerPrefs.SetString(BGMSettingStr, OnStr);
            PlayerPrefs.SetString(MUSICSettingStr, OnStr);
            PlayerPrefs.Save();
            DicSetting.Add(BGMSettingStr, PlayerPrefs.GetString(BGMSettingStr));
            DicSetting.Add(MUSICSettingStr, PlayerPrefs.GetString(MUSICSettingStr));
        }

        public void SetValue(String KeyStr, String ValueStr)
        {
            // Unknown keys are ignored without error, so only keys loaded by Initialize can
            // change; the dictionary and PlayerPrefs are updated and saved before OnSetValue
            // reacts.
            if (DicSetting.ContainsKey(KeyStr))
            {
                DicSetting[KeyStr] = ValueStr;
                PlayerPrefs.SetString(KeyStr, ValueStr);
                PlayerPrefs.Save();
                OnSetValue(KeyStr);
            }
        }

        public String getSettingValue(string key)
        {
            // An unknown key, or any key before Initialize, yields an empty string rather than
            // throwing.
            string str = string.Empty;
            if (DicSetting.ContainsKey(key))
            {
                str = DicSetting[key];
            }
            return str;
        }

        bool ReadLocalSetting()
        {
            // Unity's GetString returns an empty string for a missing key, so absent and empty
            // values count alike; one missing switch discards both stored values.
            if (PlayerPrefs.GetString(BGMSettingStr) == string.Empty || PlayerPrefs.GetString(MUSICSettingStr) == string.Empty)
            {
                return false;
            }
            else
            {
                // Clearing first lets the two Adds succeed even if the dictionary was filled
                // earlier.
                DicSetting.Clear();
                DicSetting.Add(BGMSettingStr, PlayerPrefs.GetString(BGMSettingStr));
                DicSetting.Add(MUSICSettingStr, PlayerPrefs.GetString(MUSICSettingStr));
            }
            return true;
        }

        //设置当前设置值
        void OnSetValue(String KeyStr)
        {
            // Only BGM has a side effect; MUSIC and any other key only change the stored value.
            switch (KeyStr)
            {
                case BGMSettingStr:
                    //更新当前的背景音乐
                    AudioSystem.Instance.PlayBgm();
                    break;
                case MUSICSettingStr:
                    break;
                default:
                    break;
            }
        }
        #endregion
        public void SetUserName()
        {
            // The generated name goes to PlayerPrefs and the role data, then an event is sent
            // carrying it under the nick_name key.
            string name = GetChineseRandomName();
            PlayerPrefs.SetString("UserName", name);

            GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName = name;

            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("nick_name", GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName);
            TalkingDataGA.OnEvent("设置游戏姓名", dict);
        }

        public bool CheckUserName()
        {
            // A non-empty stored name is copied into the role data as a side effect; false means
            // no name is stored yet.
            if (PlayerPrefs.GetString("UserName") != null && PlayerPrefs.GetString("UserName") != string.Empty)
            {
                GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName = PlayerPrefs.GetString("UserName");
                return true;
            }
            else
            {
                return false;
            }
        }

        public string GetRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
        {
            // 参数列表
            // 1. length:要获得的字符串长度
            // 2. useNum:是否使用数字
            // 3. useLow:是否使用小写字母
            // 4. useUpp:是否使用大写字母
            // 5. useSpe:是否使用特殊字符
            // 6. custom:要包含的自定義字符

            byte[] _rb = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(_rb);
            }

            // The four bytes from the cryptographic generator only seed System.Random, so each
            // call starts from a fresh seed while the characters themselves come from
            // System.Random.
            System.Random random = new System.Random(BitConverter.ToInt32(_rb, 0));
            // s starts as null, so a length of zero or less returns null, not an empty string. The
            // pool is custom followed by each enabled set; digits, lower and upper with an empty
            // custom give 62 characters.
            string s = null;
            string str = custom;
            if (useNum == true) { str += "0123456789"; }
            if (useLow == true) { str += "abcdefghijklmnopqrstuvwxyz"; }
            if (useUpp == true) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
            if (useSpe == true) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
            for (int i = 0; i < length; i++)
            {
                // The upper bound of Random.Next is exclusive, so every character of the pool,
                // including the last, can be picked. For example, digits only yields 0 to 9.
                // An empty pool makes Substring throw.
                s += str.Substring(random.Next(0, str.Length), 1);
            }
            return s;
        }
        public string GetChineseRandomName()
        {
            // Row 0 of the random-name table holds numbers, not names: its PreName text is parsed
            // as maxLength and its LastName text as minLength, and a non-numeric value makes
            // int.Parse throw.
            int maxLength = int.Parse(StringUtility.UTF8BytesToString(ref GameKernel.Get<IResBindata>().GetRandomNameInfo(0).PreName));
            int minLength = int.Parse(StringUtility.UTF8BytesToString(ref GameKernel.Get<IResBindata>().GetRandomNameInfo(0).LastName));
            // The integer Random.Range excludes its upper bound, so rows 1 to maxLength - 1 can be
            // picked; maxLength 50 gives rows 1 to 49. Both pieces are drawn from that range and
            // use the PreName field of their row.
            XX_cont.RandomNameInfo middleName = GameKernel.Get<IResBindata>().GetRandomNameInfo(UnityEngine.Random.Range(1, maxLength));
            XX_cont.RandomNameInfo lastName = GameKernel.Get<IResBindata>().GetRandomNameInfo(UnityEngine.Random.Range(1, maxLength));

            if (middleName == null || lastName == null)
            {
                // If either row lookup returns null, a six-character string of digits and letters
                // is used instead.
                return GetRandomString(6, true, true, true, false, string.Empty);
            }


            string middleNameStr = StringUtility.UTF8BytesToString(ref middleName.PreName);
            string lastNameStr = StringUtility.UTF8BytesToString(ref lastName.PreName);
            return middleNameStr + lastNameStr;
        }

        public void SetUserName(string str)
        {
            // Unlike the no-argument overload, this raises OnNameChangeEvent, once the role data
            // and PlayerPrefs already hold the new name.
            GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName = str;
            PlayerPrefs.SetString("UserName", str);
            if (OnNameChangeEvent != null)
            {
                OnNameChangeEvent(str);
            }

        }

        public event Action<string> OnNameChangeEvent;
        #region 成员变量
        /// <summary>
        /// Mirrors PlayerPrefs for BGM and MUSIC; it is public, so writing it directly bypasses
        /// PlayerPrefs and OnSetValue.
        /// </summary>
        public Dictionary<String, String> DicSetting = new Dictionary<String, String>();
        public const String BGMSettingStr = "BGM";
        public const String MUSICSettingStr = "MUSIC";
        public const String OnStr = "On";
        public const String OffStr = "Off";
        #endregion
    }
}
