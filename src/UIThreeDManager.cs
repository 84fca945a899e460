/*
 * Keeps 2D UI objects over 3D world objects. Each tracked UI object is paired with an empty agent
 * GameObject in m_mapAgentToRealObj. Every frame, Update projects each agent's world position
 * through the main camera to the screen, then through the parent UI camera back into UI space, and
 * places the UI object there. Damage tips use this mapping too and are pooled per TipsType, so
 * RmDamageTip only hides a tip for later reuse. Start must run before any damage tip call, because
 * it creates the pool lists.
 */
using UnityEngine;
using JALTEVIO.Framework;
using System.Collections.Generic;

public class UIThreeDManager : UIComponent<UIThreeDManager>
{
	public void InitCamera ()
	{

	}
	
	void Start ()
	{
		// Needs an object tagged MainCamera, and this object's parent must carry the UI Camera.
		GameObject mainCameraObj = GameObject.FindGameObjectWithTag("MainCamera");
		GameObject uiCameraObj = this.transform.parent.gameObject;
		m_a3dCamera = mainCameraObj.GetComponent<Camera>();
		m_a2dCamera = uiCameraObj.GetComponent<Camera>();

		// Fills all seven pool slots, so a TipsType cast to int must be between 0 and 6.
		for(int i=0;i<damagetoipPool.Length;i++)
		{
			damagetoipPool[i] = new List<DamageTipPoolItem>();
		}
		
	}
	
	void Update ()
	{
		aEunumerator = m_mapAgentToRealObj.GetEnumerator();
		while (aEunumerator.MoveNext()) {
			// Destroyed Unity objects compare equal to null, so such pairs are skipped but stay in
			// the map.
			if(aEunumerator.Current.Key == null || aEunumerator.Current.Value ==null)
			{
				continue;
			}
			Vector3 obj_2dPos = TransThePos(aEunumerator.Current.Key.transform.position);
			// Offsets the projected point by 0.25 units down and left, and flattens z to 0.
			aEunumerator.Current.Value.transform.position = new Vector3(obj_2dPos.x - 0.25f, obj_2dPos.y - 0.25f, 0);
			if(m_a2dCamera!= null)
			{
				aEunumerator.Current.Value.transform.rotation = m_a2dCamera.transform.rotation;
			}
			aEunumerator.Current.Value.transform.localScale = Vector3.one;
		}
	}
	
	public GameObject AttachTheObject(GameObject _aGUIObject)
	{
		// Calc the pos in 3D world
		// Init the empty object & set transform of it to the GUI item
		GameObject emptyObject = new GameObject(_aGUIObject.name + "(Agent)");
		emptyObject.transform.position = _aGUIObject.transform.position;
		emptyObject.transform.rotation = _aGUIObject.transform.rotation;
		// The agent gets the negated scale of the GUI object.
		emptyObject.transform.localScale = -_aGUIObject.transform.localScale;
		emptyObject.transform.parent = this.gameObject.transform;
		// The GUI object is moved under this manager; Update then drives its position, rotation
		// and scale.
		_aGUIObject.transform.parent = this.gameObject.transform;
		// The returned agent is what callers move in the world; Dictionary.Add throws if that key
		// is already present.
		m_mapAgentToRealObj.Add(emptyObject, _aGUIObject);
		return emptyObject;
	}
				
	public void DetachTheAgent(GameObject _agent)
	{
		GameObject aguiObj;
		// Removes the pair and destroys both the agent and its UI object; an unknown or null agent
		// does nothing.
		if(_agent != null && m_mapAgentToRealObj.TryGetValue(_agent, out aguiObj))
		{
			m_mapAgentToRealObj.Remove(_agent);
			Destroy(_agent);
			Destroy(aguiObj);
		}
	}
		
	public Vector3 TransThePos(Vector3 WprldPos)
	{
		// With either camera missing, Update places objects at (-0.25, -0.25, 0).
		if(m_a2dCamera== null || m_a3dCamera == null)
		{
			return Vector3.zero;
		}
		
		Vector3 kScreenpos = m_a3dCamera.WorldToScreenPoint(WprldPos);
		Vector3 wordPos = m_a2dCamera.ScreenToWorldPoint(kScreenpos);
		// Output
		return wordPos;
	}
	
	GameObject FindOrCreateDamageTipInfo(TipsType type, out GameObject agent,out UILabel label,out UISprite sprite)
	{
		//find a recycle item
		DamageTipPoolItem item = null;
		// Reuses the first inactive tip of this type and restarts its legacy Animation from the
		// start.
		for(int i=0;i<damagetoipPool[(int)type].Count;i++)
		{
			item = damagetoipPool[(int)type][i];
			if(item.tip != null && item.tip.activeSelf == false)
			{
				//rewind anim
				item.tip.animation.Rewind();
				item.tip.animation.Play();
				
				//find agent
				if(!objToAgentMap.TryGetValue(item.tip,out agent))
				{
					label = null;
					sprite = null;
					return null;
				}
				
				label = item.label;
				sprite = item.sprit;
				item.tip.SetActive(true);
				
				return item.tip;
			}
		}
		
		//create one
		item = new DamageTipPoolItem();
		item.tip = ResourceSystem.Instance.CreateTheTip(type);
		item.tip.transform.parent = this.transform;
		
		
		// A new tip gets its own agent, registered in both maps so it can be found in either
		// direction.
		agent = new GameObject ("DamageAgent");
		agent.transform.parent = this.transform;
		
		
		item.label = item.tip.GetComponentInChildren<UILabel>();
		item.sprit = item.tip.GetComponent <UISprite>();
		label = item.label;
		sprite = item.sprit;
		
		damagetoipPool[(int)type].Add(item);
		m_mapAgentToRealObj.Add(agent,item.tip);
		objToAgentMap.Add(item.tip, agent);
		
		return item.tip;
	}
	
	public GameObject IncreaseDamageTip(string strDamageValue, TipsType type, out GameObject tip)
	{
		GameObject agent = null;
		UILabel label = null;
		UISprite sprite = null;
		tip = FindOrCreateDamageTipInfo(type, out agent,out label, out sprite);
		if(tip == null || agent == null)
		{
			return null;
		}
		
		//set value of label to show
		if(label != null)
		{
			label.text = strDamageValue;
		}
		// Copies the tip's scale onto the agent; the returned agent is what the caller positions.
		agent.transform.localScale = tip.transform.localScale;
		return agent;
	}

	// Func to remove the damage tip preifab
	public void RmDamageTip(GameObject agent)
	{
		if (agent == null)
		{
			return;
		}
		GameObject obj;
		if(m_mapAgentToRealObj.TryGetValue(agent , out obj))
		{
			// The tip stays in both maps and its pool, so FindOrCreateDamageTipInfo can reuse it
			// once it is inactive.
			obj.transform.localScale = Vector3.zero;
			obj.name = "DieTip";
			obj.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Caches the label and sprite so a reused tip needs no GetComponent lookups.
	/// </summary>
	class DamageTipPoolItem
	{
		public GameObject tip;
		public UILabel label;
		public UISprite sprit;
	}
#region private componets
	private Dictionary<GameObject, GameObject>.Enumerator aEunumerator;
    private Camera m_a3dCamera = null;
    private Camera m_a2dCamera = null;
    private Dictionary<GameObject, GameObject> m_mapAgentToRealObj = new Dictionary<GameObject, GameObject>();
	/// <summary>
	/// Reverse of m_mapAgentToRealObj for damage tips, used to find a pooled tip's agent.
	/// </summary>
	private Dictionary<GameObject, GameObject> objToAgentMap = new Dictionary<GameObject, GameObject>();//<damage_obj,agent>
	private List<DamageTipPoolItem>[] damagetoipPool = new List<DamageTipPoolItem>[7];//enum用于锁定物体类型
#endregion
}
