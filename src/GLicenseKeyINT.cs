/*
 * Keeps a stack of free integer keys 0 to n-1. Callers pop one with GetUseLicenseKey and push it
 * back with AddUseLicenseKey when done. Create must come before CreateLicenseKey, which otherwise
 * does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GLicenseKeyINT
{
    public GLicenseKeyINT() { }

    private bool m_IsCreate;

    #region Properties

    public bool IsCreate
    {
        get
        {
            return m_IsCreate;
        }
    }
    #endregion

    #region class variables
    private int m_iMaxCount;

    private Stack<int> m_lkLicenseKey;
    #endregion

    #region class functions

    public int GetCount(){
        return m_lkLicenseKey.Count;
    }

    public void Create(){
        if (IsCreate)
            return;

        m_lkLicenseKey = new Stack<int>();
        m_IsCreate = true;
    }

    public void Release(){
        if (!IsCreate)
            return;

        m_lkLicenseKey.Clear();
        m_lkLicenseKey = null;
        m_iMaxCount = 0;

        m_IsCreate = false;
    }

    public void ResetLicenseKey()
    {
        CreateLicenseKey(m_iMaxCount);
    }

    /// <summary>
    /// Pushes 0 up to iMaxCount-1, so the first key handed out is iMaxCount-1; for example, 300
    /// gives 299 first.
    /// </summary>
    public void CreateLicenseKey(int iMaxCount)
    {
        if (!IsCreate)
            return;
        m_lkLicenseKey.Clear();
        for (int i = 0; i < iMaxCount; ++i )
        {
            m_lkLicenseKey.Push(i);
        }

        m_iMaxCount = iMaxCount;
    }
    public bool IsUseLicenseKey()
    {
        return m_lkLicenseKey.Count > 0;
    }

    public int GetUseLicenseKey()
    {
        if (!IsUseLicenseKey())
            return -1;

        return m_lkLicenseKey.Pop();
    }

    /// <summary>
    /// Pushes are ignored once the stack holds the maximum count; keys are not checked for
    /// duplicates or range.
    /// </summary>
    public void AddUseLicenseKey(int iKey)
    {
        if(m_lkLicenseKey.Count >= m_iMaxCount)
            return;

        m_lkLicenseKey.Push(iKey);
    }
    #endregion
}
