/*
 * Fills one award's icon and count from an AwardInfo and its award config.
 */
using UnityEngine;
using EVBEZA;
using JALTEVIO.Framework;
using XX_cont;

public class AwardItem : MonoBehaviour {

    public UILabel ItemNum;
    public UISprite ItemSprit;
    public UILabel itemName;
    public int depth;

    public void Init(AwardInfo m_info, bool ifNeedTransfer = false)
    {
        AwardCfgInfo cfg = GameKernel.Get<IResBindata>().GetAwardCfgInfo(m_info.m_awardType);
        ItemSprit.spriteName = StringUtility.UTF8BytesToString(ref cfg.Icon);

        // With ifNeedTransfer, counts above 1000000 go through TransferNumber; otherwise the full
        // count is shown, so 500 becomes X500.
        if (ifNeedTransfer && m_info.m_awardNum >1000000)
        {
            ItemNum.text = "X" + StringUtility.TransferNumber((uint)m_info.m_awardNum);  
        }
        else
        {
          ItemNum.text = "X" + (uint)m_info.m_awardNum;  
        }
    }
}
