/*
 * Holds one GUIStyle per tab and gives the selected tab the active style and the others the normal
 * one. GetStyle reads the array that SetSeleteButton fills.
 */
using UnityEngine;

class GTabButton
{
    int m_iCount;
    GUIStyle m_kNormalStyle;
    GUIStyle m_kSelectStyle;
    int m_iSelectIndex;
    GUIStyle[] m_akCurrentStyle;
    public int iCount { get { return m_iCount; } }
    public int iSelectIndex { get { return m_iSelectIndex; } }

    public GTabButton(int iCount, GUIStyle kNormalStyle, GUIStyle kActiveStyle)
    {
        m_iCount = iCount;
        // Until SetSeleteButton runs, every entry is null and the selected index is 0.
        m_akCurrentStyle = new GUIStyle[m_iCount];
        m_kNormalStyle = kNormalStyle;
        m_kSelectStyle = kActiveStyle;
    }
    public void Release()
    {
        m_akCurrentStyle = null;
        m_kNormalStyle = null;
        m_kSelectStyle = null;
    }
    /// <summary>
    /// An index outside 0 to count-1 is still stored, but every tab then gets the normal style.
    /// </summary>
    public void SetSeleteButton(int iSel)
    {
        m_iSelectIndex = iSel;
       for(int i = 0; i < m_iCount; i++)
       {
           if(i == m_iSelectIndex)
           {
               m_akCurrentStyle[i] = m_kSelectStyle;
           }
           else
           {
               m_akCurrentStyle[i] = m_kNormalStyle;
           }
       }
    }
    public GUIStyle GetStyle(int iSel)
    {
        // An index outside the array throws IndexOutOfRangeException.
        return m_akCurrentStyle[iSel];
    }
} 
