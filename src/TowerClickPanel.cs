/*
 * Floating panel for one tower spot. OnClickShowPanelInfo opens ShowContainer only while the agent
 * has enabled input and UIFight's tower-click flag is set, then clears that shared flag so other
 * panels' checks fail until OnClickBG sets it again. InitChoosePanel fills the three
 * goChoosepanelArray entries according to the agent's status. The button handlers forward 1-based
 * indexes or a sale to the agent and then close.
 */
using UnityEngine;
using System.Collections.Generic;
using JALTEVIO.Framework;
using EVBEZA;

public class TowerClickPanel : MonoBehaviour
{
    public TowerSkillUpdate[] goChoosepanelArray;
    public GameObject ShowContainer;
    public TowerClickAgent mAgent;
    public GameObject HuishouBtn;
    public UILabel saleLabel;
    bool enabelUI = false;
    public void OnClickShowPanelInfo()
    {
        if ( enabelUI == true && UIComponent<UIFight>.Instance.GetTowerClick() == true )
        {
            ShowContainer.SetActive(true);
            UIComponent<UIFight>.Instance.SetTowerClick(false);
        }

    }

    public void OnClickBG()
    {
        ShowContainer.SetActive(false);
        UIComponent<UIFight>.Instance.SetTowerClick(true);
    }

    public void SetUIEnabel(bool value)
    {
        enabelUI = value;
    }
    public void InitChoosePanel()
    {
        // The first three soldier configs supply the buy choices in the None status.
        List<XX_cont.TowerSoldierConfig> list = GameKernel.Get<IResBindata>().GetTowerSoliderConfigList();

        int soliderid = mAgent.SoliderID;
        List<int> idlist = new List<int>();
        Debug.Log(mAgent.CurSoliderStatus + string.Empty);
        switch (mAgent.CurSoliderStatus)
	    {
		// Shows buy choices with sprites touxiang-1 to touxiang-3 and ifzhuanshu 3 for the plain
		// frame. HuishouBtn stays hidden because there is nothing to sell.
		case Solider_Status.Solider_Status_None:
                for (int i = 0; i < 3; i++)
		        {
                    goChoosepanelArray[i].Init("touxiang-" + (i + 1), 3, string.Empty, list[i].CalledCost.ToString());
                    goChoosepanelArray[i].gameObject.SetActive(true);
		        }
                HuishouBtn.SetActive(false);
			    break;

             case Solider_Status.Solider_Status_Level_1:
                // Reads the soldier's SkillList1 ids; the loop below needs at least three of them.
                idlist = StringUtility.ParseMulIntString(
                    StringUtility.UTF8BytesToString(ref  (GameKernel.Get<IResBindata>().GetTowerSoliderConfig(soliderid)).SkillList1));
                for (int i = 0; i < 3; i++)
                {
                    goChoosepanelArray[i].gameObject.SetActive(true);
                    XX_cont.TowerSoldierSkillConfig skillConfig = GameKernel.Get<IResBindata>().GetTowerSoliderSkillConfig(idlist[i]);
                    goChoosepanelArray[i].Init(StringUtility.UTF8BytesToString(ref  skillConfig.PicResourcePath), skillConfig.IfZhuanshu, StringUtility.UTF8BytesToString(ref  skillConfig.SkillName), skillConfig.NeedCoin.ToString());

                }
                HuishouBtn.SetActive(true);
                    break;
            case Solider_Status.Solider_Status_Level_2:
                    idlist = StringUtility.ParseMulIntString(
                    StringUtility.UTF8BytesToString(ref  (GameKernel.Get<IResBindata>().GetTowerSoliderConfig(soliderid)).SkillList2));
                     for (int i = 0; i < 3; i++)
                     {
                         goChoosepanelArray[i].gameObject.SetActive(true);
                         XX_cont.TowerSoldierSkillConfig skillConfig = GameKernel.Get<IResBindata>().GetTowerSoliderSkillConfig(idlist[i]);
                         goChoosepanelArray[i].Init(StringUtility.UTF8BytesToString(ref  skillConfig.PicResourcePath), skillConfig.IfZhuanshu, StringUtility.UTF8BytesToString(ref  skillConfig.SkillName), skillConfig.NeedCoin.ToString());

                     }	
                HuishouBtn.SetActive(true);
			    break;
            // Any other status, such as Level_Max, hides all three choices and leaves only the
            // sale button.
            default:
                for (int i = 0; i < 3; i++)
                {
                    goChoosepanelArray[i].gameObject.SetActive(false);
                }
                HuishouBtn.SetActive(true);
                break;
	    }
    }

    public void OnClickUpdate1()
    {
        // The index is 1-based; the agent subtracts one when looking it up.
        mAgent.OnPanelClick(1);
        OnClickBG();
    }
    public void OnClickUpdate2()
    {
        mAgent.OnPanelClick(2);
        OnClickBG();
    }
    public void OnClickUpdate3()
    {
        mAgent.OnPanelClick(3);
        OnClickBG();
    }
    public void OnClickSale()
    {
        mAgent.DoSale();
        OnClickBG();
    }
}
