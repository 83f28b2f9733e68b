/*
 * Gathers the collection-mode HUD parts under one CanvasGroup and exposes them to other code. Init
 * hides the group and builds the point popups.
 */
#region Namespaces.

using System;
using UnityEngine;

#endregion

public class CollectUI : MonoBehaviour, IDisposable
{
    [SerializeField]
    CanvasGroup	m_CanvasGroup;

    [SerializeField]
    TimerUI		m_TimerUI;
    
    [SerializeField]
    CollectFinishUI m_CollectFinishUI;
    
    [SerializeField]
    SizeupUI m_SizeupUI;
    
    [SerializeField]
    PointUI m_PointUI;

    public TimerUI TimerUI => m_TimerUI;
    public CollectFinishUI CollectFinishUI => m_CollectFinishUI;
    public SizeupUI SizeupUI => m_SizeupUI;
    public PointUI PointUI => m_PointUI;

    public void Init()
    {
	    Disp(false);
	    m_PointUI.Init();
    }
    
    public void Disp(bool isDisp)
    {
	    // Only alpha changes; interactable and blocksRaycasts on the group are left as they are.
	    m_CanvasGroup.alpha = isDisp ? 1.0f : 0.0f;
    }

    public void ManagedUpdate()
    {
        
    }

    public void Dispose()
    {
	    
    }
}
