/*
 * Fills one exchange or shop row from an item record: its name, its price and an icon loaded
 * through ResourceSystem. Depending on the overload, it also fills a status badge, the daily
 * remaining count and stock, or the gift and double bonuses. Badges and bonus marks are hidden by
 * scaling their transforms to zero and shown by scaling them to one, not by toggling them active.
 */
using UnityEngine;

/// <summary>
/// 关联预制体Exchange_Element
/// 其它：无
/// </summary>
public class ExchangeElement : MonoBehaviour
{
    /*
     *  预制体是：Exchange_Element
     *  预制体内容：名称    兑换价格    最大兑换数目    img图    兑换按钮
        */


    public UILabel nameLabel;
    public UILabel priceLabel;
    public UITexture Icon;
    public UILabel SelfRemainLabel;
    public UILabel StoreLabel;
    public UISprite StatusSprit;

    /// <summary>
    /// 赠送
    /// </summary>
    public UILabel Zengsong;

    /// <summary>
    /// 双倍翻翻返
    /// </summary>
    public Transform DoubleSprit;
    /// <summary>
    /// 兑换界面：显示实物信息
    /// </summary>
    /// <param name="m_info"></param>
    public void RefreshUI(ExChangeItemInfo m_info)
    {
        nameLabel.text = m_info.name;
        priceLabel.text = m_info.price;
        ResourceSystem.Instance.LoadPic(m_info.IconPath, Icon,false);

        // Status "0" hides the badge, and "1" and "2" each show it with their own sprite. Any
        // other value leaves the badge's scale and sprite as an earlier call set them.
        if (m_info.status.Equals("0"))
            StatusSprit.transform.localScale = Vector3.zero;
        else if (m_info.status.Equals("1"))
        {
            StatusSprit.transform.localScale = Vector3.one;
            StatusSprit.spriteName = "rexiao";
        }
        else if (m_info.status.Equals("2"))
        {
            StatusSprit.transform.localScale = Vector3.one;
            StatusSprit.spriteName = "chaozhi";
        }
    }

    /// <summary>
    /// 兑换界面：显示实物信息
    /// </summary>
    /// <param name="m_info"></param>
    public void RefreshUI(ExChangeItemInfo m_info, ExChangeItemRemainInfo remainInfo)
    {
        nameLabel.text = m_info.name;
        priceLabel.text = m_info.price;
        ResourceSystem.Instance.LoadPic(m_info.IconPath, Icon,false);
        // Shows remaining over maximum, so 3 of 5 reads "3/5". This overload never touches the
        // status badge.
        SelfRemainLabel.text = "本日可兑换：" + (remainInfo.RemainValueOfDay + "/" + remainInfo.MaxValueOfDay);
        StoreLabel.text = "库存：" + remainInfo.Stock;
    }

    /// <summary>
    /// 商店界面：显示实物信息
    /// </summary>
    /// <param name="m_shopIteminfo"></param>
    public void RefreshUI(ShopItemInfo m_shopIteminfo)
    {
        nameLabel.text = m_shopIteminfo.name;
        // The price string is parsed as an integer and divided by 100 with integer division, so
        // "650" shows 6, and a non-numeric string throws.
        priceLabel.text = (int.Parse(m_shopIteminfo.price) / 100) + string.Empty;
        ResourceSystem.Instance.LoadPic(m_shopIteminfo.IconPath, Icon, false);

        if (m_shopIteminfo.status.Equals("0"))
            StatusSprit.transform.localScale = Vector3.zero;
        else if (m_shopIteminfo.status.Equals("1"))
        {
            StatusSprit.transform.localScale = Vector3.one;
            StatusSprit.spriteName = "rexiao";
        }
        else if (m_shopIteminfo.status.Equals("2"))
        {
            StatusSprit.transform.localScale = Vector3.one;
            StatusSprit.spriteName = "chaozhi";
        }


        if (m_shopIteminfo.donateNum > 0)//赠送
        {
            // The label's parent is scaled, so the whole gift group shows or hides together.
            Zengsong.transform.parent.localScale = Vector3.one;
            // donateNum is multiplied by 100 and shown as a percentage, so a value of 1 reads
            // "100%".
            Zengsong.text = (m_shopIteminfo.donateNum * 100) + "%";
        }
        else
        {
            Zengsong.transform.parent.localScale = Vector3.zero;
        }


        if (m_shopIteminfo.ifShuangbei)//双倍
        {
            DoubleSprit.localScale = Vector3.one;
        }
        else
        {
            DoubleSprit.localScale = Vector3.zero;
        }
    }
}
