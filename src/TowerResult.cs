/*
 * Shows the end-of-battle tower stats. OnClickEnd destroys this UI and then calls ClearTowerData
 * on IBattlesys.
 */
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;

public class TowerResult : UIComponent<TowerResult>
{
    public UILabel LabelSoliderNum;
    public UILabel LabelBossNum;
    public UILabel LabelLastHp;
    public UILabel LabelgoldNUm;
    public void refresh(int soliderNum, int bossNum, int LastHp, int goldNUm)
    {
        // Each number is wrapped in NGUI color tags; the gold label shows only the number.
        LabelSoliderNum.text = "击杀士兵：[00d420]" + soliderNum.ToString() + "[-]";
        LabelBossNum.text = "击杀BOSS：[00d420]" + bossNum.ToString() + "[-]";
        LabelLastHp.text = "基地血量：[00d420]" + LastHp.ToString() + "[-]";
        LabelgoldNUm.text = goldNUm.ToString();
	}
    public void OnClickEnd()
    {
        UISystem.Instance.DestroyTheUIByName("TowerResult");
        GameKernel.Get<IBattlesys>().ClearTowerData();
    }
}
