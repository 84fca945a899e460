/*
 * Runs a panel that lists skill ids as icons. Picking an icon gives that skill to the
 * Player-tagged object's SkillManager and removes it from the list. OnChangeAttr sends an
 * attribute change to the server and applies it locally at once. OnclickShowAllRandomPos spawns an
 * effect at every position from the scene position list.
 */
using UnityEngine;
using System.Collections.Generic;
using JALTEVIO.Framework;
using XX_cont;
using LitJson;
using SocketIO;

/// <summary>
/// Attribute info.
/// </summary>

public class AttrInfo
{
	/// <summary>
	/// Cast to ROLE_ATTR_TYPE when the attribute is applied locally.
	/// </summary>
	public int name;
	public string AttrValue;
}


public class UIZuobi : UIComponent<UIZuobi>
{
	public GameObject AttrContainer;
	public UIGrid m_grid;
	public GameObject attrElement;
	public GameObject goOpen;
	public GameObject goClose;
	public GameObject SkillContainer;
	public UIGrid SkillGrid;
	public GameObject SkillElement;
	public List<int> m_SkillInfoList = new List<int>();
	public GameObject PlayerGo;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame

	void Update () {
	}


	public void OnClickOpenPanel(){
		goOpen.SetActive(false);
		goClose.SetActive(true);
		SkillContainer.transform.localScale = Vector3.one;
	}

	public void OnClickClosePanel(){
		goOpen.SetActive(true);
		goClose.SetActive(false);
		SkillContainer.transform.localScale = Vector3.zero;
	}

	public void InitSkillLiet(List<int> k_SkillInfoList){
		// Appends to the existing list rather than replacing it, so duplicate ids are kept.
		for (int i = 0; i < k_SkillInfoList.Count; i++) {
			m_SkillInfoList.Add(k_SkillInfoList[i]);
		}
		RefreshSkillContainer();
	}

	public void RefreshSkillContainer(){
		// DestroyImmediate is needed here; Destroy is deferred to the end of the frame, so
		// childCount would never drop and the loop would not end.
		while(SkillGrid.transform.childCount > 0)
		{
			DestroyImmediate(SkillGrid.transform.GetChild(0).gameObject);
		}
		for(int i=0;i<m_SkillInfoList.Count;i++){
			GameObject go = NGUITools.AddChild(SkillGrid.gameObject,SkillElement);
			// The skill id is stored as the name so addSkill can parse it back.
			go.gameObject.name = m_SkillInfoList[i].ToString();
			XX_cont.SkillInfo skillinfo = GameKernel.Get<EVBEZA.IResBindata>().GetSkillInfo(m_SkillInfoList[i],1);
			go.GetComponent<UISprite>().spriteName = StringUtility.UTF8BytesToString(ref skillinfo.PicResourcePath);
		}
		SkillGrid.Reposition();
	}

	public void addSkill(GameObject go){
		if(PlayerGo == null){
			PlayerGo = GameObject.FindGameObjectWithTag("Player");
		}
		// int.Parse throws if the clicked object's name is not a number.
		PlayerGo.GetComponent<SkillManager>().AddSkill(int.Parse(go.name));
		// List.Remove drops only the first matching id.
		m_SkillInfoList.Remove(int.Parse(go.name));
		RefreshSkillContainer();
	}

	public void OnChangeAttr(AttrInfo info)
	{
		JsonData param = new JsonData();
		
		param["user_id"] = (double)GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData().UID;//角色uid
		param["room_id"] =  GameKernel.Get<EVBEZA.IBattlesys>().getCurRoomId();
		param["attr_name"] =  info.name;
		param["attr_value"] =  info.AttrValue;

		// The reply handler is empty, and the local change on the next line does not wait for the
		// server.
		SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_CHANGE_ATTR, param, ChangeAttrReqs);

		GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAttribute>().SetAttributeValue_((ROLE_ATTR_TYPE)info.name,info.AttrValue);

	}

	public void ChangeAttrReqs(JsonData obj)
	{
	}

	public void OnclickShowAllRandomPos(){
		MapPositionList info = GameKernel.Get<EVBEZA.IResBindata>().GetCurScenePositionList(2);

		GameObject go = EffectPool.instance.GetbulletFrompool(ENMEFFECTTYPE.JINGYANQIU);
		for (int i = 0; i < info.posions.Length; i++) {
			// The pooled object serves as a template; one clone is made at each position.
			GameObject go2 = Instantiate(go, new Vector3(info.posions[i].x,info.posions[i].y,info.posions[i].z), Quaternion.identity) as GameObject;
		}

	}
}
