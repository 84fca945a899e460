/*
 * Plain data holder pairing a skill's prop type and button type with a range.
 */
using UnityEngine;

public class SkillData {
    public EnmPropType m_Skilltype;
    public SkillBtnTpe m_BtnType;
    public float SkillRange;
}
