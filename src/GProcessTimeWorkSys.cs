/*
 * Calls functions at set intervals by counting frame time. Named GWorkNode entries live in a
 * hashtable; each Update adds Time.deltaTime to every entry and runs its callback once the total
 * reaches the entry's interval, then sets the total back to zero. ExcuteWorkData applies the same
 * step to one node the caller holds. The single shared instance exists only between
 * sCreateInstance and sRelease. A helper also turns milliseconds since the Unix epoch into a
 * DateTime shifted by nine hours.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GProcessTimeWorkSys
{
    private Hashtable m_kWorkList;
    /// <summary>
    /// Scratch reference shared by the loops below; it holds no state between calls.
    /// </summary>
    private GWorkNode m_wkWorkNode;

    public GProcessTimeWorkSys()
    {

    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// 인스턴스 변수
    /// </summary>
    private static GProcessTimeWorkSys ms_Instance = null;
    public static GProcessTimeWorkSys ms_Inst
    {
        get { return ms_Instance; }
    }

    //------------------------------------------------------------------------------
    public static bool sCreateInstance()
    {
        // Each call replaces any existing instance with a new, empty one.
        ms_Instance = new GProcessTimeWorkSys();
        ms_Instance.Create();
        return true;
    }
    //------------------------------------------------------------------------------
    /// <summary>
    /// 인스턴스 변수 해제
    /// </summary>
    public static void sRelease()
    {
        // Must follow sCreateInstance; with no instance, this call throws.
        ms_Instance.Release();
        ms_Instance = null;
    }

    //------------------------------------------------------------------------------
    public void Create()
    {
        m_kWorkList = new Hashtable();
    }

    //------------------------------------------------------------------------------
    public void Release()
    {
        DeleteData();
        m_kWorkList.Clear();
        m_kWorkList = null;
    }
    //------------------------------------------------------------------------------
    public void SetupData()
    {
    }

    //------------------------------------------------------------------------------
    public void DeleteData()
    {
        foreach (DictionaryEntry kENode in m_kWorkList)
        {
            m_wkWorkNode = (GWorkNode)kENode.Value;
            m_wkWorkNode = null;
        }
        m_kWorkList.Clear();
    }
    //------------------------------------------------------------------------------
    public bool InsertWorkFunction(string strKey, float fActiveTime, Callback_WorkFunc kFunc)
    {
        // A duplicate key returns false and keeps the existing entry and its timing.
        if (m_kWorkList.ContainsKey(strKey) == true)
        {
            return false;
        }
        GWorkNode kWNode = new GWorkNode();
        kWNode.fActiveTime = fActiveTime;
        kWNode.fAccTime = 0.0f;
        kWNode.kFunc = kFunc;

        m_kWorkList[strKey] = kWNode;
        return true;
    }
    //------------------------------------------------------------------------------
    public void DeleteWorkFunction(string strKey)
    {
        // Deleting a key that is not present does nothing.
        if (m_kWorkList.ContainsKey(strKey) == false)
        {
            return;
        }

        m_wkWorkNode = (GWorkNode)m_kWorkList[strKey];
        m_wkWorkNode = null;
        m_kWorkList.Remove(strKey);
    }

    //------------------------------------------------------------------------------
    public void Update()
    {
        // Callbacks must not insert or delete entries here, because changing a Hashtable while it
        // is being enumerated throws InvalidOperationException.
        foreach (DictionaryEntry kENode in m_kWorkList)
        {
            m_wkWorkNode = (GWorkNode)kENode.Value;
            m_wkWorkNode.fAccTime += UnityEngine.Time.deltaTime;
            if (m_wkWorkNode.fAccTime >= m_wkWorkNode.fActiveTime)
            {
                m_wkWorkNode.kFunc();
                // The total is set to zero rather than reduced by the interval, so extra time is
                // lost: with a 1.0 interval and 0.3-second frames, calls come at 1.2 and 2.4. An
                // interval of 0 or less fires on every Update.
                m_wkWorkNode.fAccTime = 0.0f;
            }
        }
        return;
    }

    //------------------------------------------------------------------------------
    public void SetupWorkData(GWorkNode kWNode, float fActTime)
    {
        // Starts the node's count over; its callback is left unchanged.
        kWNode.fAccTime = 0.0f;
        kWNode.fActiveTime = fActTime;
   }

    //------------------------------------------------------------------------------
    public bool ExcuteWorkData(GWorkNode kWNode)
    {
        kWNode.fAccTime += UnityEngine.Time.deltaTime;
        if (kWNode.fAccTime >= kWNode.fActiveTime)
        {
            // A null callback is skipped, but the timer still resets and the method returns true.
            if (kWNode.kFunc != null)
                kWNode.kFunc();
            kWNode.fAccTime = 0.0f;
            return true;
        }
        return false;
    }

    public class GWorkNode
    {
        public float fActiveTime;
        public float fAccTime;
        public Callback_WorkFunc kFunc;
    }

    //------------------------------------------------------------------------------
    public void ConvertUTCToLocalDateTime(ref DateTime kOutTime, long lFlowMillisecond)
    {
        // The epoch value is built without a DateTimeKind, so the result is Unspecified.
        DateTime kDateTime = new DateTime(1970, 1, 1, 0, 0, 0);

        kDateTime = kDateTime.AddMilliseconds(lFlowMillisecond);
        // The nine-hour shift is fixed and ignores the machine's time zone: 3,600,000 ms gives ten
        // hours after epoch midnight.
        kOutTime = kDateTime.AddHours(9);
    }
    //------------------------------------------------------------------------------
    public delegate void Callback_WorkFunc();
}
