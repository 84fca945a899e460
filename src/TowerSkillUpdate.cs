/*
 * One choice entry: Init sets the inner sprite, name and cost label, and picks the outer frame
 * sprite from the ifzhuanshu code 0 to 3.
 */
using UnityEngine;
using JALTEVIO.Framework;

public class TowerSkillUpdate : MonoBehaviour
{
    public UISprite SpriteOuter;
    public UISprite SpriteInner;
    public UILabel NameLabel;
    public UILabel CostLabel;

	public void Init(string spritName,int ifzhuanshu,string Name, string Cost)
    {
        SpriteInner.spriteName = spritName;
        // Codes outside 0 to 3 leave the outer sprite unchanged. TowerClickPanel passes 3 for
        // soldier purchases.
        if (ifzhuanshu == 0)
        {
            SpriteOuter.spriteName = "tianfu-tongyong";
		
        }
        else if (ifzhuanshu == 1)
        {
            SpriteOuter.spriteName = "tianfu-teshu";
		
		
        }
        else if (ifzhuanshu == 2)
        {
            SpriteOuter.spriteName = "tianfu-zhuanshu";
		
        }
        else if (ifzhuanshu == 3)
        {
            SpriteOuter.spriteName = "touxiang-kuang";
        }
        NameLabel.text = Name;
        CostLabel.text = Cost;	
	}
}
