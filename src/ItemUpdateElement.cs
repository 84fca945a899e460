/*
 * One row of the battle item list in UIMainMenu: name, level, icon, this and next level's text and the
 * price, with the unlock button while locked and the max mark at the top level. The upgrade button stays,
 * as UIMainMenu.UpdateItem itself answers a locked item ("尚未解锁") and one at its top level ("满级"). Its
 * buttons pass the row's root object to UIMainMenu.UnlockItem or UpdateItem, which find the item by that object.
 */
using UnityEngine;

public class ItemUpdateElement : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UISprite IconSprite;
    public UILabel CurLvDescLabel;
    public UILabel NextLevelLabel;
    public UILabel PriceLabel;
    public GameObject UnlockBtn;
    public GameObject UpdateBtn;
    public GameObject MaxGo;

    public void Init(itemUpdateInfo info)
    {
        NameLabel.text = info.name;
        LevelLabel.text = "Lv." + info.level;
        IconSprite.spriteName = info.iconPath;
        CurLvDescLabel.text = info.CurLvDescLabel;
        NextLevelLabel.text = info.NextLevelLabel;
        PriceLabel.text = info.Priice.ToString();
        UnlockBtn.SetActive(info.IfLocked == ItemUpdateStatus.ItemUpdateStatus_Lock);
        MaxGo.SetActive(info.IfLocked == ItemUpdateStatus.ItemUpdateStatus_Max);
        PriceLabel.gameObject.SetActive(info.IfLocked != ItemUpdateStatus.ItemUpdateStatus_Max);
    }
}
