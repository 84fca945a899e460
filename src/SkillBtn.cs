/*
 * Drives one battle-item slot in the fight UI. InitSkillBtn looks up the item's config, picks a
 * button mode from the item type, loads the matching buff or equipment entry and sets the icon.
 * OnClickSkillBtn acts on that mode, and ClearSkillBtnInfo empties the slot back to NONE. Start
 * must run before a click, because it links the joystick back to this button and finds the hero
 * object that clicks act on.
 */
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;

public class SkillBtn : MonoBehaviour
{
    public Joystick m_joystick;
    UISprite m_SkillIcon;
    public UILabel m_Skilllabel;
    /// <summary>
    /// Set by InitSkillBtn and reset to NONE by ClearSkillBtnInfo. OnClickSkillBtn does nothing in
    /// the NONE and JOYSTICK modes.
    /// </summary>
    public SkillBtnTpe skillbtnType = SkillBtnTpe.NONE;
    public XX_cont.EquipInfo m_EquipInfo = null;
    public XX_cont.BuffInfo m_buffInfo = null;
    public XX_cont.BattleItemInfo m_ItemInfo = null;
    public UISprite icon;
    public bool isLocked = false;
    // Use this for initialization
    GameObject heroGo;
    void Start()
    {
        m_joystick.m_attachedBtn = this;
        heroGo = GameObject.FindGameObjectWithTag("Player");
    }
    // Update is called once per frame
    void Update() {

    }

    public void InitSkillBtn(int itemId)
    {
        XX_cont.BattleItemInfo itemInfo = GameKernel.Get<IResBindata>().GetBattleItemCfgInfo((uint)itemId);
        if (itemInfo == null) { return; }
        m_ItemInfo = itemInfo;
        // Type 1 makes a tap-to-use buff button, and type 2 loads equipment. Any other type stores
        // m_ItemInfo but leaves the mode, collider and icon unchanged.
        if (m_ItemInfo.ItemType == 1)
        {
            skillbtnType = SkillBtnTpe.BTN;
            GetComponent<BoxCollider>().enabled = true;
            uint scLvl;
            // The level owned in mBattleItemList picks the config row. An item that is not listed
            // falls back to level 1 after logging an error.
            if (GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList.TryGetValue((uint)m_ItemInfo.ItemRelatedId, out scLvl))
                m_buffInfo = GameKernel.Get<IResBindata>().GetBuffCfgInfo(m_ItemInfo.ItemRelatedId, scLvl);
            else
			{
				Debug.LogError("cant find self equipInfo");
                m_buffInfo = GameKernel.Get<IResBindata>().GetBuffCfgInfo(m_ItemInfo.ItemRelatedId, 1);
			}

            icon.transform.localScale = Vector3.one;
            icon.spriteName = StringUtility.UTF8BytesToString(ref m_buffInfo.PicResourcePath);
        }
        else if (m_ItemInfo.ItemType == 2)
        {


            uint scLvl;
            if (GameKernel.Get<IDatacenter>().GetTheRoleData().mBattleItemList.TryGetValue((uint)m_ItemInfo.ItemRelatedId, out scLvl))
                m_EquipInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(m_ItemInfo.ItemRelatedId, scLvl);
            else
			{
				Debug.LogError("cant find self equipInfo");
                m_EquipInfo = GameKernel.Get<IResBindata>().GetEquipAttrCfgInfo(m_ItemInfo.ItemRelatedId, 1);
      		}
            icon.transform.localScale = Vector3.one;
            icon.spriteName = StringUtility.UTF8BytesToString(ref m_EquipInfo.PicResourcePath);

            // Item 11 is the only equipment item that stays a tap button (Dilei). Every other item
            // hands input to the joystick and disables the collider, so taps no longer reach this
            // button.
            if (m_ItemInfo.ID != 11)
            {
                skillbtnType = SkillBtnTpe.JOYSTICK;
                m_joystick.gameObject.SetActive(true);
                GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                skillbtnType = SkillBtnTpe.Dilei;
                GetComponent<BoxCollider>().enabled = true;
            }
        }
    }




    public void OnClickSkillBtn()
    {

        if (skillbtnType == SkillBtnTpe.BTN)
        {
            // The buff is applied only while the battle system has a hero. Otherwise the click is
            // ignored and the slot keeps its item.
            if (GameKernel.Get<IBattlesys>().GetHero() != null)
            {
                if (heroGo.GetComponent<BuffManager>() == null)
                {
                    heroGo.AddComponent<BuffManager>().AddBuff((int)m_ItemInfo.ID);
                }
                else
                {
                    heroGo.GetComponent<BuffManager>().AddBuff((int)m_ItemInfo.ID);
                }

                AudioSystem.Instance.Play("Audio/BUFF1", heroGo.transform.position);
                // Using the item empties the slot, so each InitSkillBtn allows one use.
                ClearSkillBtnInfo();
            } 
        }
        else if (skillbtnType == SkillBtnTpe.JOYSTICK)
        {
        }
        else if (skillbtnType == SkillBtnTpe.Dilei)
        {
            // Dilei is released at the hero's own position with a zero direction.
            heroGo.GetComponent<PlayerCtrl>().ReleaseSkill(Vector3.zero, heroGo.transform.position, (int)m_ItemInfo.ID);
            ClearSkillBtnInfo();
        }
    }


    /// <summary>
    /// Unlike ClearSkillBtnInfo, keeps the item and mode and only reshows the faint joystick and
    /// resets the scale.
    /// </summary>
    public void  CancelSkill()
    {
        m_joystick.gameObject.SetActive(true);
        m_joystick.GetComponent<UIWidget>().alpha = 0.04f;
        this.transform.localScale = Vector3.one;
    }

    public void ClearSkillBtnInfo()
    {
        m_joystick.gameObject.SetActive(false);
        m_joystick.GetComponent<UIWidget>().alpha = 0.04f;
        m_Skilllabel.text = string.Empty;
        skillbtnType = SkillBtnTpe.NONE;
        m_EquipInfo = null;
        m_buffInfo = null;
        m_ItemInfo = null;
        isLocked = false;
        this.transform.localScale = Vector3.one;
        icon.spriteName = "jineng-di";
    }

}
