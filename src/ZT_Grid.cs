/*
 * A UIGrid that, with sorting set to Custom, orders its children by the integer value of their
 * GameObject names. Other sorting modes leave the list unsorted, because the base sort is not
 * called, and pressing A re-lays out the grid.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 有些格子不能按照默认的格子排布顺序来排序。
/// 于是在Grid_xxx中添加相应的排序规则，排序代码写在这里
/// </summary>
public class ZT_Grid : UIGrid
{
    #region 继承父类的属性和方法
    void Start()
    {

    }
    protected override void Sort(List<Transform> list)
    {
        if (this.sorting == Sorting.Custom)
        {
            list.Sort(SortByLevelID);
        }
    }
    #endregion

    /// <summary>
    /// 排序规则写在这里
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    int SortByLevelID(Transform a, Transform b)
    {
        // Names must parse as integers or int.Parse throws. Numeric order puts "2" before "10",
        // which plain string order would reverse.
        return int.Parse(a.gameObject.name).CompareTo(int.Parse(b.gameObject.name));
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            this.Reposition();
        }
    }
}
