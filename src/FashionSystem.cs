/*
 * Tracks which fashion items the player owns and which fashion ID is worn for each fashion type,
 * and attaches fashion prefabs under a character's "Fashion" child. Initialize loads the config
 * list and subscribes to a socket notification, and UnInitialize must unsubscribe with the same
 * event string and handler. InitSelfFashion fills the owned list and the current type-to-ID map
 * from entries with status 2, then copies that map into the cached map, and SetBaseMap and
 * RemoveBaseMap keep both maps in step. AddFashionToBody walks a list of IDs and hands each
 * non-body config to AddOneFashionToBody, which reuses or instantiates the prefab and registers it
 * with PlayerCtrl.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using SocketIO;
using XX_cont;
using EVBEZA;
using JALTEVIO.Framework;


/// <summary>
/// 时装系统
/// </summary>
public class FashionSystem : Iinitializeable, IFashionSys
{
	//url 时装系统资源base路径
	public const string FashionUrl = "Prefabs/Fashion/";

	/// <summary>
	/// Set by InitSelfFashion when an entry with ID 8 has status 2, and otherwise only through
	/// SetfishHuojianFlag; entries with IDs 8 and 9 never enter cur_FashionMap.
	/// </summary>
	private bool fishhuojianFlag;
	private bool iceBombFlag;

	public List<CSFashionInfo> SelfFashionList; 

	public List<FashionConfig> FashionConfigList;

	/// <summary>
	/// Keyed by fashion type, so each type holds at most one ID and a later entry of the same type
	/// overwrites an earlier one.
	/// </summary>
	public Dictionary<int,int> cur_FashionMap = new Dictionary<int, int>();
	/// <summary>
	/// Null until InitSelfFashion or ReFillChachedMap runs; both build a new Dictionary from
	/// cur_FashionMap, so later edits to one map do not show in the other.
	/// </summary>
	public Dictionary<int,int> cached_FashionMap;
    public void Initialize()
    {
        SelfFashionList = new List<CSFashionInfo>();
        FashionConfigList = EVBEZA.BinData.GetBinDataByFilePath<FashionConfig>("Bindata/FashionConfig");
        // The event name is the enum's integer value turned into a string.
        SocketIOComponent.Instance.On(((int)NetWorkTypeEnm.NOTIFY_RANKING_CHANGE).ToString(), OnFashionEndTime);
    }
    public void UnInitialize()
    {
        SelfFashionList = null;
        FashionConfigList = null;
        SocketIOComponent.Instance.Off(((int)NetWorkTypeEnm.NOTIFY_RANKING_CHANGE).ToString(), OnFashionEndTime);
    }
    /// <summary>
    /// 获取当前时装数据 这里的执行逻辑就是mapk是时装类型 v是时装Id
    /// </summary>
    /// <returns></returns>
	public Dictionary<int, int> GetCurMap()
	{
		return cur_FashionMap;
	}

	/// <summary>
	///从服务器广播信息获取时装信息
	/// </summary>
	/// <param name="_key">时装类型.</param>
	/// <param name="_value">时装ID.</param>
	public void SetBaseMap(int _key,int _value)
	{
		// Upsert into both maps; for example, SetBaseMap(3, 12) while type 3 holds 10 leaves 12 in
		// each map.
		if (cur_FashionMap.ContainsKey (_key)) {
			cur_FashionMap [_key] = _value;
		}else {
			cur_FashionMap.Add (_key, _value);
		}
		// Unlike RemoveBaseMap, this does not check for null; InitSelfFashion builds the cached map.
		if (cached_FashionMap.ContainsKey (_key)) {
			cached_FashionMap [_key] = _value;
		}
		else {
			cached_FashionMap.Add(_key,_value);
		}
	}

    public void RemoveBaseMap(int _key)
    {
        if (cur_FashionMap.ContainsKey(_key))
        {
            cur_FashionMap.Remove(_key);
        }
        // Cached map may still be null if InitSelfFashion has not run.
        if (cached_FashionMap != null && cached_FashionMap.ContainsKey(_key))
        {
            cached_FashionMap.Remove(_key);
        }
    }

	/// <summary>
	/// 为玩家快速换衣准备的数据 避免共同修改Map对象，特意脱离，然后修改cur时装对象时就不必把Chache的对象dirty了
	/// </summary>
	/// <returns>The chached map.</returns>
	public Dictionary<int, int> GetCachedMap() 
	{
		return cached_FashionMap;
	}
	/// <summary>
	/// 出生后初始化自己时装列表
	/// </summary>
	/// <param name="_fashionList">Fashion list.</param>
	public void InitSelfFashion(List<CSFashionInfo> _fashionList)
	{
		// Every entry is appended whatever its status, so a second call adds the same entries
		// again.
		for (int i=0;i<_fashionList.Count;i++)
		{
			SelfFashionList.Add (_fashionList[i]);
			if(_fashionList[i].fashionStatus == 2)
			{
                if (_fashionList[i].fashionId == 8)
                {
                    fishhuojianFlag = true;
                }
                else if(_fashionList[i].fashionId == 9)
                {
                    iceBombFlag = true;
                }
                else
                {
                    // The map key is the config's Type rather than the fashion ID.
                    FashionConfig config = GameKernel.Get<IResBindata>().GetFashionConfigById(_fashionList[i].fashionId);
                    if (cur_FashionMap.ContainsKey(config.Type))
                    {
                        cur_FashionMap[config.Type] = config.ID;
                    }
                    else
                    {
                        cur_FashionMap.Add(config.Type, config.ID);
                    }
                }
			}
		}
		// The cached copy is built after the loop, so an empty list still leaves an empty map.
		cached_FashionMap = new Dictionary<int, int> (cur_FashionMap);
	}
	public void ReFillChachedMap()
	{
		cached_FashionMap = new Dictionary<int, int> (cur_FashionMap);
	}
	/// <summary>
	/// 根据id取时装具体信息
	/// </summary>
	/// <returns>The cs fashion info.</returns>
	/// <param name="id">Identifier.</param>
	public CSFashionInfo GetCsFashionInfo(int id)
	{
		// Linear scan that returns the first entry with a matching fashionId, or null when none
		// matches.
		for (int i = 0; i < SelfFashionList.Count; i++)
		{
			if(SelfFashionList[i].fashionId == id)
			{
				return SelfFashionList[i];
			}
		}
		return null;
	}
	public void ChangeSelfFashion(CSFashionInfo info)
	{
		// Replaces every entry with the same fashionId; when none matches, the list is left
		// unchanged and info is not appended.
		for (int i = 0; i < SelfFashionList.Count; i++)
		{
			if(SelfFashionList[i].fashionId == info.fashionId)
			{
				SelfFashionList[i] = info;
			}
		}
	}

	//购买时装
	public void ReqBuyFashion(int fashionId, int buy_type)
	{
		
		JsonData json = new JsonData();
		// The UID is cast to double before it is stored in the JSON request.
		json["user_id"] = (double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID;
		json["fashion_id"] = fashionId;
		json["buy_type"] = buy_type;
		
		SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_BUY_FASHION, json, (obj) => 
		    {
				// Only a nonzero errno is handled, by showing errstr; on success this callback
				// changes no local state.
				if ((int)obj["errno"] == 0)
				{
				}
				else
				{
					UISystem.Instance.showTip((string)obj["errstr"]);
				};
			},false);
		
	}
	
	//request协议装备时装
	public void ReqEquipFashion(int fashion_id_Equip, int fashion_id_UnEquip)
	{
		
	}
	
	//request协议脱下时装
	public void ReqUnEquipFashion(int fashion_id_UnEquip)
	{
		
	}

	/// <summary>
	/// Changs my fashion.编辑时装列表后，刷新身上时装
	/// </summary>
	/// <param name="parent">Parent.</param>

	public void AddFashionToBody(Transform parent,List<int> fashionIdList,bool Battle = true)
	{
		// The returned GameObject is discarded; body-type configs are skipped both here and in
		// AddOneFashionToBody.
		for(int i = 0; i < fashionIdList.Count; i++)
		{
			//1. get config data
			FashionConfig fashionConfig = GameKernel.Get<IResBindata>().GetFashionConfigById(fashionIdList[i]);
            //身体类的时装不穿戴
            if (fashionConfig.Type == (int)FashionType.FASHION_BODY)
                continue;
			//2. get res
			GameObject fashion = AddOneFashionToBody(parent,fashionConfig,Battle);
		}
	}

    /// <summary>
    /// 水晶时装时间到，刷新排名信息
    /// </summary>
    /// <param name="e"></param>
    public void OnFashionEndTime(SocketIOEvent e)
    {
        string s = e.jsondata.ToJson();

        // Re-serializes the event payload and maps it to a typed object, then overwrites the role
        // data's ranking with new_rankinfo.
        CsNOTIFY_RANKING_CHANGE mes = JsonMapper.ToObject<CsNOTIFY_RANKING_CHANGE>(s);
        GameKernel.Get<IDatacenter>().GetTheRoleData().m_CompetitionRanking = mes.new_rankinfo;
    }

	/// <summary>
	/// 根据传入的config生成 全新合并的一个时装
	/// </summary>
	/// <returns>The one fashion to body.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="config">Config.</param>
	public GameObject AddOneFashionToBody(Transform parent, FashionConfig config,bool Battle)
	{
        if (config.Type == (int)FashionType.FASHION_BODY)
            return null;
        //无论用哪种技能，身上都只有一个技能时装
        if (parent.FindChild("Fashion/" + config.ID) != null)
        {
            return parent.FindChild("Fashion/" + config.ID).gameObject;
        }

		// ResouresePath is decoded from UTF-8 bytes and appended to FashionUrl to form the cached
		// resource key.
		GameObject f = ResourceSystem.Instance.GetCachedGo(FashionUrl + StringUtility.UTF8BytesToString(ref config.ResouresePath)) as GameObject;
		GameObject fashion = GameObject.Instantiate(f) as GameObject;
		if(config.Type == (int)FashionType.FASHION_CHONGWU)
		{
            // Outside battle the pet is parented under Fashion with PetFollow disabled. In battle
            // it is placed at the parent's world position with the parent as its follow target,
            // and it is not placed under Fashion, so the lookup above and DeleteFashionOnBody do
            // not find it.
            if (!Battle)
            {
                fashion.transform.SetParent(parent.FindChild("Fashion"));
                fashion.transform.localPosition = Vector3.zero;
                fashion.transform.localRotation = Quaternion.Euler(Vector3.zero);
                fashion.GetComponent<PetFollow>().enabled = false;
            }
            else
            {
                fashion.transform.position = parent.position;
                fashion.GetComponent<PetFollow>().Target = parent;
            }
		}
		else
		{
			fashion.transform.SetParent(parent.FindChild("Fashion"));
			fashion.transform.localPosition = Vector3.zero;
			fashion.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		// Naming the object after the config ID is what lets the "Fashion/" + ID lookups find it
		// later.
		fashion.name = config.ID.ToString();
		// A FASHION_JIAOYIN item replaces any existing fx_dust child and is handed to PlayerCtrl
		// as huichen.
		if(config.Type == (int)FashionType.FASHION_JIAOYIN)
		{
			Transform dust = parent.FindChild("Fashion/fx_dust");
			if(dust != null)
			{
				GameObject.Destroy(dust.gameObject);
			}
			parent.GetComponent<PlayerCtrl>().huichen = fashion.transform;
		}
		// Requires a PlayerCtrl on parent; every non-body type, pets included, is registered as a
		// part.
		parent.GetComponent<PlayerCtrl>().SetPart((FashionType)config.Type, fashion.transform);
		return fashion;
	}

	public void DeleteFashionOnBody(Transform parent,int id)
	{
		Transform part = parent.FindChild("Fashion/" + id);
		if(part != null)
		{
			// DestroyImmediate removes the child at once, so a following AddOneFashionToBody with
			// the same ID instantiates a new object instead of returning the one being removed.
			GameObject.DestroyImmediate(part.gameObject);
		}
    }
    
	public void SetfishHuojianFlag(bool value)
	{
		fishhuojianFlag = value;
	}
	public bool getfishhuojianFlag()
	{
		return fishhuojianFlag;
	}
	
	public void SeticeBombFlag(bool value)
	{
		iceBombFlag = value;
	}
	public bool geticeBombFlag()
	{
		return iceBombFlag;
	}

}
