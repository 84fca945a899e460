/*
 * Keeps the BGM and MUSIC on/off settings in a dictionary mirrored to PlayerPrefs, and picks,
 * stores and restores the player's name. Initialize loads both settings from PlayerPrefs, or
 * writes "On" for each when either is missing. SetValue updates the dictionary and PlayerPrefs
 * together, then lets OnSetValue react, which replays background music for BGM. SetUserName builds
 * a name from two random name-table rows, saves it under "UserName", copies it into the role data
 * and reports it as an analytics event; CheckUserName restores a saved name into the role data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Text;
using EVBEZA;
using XX_cont;
using JALTEVIO.Framework;

public interface ISettingSys
{
	string getSettingValue(string key);
	void SetValue(string KeyStr,string ValueStr);
	void SetUserName();
	bool CheckUserName();

    string GetChineseRandomName();
}

public class SettingSystem : Iinitializeable,ISettingSys
{
    public const string BGMSettingStr = "BGM";
    public const string MUSICSettingStr = "MUSIC";
    public const string OnStr = "On";
    public const string OffStr = "Off";

    /// <summary>
    /// Holds only the keys added by ReadLocalSetting or GeneratDefaultSetting; SetValue ignores any
    /// other key, and getSettingValue returns an empty string for it.
    /// </summary>
    public Dictionary<string, string> DicSetting = new Dictionary<string,string>();

    public void Initialize()
    {
        if(!ReadLocalSetting())
        {
            GeneratDefaultSetting();
        }
    }

    public void UnInitialize()
    {

    }


    /// <summary>
    /// Uses Add, so both keys must be absent from DicSetting; calling it once they are present
    /// throws ArgumentException.
    /// </summary>
    public void GeneratDefaultSetting()
    {
        PlayerPrefs.SetString(BGMSettingStr,OnStr);
        PlayerPrefs.SetString(MUSICSettingStr, OnStr);
        PlayerPrefs.Save();

        DicSetting.Add(BGMSettingStr, PlayerPrefs.GetString(BGMSettingStr));
        DicSetting.Add(MUSICSettingStr,PlayerPrefs.GetString(MUSICSettingStr));
        
    }

    public void SetValue(string KeyStr,string ValueStr)
    {
        if(DicSetting.ContainsKey(KeyStr))
        {
            DicSetting[KeyStr] = ValueStr;

            PlayerPrefs.SetString(KeyStr, ValueStr);
            PlayerPrefs.Save();
            OnSetValue(KeyStr);
        }
    }

	public string getSettingValue(string key)
	{
		var result = string.Empty;
		if(DicSetting.ContainsKey(key))
		{
            result = DicSetting[key];
		}
        return result;
	}

    bool ReadLocalSetting()
    {
        // GetString returns an empty string for a missing key, so a missing or blank entry for
        // either setting makes Initialize fall back to the defaults.
        if(PlayerPrefs.GetString(BGMSettingStr) == string.Empty || PlayerPrefs.GetString(MUSICSettingStr) == string.Empty)
        {
            return false;
        }
        DicSetting.Clear();
        DicSetting.Add(BGMSettingStr, PlayerPrefs.GetString(BGMSettingStr));
        DicSetting.Add(MUSICSettingStr, PlayerPrefs.GetString(MUSICSettingStr));

		return true;
    }

    void OnSetValue(string KeyStr)
    {
        // Only BGM has an effect here; a MUSIC change is stored and saved but triggers nothing.
        switch (KeyStr)
        {
            case BGMSettingStr:
             {
                AudioSystem.Instance.PlayBgm();
                break ;
            }
		    case MUSICSettingStr:
			    {
			    	break;
			    }

        }
    }

    

   

    public void SetUserName()
    {
        string temp = GetChineseRandomName();
        PlayerPrefs.SetString("UserName", temp);
        GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName = temp;

        Dictionary<string, object> property = new Dictionary<string, object>();
        property.Add("nick_name", GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName);
        TalkingDataGA.OnEvent("设置游戏姓名", property);
    }

	public bool CheckUserName()
	{
        // A non-empty saved name is copied into the role data before returning true; otherwise the
        // role data is left unchanged.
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
        // Seeds System.Random from four cryptographic random bytes, so each call starts from a
        // fresh seed.
        byte[] b = new byte[4];
        new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(b);
        System.Random r = new System.Random(BitConverter.ToInt32(b, 0));
        string s = null, str = custom;

        if (useNum == true) 
        { str += "0123456789"; }
        if (useLow == true) 
        { str += "abcdefghijklmnopqrstuvwxyz"; }
        if (useUpp == true) 
        { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
        if (useSpe == true) 
        { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
        // Characters are drawn with replacement from the combined alphabet; a length of 0 returns
        // null because s starts as null, and an empty alphabet makes Substring throw
        // ArgumentOutOfRangeException.
        for (int i = 0; i < length; i++)
            s += str.Substring(r.Next(0, str.Length), 1);
        return s;
    }

    public string GetChineseRandomName()
    {
        int randomInt;      
        // Row 0 stores the row counts as text: its PreName bounds the first pick and its LastName
        // the second; non-numeric text makes Int32.Parse throw FormatException.
        int randomLastNameMax = System.Int32.Parse(StringUtility.UTF8BytesToString(ref GameKernel.Get<IResBindata>().GetRandomNameInfo(0).PreName));
        int randomPreNameMax= System.Int32.Parse(StringUtility.UTF8BytesToString(ref GameKernel.Get<IResBindata>().GetRandomNameInfo(0).LastName));

        // The integer Range excludes its upper bound, so a count of 100 picks a row from 1 to 99
        // and row 0 is never chosen.
        randomInt = UnityEngine.Random.Range(1, randomLastNameMax);
        RandomNameInfo info = GameKernel.Get<IResBindata>().GetRandomNameInfo(randomInt);

        randomInt = UnityEngine.Random.Range(1, randomPreNameMax);
        RandomNameInfo infoPre = GameKernel.Get<IResBindata>().GetRandomNameInfo(randomInt);

        // When either row lookup returns null, the name becomes a six-character string of digits
        // and upper and lower case letters.
        if (info == null || infoPre == null)
            return GetRandomString(6, true, true, true, false, string.Empty);

        string LastName = StringUtility.UTF8BytesToString(ref info.PreName);
        // Each half comes from the field whose count bounded its pick, of two separately picked rows.
        string PreName = StringUtility.UTF8BytesToString(ref infoPre.LastName);

       return LastName + PreName;
    }

}
