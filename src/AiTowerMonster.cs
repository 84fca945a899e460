/*
 * Walks a NavMeshAgent along a copied list of waypoints. Init must run first with at least one
 * point, because it sends the agent to the first point at once. Update then moves on to the next
 * point each time the object comes within 0.5 units of the current one. After the last point it
 * sets ifEnd and reports the object to the battle system once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JALTEVIO.Framework;
using EVBEZA;

public class AiTowerMonster : MonoBehaviour
{
    int index = 0;
    public bool ifEnd = false;
    PlayerCtrl m_pc;
    NavMeshAgent m_nav;

    List<Vector3> PathList = new List<Vector3>();

    public void Init(List<Vector3> _PathList)
    {
        PathList.Clear();
        m_nav = this.GetComponent<NavMeshAgent>();
        if(GetComponent<Animator>() != null)
        GetComponent<Animator>().SetFloat("Speed", 1);
        for (int i = 0; i < _PathList.Count; i++)
        {
            PathList.Add(_PathList[i]);
        }
        index = 0;
        m_nav.SetDestination(PathList[index]);
        
    }

    // Update is called once per frame
    void Update()
    {
        if(PathList.Count > 0 && !ifEnd && Vector3.Distance(transform.position,PathList[index]) < 0.5f)
        {
            index += 1;
            if(index >= PathList.Count)
            {
                ifEnd = true;
                GameKernel.Get<EVBEZA.IBattlesys>().OnTowerMonsDie(this.gameObject,true);
            }
            else
            {
                m_nav.SetDestination(PathList[index]);
            }
        }
    }
}
