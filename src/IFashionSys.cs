/*
 * Contract for the fashion subsystem. It attaches or removes fashion objects under a Transform,
 * sends buy, equip and unequip requests by fashion id, and exposes current and cached int-to-int
 * maps with set, remove and refill operations.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IFashionSys
{
    /// <summary>
    /// Battle defaults to true when omitted, but AddOneFashionToBody has no default, so its callers
    /// must always pass the flag.
    /// </summary>
    void AddFashionToBody(Transform parent, List<int> fashionIdList, bool Battle = true);
    GameObject AddOneFashionToBody(Transform parent, XX_cont.FashionConfig cvonfig, bool Battle);
    void ReqUnEquipFashion(int fashion_id_UnEquip);
    void ReqBuyFashion(int fashionId, int buy_type);
    void ReqEquipFashion(int fashion_id_Equip, int fashion_id_UnEquip);
    void InitSelfFashion(List<CSFashionInfo> fashionList);
    CSFashionInfo GetCsFashionInfo(int id);
    Dictionary<int, int> GetCurMap();
    void ChangeSelfFashion(CSFashionInfo info);
    Dictionary<int, int> GetCachedMap();
    void DeleteFashionOnBody(Transform parent, int id);
    void SetBaseMap(int _key, int _value);
    void RemoveBaseMap(int _key);
    void ReFillChachedMap();
    void SetfishHuojianFlag(bool value);
    bool getfishhuojianFlag();
    void SeticeBombFlag(bool value);
    bool geticeBombFlag();
}
