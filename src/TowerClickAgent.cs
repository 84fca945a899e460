/*
 * Controls one tower spot. At Start it instantiates a TowerClickPanel prefab, attaches it through
 * UIThreeDManager and keeps it at an offset from this object every frame. A Player-tagged collider
 * entering or leaving its trigger toggles the panel's input and the HighGo highlight. Panel clicks
 * come back through OnPanelClick, which buys a soldier or applies a skill upgrade depending on
 * CurSoliderStatus. Each purchase spends IBattlesys tower score and adds half its cost to
 * TotalBuildMoney, which DoSale refunds; InitChoosePanel then redraws the panel for the new
 * status.
 */
using UnityEngine;
using System.Collections.Generic;
using JALTEVIO.Framework;
using EVBEZA;

public class TowerClickAgent : MonoBehaviour
{
    public float OffsetY;
    public float OffsetX;
    public GameObject m_agent;
    public GameObject m_ClickPanel;
    public TowerClickPanel tw;
    public GameObject HighGo;
    public Solider_Status CurSoliderStatus;
    public int SoliderID = 0;
    public int TotalBuildMoney = 0;
    public GameObject GoSolider = null;
    public UILabel LabelSale;
    // Use this for initialization
	void Start ()
	{
        InitTowerClickPanel();
        // These values are set after InitTowerClickPanel and replace any offsets set in the
        // inspector.
        OffsetY = 1.59f;
        OffsetX = 0.96f;
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (m_agent != null)
	    {
            // Only x and y are offset; the panel keeps this object's z.
            m_agent.transform.position = new Vector3(transform.position.x + OffsetX, transform.position.y + OffsetY, transform.position.z);
	    }
	}

    public void InitTowerClickPanel()
    {
        // The UIThreeDManager UI is created first because AttachTheObject below reads its
        // Instance.
        if (!UIComponent<UIThreeDManager>.HasInstance)
        {
            UISystem.Instance.CreateTheUIByName("UIThreeDManager");
        }
        CurSoliderStatus = Solider_Status.Solider_Status_None;
        GameObject go = Resources.Load("Prefabs/UI/TowerClickPanel") as GameObject;
        if (go == null)
        {
            Debug.LogError("Prefab is Null");
        }
        m_ClickPanel = Instantiate(go) as GameObject;
        tw = m_ClickPanel.GetComponent<TowerClickPanel>();
        // mAgent has to be set before InitChoosePanel, which reads this agent's SoliderID and
        // CurSoliderStatus.
        tw.mAgent = this;
        tw.InitChoosePanel();
        m_agent = UIComponent<UIThreeDManager>.Instance.AttachTheObject(m_ClickPanel);
    }

    public void SetUIEnabel(bool value)
    {
        tw.SetUIEnabel(value);
    }

    void OnTriggerEnter(Collider _aother)
    {

        if (_aother.gameObject.CompareTag("Player"))
        {
            SetUIEnabel(true);
            HighGo.SetActive(true);
        }

    }
    void OnTriggerExit(Collider _aother)
    {
        if (_aother.gameObject.CompareTag("Player"))
        {
            SetUIEnabel(false);
            HighGo.SetActive(false);
         }
    }
    public void OnPanelClick(int i)
    {
        // In the None status the index picks a soldier to buy; in any other status it picks a
        // skill.
        if (CurSoliderStatus == Solider_Status.Solider_Status_None)//购买士兵
        {
               DoBuyRole(i);
        }
        else
        {
            DoSkillUpdate(i);
        }
    }
    public void DoBuyRole(int i)
    {

        // i is 1-based, matching the panel buttons. Button 2 reads config list[1], which is the
        // entry InitChoosePanel showed on the second choice.
        XX_cont.TowerSoldierConfig info =GameKernel.Get<IResBindata>().GetTowerSoliderConfigList()[i-1];
            // When the score is short, a tip is shown and nothing else changes.
            if (GameKernel.Get<IBattlesys>().GetCurtowerScore() < info.CalledCost)
            {
                UISystem.Instance.showTip("积分不够");
                return;
            }
            SoliderID = info.ID;
            GoSolider = GameKernel.Get<IBattlesys>().CreateTowerSolider(SoliderID, transform.position);
            CurSoliderStatus = Solider_Status.Solider_Status_Level_1;
            // Half the cost, truncated, is kept as refundable value; a cost of 75 adds 37.
            TotalBuildMoney += (int)(info.CalledCost * 0.5f);
            tw.saleLabel.text = TotalBuildMoney.ToString();
            tw.InitChoosePanel();
              GameKernel.Get<IBattlesys>().SetCurtowerScore(GameKernel.Get<IBattlesys>().GetCurtowerScore()-info.CalledCost);
          

    }
    public void DoSkillUpdate(int i)
    {
        List<int> idlist = new List<int>();
        XX_cont.TowerSoldierConfig SolicerConfig = GameKernel.Get<IResBindata>().GetTowerSoliderConfig(SoliderID);
        // Only Level_1 and Level_2 fill idlist. In other statuses the panel hides its choice
        // buttons.
        if (CurSoliderStatus == Solider_Status.Solider_Status_Level_1)
        {
            idlist = StringUtility.ParseMulIntString( StringUtility.UTF8BytesToString(ref SolicerConfig.SkillList1));
        }
        else if (CurSoliderStatus == Solider_Status.Solider_Status_Level_2)
        {
            idlist = StringUtility.ParseMulIntString(StringUtility.UTF8BytesToString(ref SolicerConfig.SkillList2));
        }
        XX_cont.TowerSoldierSkillConfig SkillConfig = GameKernel.Get<IResBindata>().GetTowerSoliderSkillConfig(idlist[i - 1]);
        if (GameKernel.Get<IBattlesys>().GetCurtowerScore() < SkillConfig.NeedCoin)
        {
            UISystem.Instance.showTip("积分不够");
            return;
        }
            // Status advances one step per upgrade: Level_1 to Level_2, then Level_2 to Level_Max.
            if (CurSoliderStatus == Solider_Status.Solider_Status_Level_1)
            {
                CurSoliderStatus = Solider_Status.Solider_Status_Level_2;
            }
            else if (CurSoliderStatus == Solider_Status.Solider_Status_Level_2)
            {
                CurSoliderStatus = Solider_Status.Solider_Status_Level_Max;
            }
            TotalBuildMoney += (int)(SkillConfig.NeedCoin * 0.5f);
        tw.saleLabel.text = TotalBuildMoney.ToString();
            // The spawned soldier must carry a SkillManager to receive the skill.
            GoSolider.GetComponent<SkillManager>().DealWithTowerSkill(SkillConfig);
            tw.InitChoosePanel();
              GameKernel.Get<IBattlesys>().SetCurtowerScore(GameKernel.Get<IBattlesys>().GetCurtowerScore()- SkillConfig.NeedCoin);

        
    }

    /// <summary>
    /// Refunds all stored half-costs, destroys the soldier and returns the spot to None. For
    /// example, buying at 100 and upgrading at 60 stores 50 + 30, so 80 is refunded.
    /// </summary>
    public void DoSale()
    {
        GameKernel.Get<IBattlesys>().SetCurtowerScore(GameKernel.Get<IBattlesys>().GetCurtowerScore() + TotalBuildMoney);
        TotalBuildMoney = 0;
        tw.saleLabel.text = string.Empty;
        GameObject.Destroy(GoSolider);
        CurSoliderStatus = Solider_Status.Solider_Status_None;
        tw.ShowContainer.SetActive(false);
        tw.InitChoosePanel();
    }
}
