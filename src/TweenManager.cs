/*
 * Slides a panel between open and close positions with TweenPosition and passes opening and
 * closing on to linked TweenManagers. OnOpen tweens toward OpenTransform or OpenPos, opens
 * openList and closeWithList, and closes closeList. OnClose tweens toward CloseTransform or
 * ClosePos, closes closeWithList and, unless NOWithClose is true, MakeSureCloseList, then raises
 * CloseTweenmanagerEvent.
 */
using UnityEngine;
using System.Collections.Generic;
public class TweenManager : MonoBehaviour
{
    public delegate void OnCloseDelegate();
    public event OnCloseDelegate CloseTweenmanagerEvent;
    public Vector3 OpenPos;
    public Vector3 ClosePos;
    public Transform OpenTransform;
    public Transform CloseTransform;
    public TweenPosition m_tp;
    public Transform m_transform;
    public List<TweenManager> openList = new List<TweenManager>();
    public List<TweenManager> closeList = new List<TweenManager>();
    public List<TweenManager> closeWithList = new List<TweenManager>();
    public List<TweenManager> MakeSureCloseList = new List<TweenManager>();
    public bool NeedPop = false;
    void Awake()
    {
        m_transform = GetComponent<Transform>();
    }
    void Update()
    {
    }
    public void OnOpen()
    {
        // The tween starts from the current local position, so an interrupted slide continues from
        // where it is instead of jumping.
        m_tp.from = m_transform.localPosition;
        if (OpenTransform != null)
        {
            // A set OpenTransform takes priority over OpenPos.
            m_tp.to = OpenTransform.localPosition;
        }
        else
        {
            m_tp.to = OpenPos;
        }
        m_tp.duration = .1f;
        m_tp.ResetToBeginning();
        m_tp.Play(true);

        for (int i = 0; i < openList.Count; i++)
			{
                openList[i].OnOpen();
			}	
        for (int i = 0; i < closeList.Count; i++)
        {
            // Passing false makes each closed panel also close its own MakeSureCloseList.
            closeList[i].OnClose(false);
        }

        for (int i = 0; i < closeWithList.Count;i++ )
        {
            closeWithList[i].OnOpen();
        }
    }
    public void OnClose( bool NOWithClose = false)
    {
        m_tp.from = m_transform.localPosition;
        if (CloseTransform != null)
        {
            m_tp.to = CloseTransform.localPosition;
        }
        else
        {
            m_tp.to = ClosePos;
        }
        m_tp.duration = .1f;
        m_tp.ResetToBeginning();
        m_tp.Play(true);

        if (!NOWithClose)
        {
            for (int i = 0; i < MakeSureCloseList.Count; i++)
            {
                MakeSureCloseList[i].OnClose(false);
            }
        }
        for (int i = 0; i < closeWithList.Count; i++)
        {
            closeWithList[i].OnClose(false);
        }
        // The event fires as soon as the slide starts, not when it finishes.
        if (CloseTweenmanagerEvent != null)
        {
            CloseTweenmanagerEvent();
        }
    }
}
