/*
 * Pools prefab clones per effect name and plays, times and recycles them. RegisterEffect clones a
 * prefab a set number of times and hands the clone indices to a GLicenseKeyINT. ActiveEffect takes
 * a free index, copies the name's template GUseEffectNode and adds it to an update list, either
 * the manager's own or one held by the player model it attaches to. UpdateEffect walks a list,
 * restarts looping effects whose time has run out, returns the others to the pool through
 * UnActiveEffect and moves following effects with their socket. ms_Inst stays null until
 * sCreateInstance runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GEffectManager
{
    #region SingleInstance
    private static GEffectManager ms_Instance = null;
    public static GEffectManager ms_Inst
    {
        get
        {
            return GEffectManager.ms_Instance;
        }
    }
    public static bool sCreateInstance()
    {
        GEffectManager.ms_Instance = new GEffectManager();
        GEffectManager.ms_Instance.Create();
        return true;
    }
    #endregion

    // Current Effect Property, data is cloned.
    public class GEffectDataNode
    {
        /// <summary>
        /// Guards sCreate and sRelease, so a repeated call does nothing until the other one has
        /// run.
        /// </summary>
        private bool m_bIsCreate;
        /// <summary>
        /// Hands out indices into m_akEffect; UnActiveEffect gives an index back when its
        /// activation ends.
        /// </summary>
        public GLicenseKeyINT m_kLicenseKey;
        public GameObject[] m_akEffect;
        /// <summary>
        /// Template for every activation of this name. It holds the back link to this node, the
        /// active time and the data-set component, and sGetEffect copies it before filling in the
        /// index and clone.
        /// </summary>
        public GUseEffectNode m_kUseEffectNode;
        public GEffectDataNode() { }
        public static void sCreate(GEffectDataNode kNode, int iCrsCount)
        {
            if (kNode.m_bIsCreate)
                return;
            kNode.m_kLicenseKey = new GLicenseKeyINT();
            kNode.m_kLicenseKey.Create();
            // The key pool and the clone array are sized by the same iCrsCount.
            kNode.m_kLicenseKey.CreateLicenseKey(iCrsCount);
            kNode.m_akEffect = new GameObject[iCrsCount];
            kNode.m_kUseEffectNode = new GUseEffectNode();
            kNode.m_bIsCreate = true;
        }
        public static void sRelease(GEffectDataNode kNode)
        {
            if (!kNode.m_bIsCreate)
                return;
            kNode.m_kLicenseKey.Release();
            kNode.m_kLicenseKey = null;
            // The clones are kept across scene loads, so they are destroyed with their node.
            foreach (GameObject kEffect in kNode.m_akEffect)
                GameObject.Destroy(kEffect);
            kNode.m_akEffect = null;
            GUseEffectNode.sRelease(kNode.m_kUseEffectNode);
            kNode.m_kUseEffectNode = null;
            kNode.m_bIsCreate = false;
        }
        public static bool sGetEffect(GEffectDataNode kNode, GUseEffectNode kOutUseEffectNode)
        {
            // Without a usable key nothing is copied and the caller's node is left unchanged.
            if (!kNode.m_kLicenseKey.IsUseLicenseKey())
                return false;
            GUseEffectNode.sCopyValue(kOutUseEffectNode, kNode.m_kUseEffectNode);
            // The key taken here is both the slot index into m_akEffect and the value
            // UnActiveEffect later returns to the pool.
            kOutUseEffectNode.m_iUseLicense = kNode.m_kLicenseKey.GetUseLicenseKey();
            kOutUseEffectNode.m_kEffect = kNode.m_akEffect[kOutUseEffectNode.m_iUseLicense];
            return true;
        }
    }
    // Use Effect Property
    public class GUseEffectNode
    {
        /// <summary>
        /// Back link to the data node whose key pool gets m_iUseLicense back.
        /// </summary>
        public GEffectDataNode m_kParentEffectNode;
        /// <summary>
        /// Set to -1 by sRelease.
        /// </summary>
        public int m_iUseLicense;
        /// <summary>
        /// UpdateEffect treats the effect as expired once Time.time passes m_fStartTime plus
        /// m_fActiveTime.
        /// </summary>
        public float m_fStartTime;
        public float m_fActiveTime;
        public GBasePlayerObjectComp m_kBasePlayerObjComp;
        public GBaseEffectDataSetComp m_kDataSetComp;
        /// <summary>
        /// Socket object the effect follows. It is null for effects placed at a fixed pose, and a
        /// null value skips all transform following.
        /// </summary>
        public GameObject m_kParent;
        public GameObject m_kEffect;
        public Animation[] m_akAni;
        public ParticleSystem[] m_akParSys;
        public AudioSource[] m_akSoundSrc;
        public string m_strEffName = string.Empty;
        public GUseEffectNode() { }
        /// <summary>
        /// Clears references and sets the slot to -1 but keeps the timing fields. It neither
        /// deactivates the clone nor returns its key; UnActiveEffect does those first.
        /// </summary>
        public static void sRelease(GUseEffectNode kUseNode)
        {
            kUseNode.m_strEffName = string.Empty;
            kUseNode.m_iUseLicense = -1;
            kUseNode.m_kParentEffectNode = null;
            kUseNode.m_kBasePlayerObjComp = null;
            kUseNode.m_kDataSetComp = null;
            kUseNode.m_kParent = null;
            kUseNode.m_kEffect = null;
            kUseNode.m_akAni = null;
            kUseNode.m_akParSys = null;
            kUseNode.m_akSoundSrc = null;
        }
        /// <summary>
        /// Shallow copy: arrays and objects are shared between the two nodes, not duplicated.
        /// </summary>
        public static void sCopyValue(GUseEffectNode kDest, GUseEffectNode kSrc)
        {
            kDest.m_strEffName = kSrc.m_strEffName;
            kDest.m_kParentEffectNode = kSrc.m_kParentEffectNode;
            kDest.m_iUseLicense = kSrc.m_iUseLicense;
            kDest.m_fStartTime = kSrc.m_fStartTime;
            kDest.m_fActiveTime = kSrc.m_fActiveTime;
            kDest.m_kBasePlayerObjComp = kSrc.m_kBasePlayerObjComp;
            kDest.m_kDataSetComp = kSrc.m_kDataSetComp;
            kDest.m_kParent = kSrc.m_kParent;
            kDest.m_kEffect = kSrc.m_kEffect;
            kDest.m_akAni = kSrc.m_akAni;
            kDest.m_akParSys = kSrc.m_akParSys;
            kDest.m_akSoundSrc = kSrc.m_akSoundSrc;
        }
    }

    /// <summary>
    /// Filled by GetEventAction and passed by ref to m_CallbackShotEvent.
    /// </summary>
    public struct stEvtAction
    {
        public ushort m_usWPType;
        public ushort m_usEffectType;
    }

    public class GEffectUpdateListNode
    {
        public bool m_IsCreate;
        /// <summary>
        /// Key is the clone's name and value is its GUseEffectNode.
        /// </summary>
        public Hashtable m_kUpdateEffectList;
        public GEffectUpdateListNode() { }
        
        #region Static Method
        public static void sCreate(GEffectUpdateListNode kNonde)
        {
            if (kNonde.m_IsCreate) return;
            kNonde.m_kUpdateEffectList = new Hashtable();
            kNonde.m_IsCreate = true;                
        }
        /// <summary>
        /// Unlike sResetData, which leaves an empty table for reuse, this drops the table
        /// afterwards.
        /// </summary>
        public static void sRelease(GEffectUpdateListNode kNonde)
        {
            if (!kNonde.m_IsCreate)
                return;
            GUseEffectNode kUseNode = null;
            foreach (DictionaryEntry kEntry in kNonde.m_kUpdateEffectList)
            {
                kUseNode = kEntry.Value as GUseEffectNode;
                // Each entry is deactivated and its key returned before its node is cleared,
                // because UnActiveEffect reads the node's key and clone.
                GEffectManager.ms_Inst.UnActiveEffect(kUseNode);
                GUseEffectNode.sRelease(kUseNode);
            }
            kNonde.m_kUpdateEffectList.Clear();
            kNonde.m_kUpdateEffectList = null;
        }
        public static void sResetData(GEffectUpdateListNode kNonde)
        {
            GUseEffectNode kUseNode = null;
            foreach (DictionaryEntry kEntry in kNonde.m_kUpdateEffectList)
            {
                kUseNode = kEntry.Value as GUseEffectNode;
                GEffectManager.ms_Inst.UnActiveEffect(kUseNode);
                GUseEffectNode.sRelease(kUseNode);
            }
            kNonde.m_kUpdateEffectList.Clear();
        }
        public static void sAddUseEffectNode(GEffectUpdateListNode kUpdateNode, GUseEffectNode kUseEffectNode)
        {
            // Clone names end in their slot index, such as name_ResClone0 and name_ResClone1. Each
            // slot of a name therefore has at most one entry, and adding a slot again replaces its
            // old node.
            kUpdateNode.m_kUpdateEffectList[kUseEffectNode.m_kEffect.name] = kUseEffectNode;
        }
        #endregion
    }

    // DataBase
    // Key = Efffect Name
    public Hashtable m_kEffectDataList;
    /// <summary>
    /// The manager's own update list, for effects placed at a pose rather than attached to a player
    /// model.
    /// </summary>
    private GEffectUpdateListNode m_kUpdateListNode;
    /// <summary>
    /// Keys of expired entries, collected during UpdateEffect and removed after the loop, because a
    /// Hashtable cannot be changed while it is enumerated.
    /// </summary>
    public ArrayList m_kDeleteUpdateKeyList;

    // save temporary container.
    public GUseEffectNode m_kLastUseEffectNode = new GUseEffectNode();
    // ManagerOnly Property
    private stEvtAction m_kEvtAct;
    /// <summary>
    /// Scratch fields shared by several methods; their values mean nothing between calls.
    /// </summary>
    private GUseEffectNode m_kwUseEffetNode;
    private GEffectDataNode m_kwEffectNode;
    private string m_kwStr = string.Empty;
    // CallBack
    public callbackShotEvent m_CallbackShotEvent; // return true is shotOK.
    
    public GEffectManager()
    {
        this.Initialization();
    }
    #region GManagerInterface
    public void Initialization()
    {
    }
    /// <summary>
    /// Must run before RegisterEffect or ActiveEffect, which use these containers.
    /// </summary>
    public void Create()
    {
        m_kEffectDataList = new Hashtable();
        m_kUpdateListNode = new GEffectUpdateListNode();
        GEffectUpdateListNode.sCreate(m_kUpdateListNode);
        m_kDeleteUpdateKeyList = new ArrayList();
    }
    /// <summary>
    /// The update list is released before the data nodes, since its UnActiveEffect calls return
    /// slots to their nodes' keys.
    /// </summary>
    public void Release()
    {
        GEffectUpdateListNode.sRelease(m_kUpdateListNode);
        m_kUpdateListNode = null;
        GEffectDataNode kEffectDataNode = null;
        foreach (DictionaryEntry kEntry in m_kEffectDataList)
        {
            kEffectDataNode = kEntry.Value as GEffectDataNode;
            GEffectDataNode.sRelease(kEffectDataNode);
        }
        m_kEffectDataList.Clear();
        m_kEffectDataList = null;
        m_kDeleteUpdateKeyList.Clear();
        m_kDeleteUpdateKeyList = null;
        GUseEffectNode.sRelease(m_kLastUseEffectNode);
        m_kLastUseEffectNode = null;
    }
    /// <summary>
    /// Stops and clears only the manager's own list. Registered effects and the lists held by
    /// player models stay as they are.
    /// </summary>
    public void ResetData()
    {
        GEffectUpdateListNode.sResetData(m_kUpdateListNode);
        m_kDeleteUpdateKeyList.Clear();
    }
    #endregion
    #region PublicMethod
    public void RegisterEffect(string kEffectName, GameObject kEffect, int iCrsCount)
    {
        // A name registered twice keeps its first prefab and clones.
        if (m_kEffectDataList.Contains(kEffectName)) return;
        // The source is deactivated first, so its clones are also inactive when created.
        kEffect.SetActive(false);
        GEffectDataNode kEffectData = new GEffectDataNode();
        GEffectDataNode.sCreate(kEffectData,iCrsCount);
        kEffectData.m_kUseEffectNode.m_kParentEffectNode = kEffectData;

        GameObject kwEffect = null;
            
        // With iCrsCount 0 no clones exist and the template's data-set component stays null.
        for (int i = 0; i < kEffectData.m_akEffect.Length; i++)
        {
            kwEffect = GameObject.Instantiate(kEffect) as GameObject;
            kwEffect.SetActive(false);
            kwEffect.name = kEffectName + "_ResClone" + i.ToString();
            GameObject.DontDestroyOnLoad(kwEffect);
            // Each pass overwrites the template's component, so it ends up pointing at the last
            // clone's copy of the prefab's component.
            kEffectData.m_kUseEffectNode.m_kDataSetComp = kwEffect.transform.GetComponent("GEffectDataSetComp") as GEffectDataSetComp;
            kEffectData.m_akEffect[i] = kwEffect;
        }
        // Measured once on the source prefab, so every activation of this name shares one
        // duration.
        kEffectData.m_kUseEffectNode.m_fActiveTime = this.CalEffectActiveTime(kEffect);
        m_kEffectDataList[kEffectName] = kEffectData;
    }
    public bool ActiveEffect(string kEffectName, GameObject kRootTrs, Vector3 kInitPos, Quaternion kInitRot)
    {
        if (!m_kEffectDataList.ContainsKey(kEffectName))
            return false;

        m_kwEffectNode = (GEffectDataNode)m_kEffectDataList[kEffectName];
        // sGetEffect fills the scratch m_kLastUseEffectNode. It is then copied into a fresh node,
        // so the list entry is not the shared scratch object.
        if(GEffectDataNode.sGetEffect(m_kwEffectNode,m_kLastUseEffectNode))
        {
            m_kwUseEffetNode = new GUseEffectNode();
            GUseEffectNode.sCopyValue(m_kwUseEffetNode, m_kLastUseEffectNode);
            m_kwUseEffetNode.m_strEffName = m_kwUseEffetNode.m_kEffect.name;
            
            // A socket name of two characters or fewer counts as no socket, and the effect is
            // placed at kInitPos and kInitRot instead.
            if (kRootTrs != null && m_kwUseEffetNode.m_kDataSetComp.m_SocketName.Length > 2)
            {
                m_kwUseEffetNode.m_kParent = GGameUtility.sFindTransform(kRootTrs.transform, m_kwUseEffetNode.m_kDataSetComp.m_SocketName, false).gameObject;
                this.SetEffectTransform(m_kwUseEffetNode,false);
                
                m_kwUseEffetNode.m_kBasePlayerObjComp = kRootTrs.GetComponent("GBasePlayerObjectComp") as GBasePlayerObjectComp;
                // Attached effects go to the player model's own list rather than the manager's.
                GEffectUpdateListNode.sAddUseEffectNode(m_kwUseEffetNode.m_kBasePlayerObjComp.m_kPlayerModelClass.m_kUpdateEffListNode, m_kwUseEffetNode);
            }
            else
            {
                GObjectTransform.ms_Inst.SetPosition(m_kwUseEffetNode.m_kEffect, kInitPos);
                GObjectTransform.ms_Inst.SetRotation(m_kwUseEffetNode.m_kEffect, kInitRot);
                GEffectUpdateListNode.sAddUseEffectNode(m_kUpdateListNode, m_kwUseEffetNode);
            }

            m_kwUseEffetNode.m_akAni = m_kwUseEffetNode.m_kEffect.GetComponentsInChildren<Animation>(true);
            m_kwUseEffetNode.m_akParSys = m_kwUseEffetNode.m_kEffect.GetComponentsInChildren<ParticleSystem>(true);
            m_kwUseEffetNode.m_fStartTime = Time.time;
            m_kwUseEffetNode.m_kEffect.SetActive(true);
            // After a successful call m_kLastUseEffectNode holds a copy of the node just
            // activated.
            GUseEffectNode.sCopyValue(m_kLastUseEffectNode, m_kwUseEffetNode);
            m_kwUseEffetNode = null;

            return true;
        }
        return false;
    }
    public void UnActiveEffect(GUseEffectNode kUseEffectNode)
    {
        // The key and clone must be read before sRelease clears them, so this order is required.
        kUseEffectNode.m_kParentEffectNode.m_kLicenseKey.AddUseLicenseKey(kUseEffectNode.m_iUseLicense);
        kUseEffectNode.m_kEffect.SetActive(false);
        GUseEffectNode.sRelease(kUseEffectNode);
    }
    /// <summary>
    /// Each component kind yields the length of its first element after sorting with its comparer,
    /// or 0 when there is none, and the result is the largest of the three. For example, animation
    /// 1.5, particles 2.0 and audio 0.8 give 2.0, and no components give 0.
    /// </summary>
    public float CalEffectActiveTime(GameObject kEffect)
    {
        float fParSysTime = 0;
        float fAniTime = 0;
        float fAudioTime = 0;
        float fRetTime = 0;

        Animation[] akAni = kEffect.GetComponentsInChildren<Animation>(true);
        Array.Sort(akAni, new GAnimationComparered());
        if (akAni.Length > 0) fAniTime = akAni[0].clip.length;
            

        ParticleSystem[] akParticle = kEffect.GetComponentsInChildren<ParticleSystem>(true);
        Array.Sort(akParticle, new GParticleSysComparered());
        if (akParticle.Length > 0) fParSysTime = akParticle[0].startLifetime;

        AudioSource[] akSound = kEffect.GetComponentsInChildren<AudioSource>(true);
        Array.Sort(akSound, new GAudioSourceComparered());
        if (akSound.Length > 0) fAudioTime = akSound[0].clip.length;


        fRetTime = (fAniTime > fParSysTime) ? fAniTime : fParSysTime;
        fRetTime = (fRetTime > fAudioTime) ? fRetTime : fAudioTime;

        return fRetTime;
    }

    /// <summary>
    /// False, used at activation, places the first-pos types once. True, used from UpdateEffect,
    /// moves the follow types. Any other behavior type does nothing in either phase.
    /// </summary>
    public void SetEffectTransform(GUseEffectNode kUseNode,bool IsUpdaeState)
    {
        if (kUseNode.m_kParent == null)
            return;

        if (false == IsUpdaeState)
        {
            switch (kUseNode.m_kDataSetComp.m_eBehaviroType)
            {
                case GBaseEffectDataSetComp.eBehaviorType.eBT_CrsFirstPos:
                    GObjectTransform.ms_Inst.SetPosition(kUseNode.m_kEffect, kUseNode.m_kParent.transform.position);
                    break;
                case GBaseEffectDataSetComp.eBehaviorType.eBT_CrsFirstPosRot:
                    GObjectTransform.ms_Inst.SetPosition(kUseNode.m_kEffect, kUseNode.m_kParent.transform.position);
                    GObjectTransform.ms_Inst.SetRotation(kUseNode.m_kEffect, kUseNode.m_kParent.transform.rotation);
                    break;
            }
        }
        else
        {
            switch (kUseNode.m_kDataSetComp.m_eBehaviroType)
            {
                case GBaseEffectDataSetComp.eBehaviorType.eBT_FllowPos:
                    GObjectTransform.ms_Inst.SetPosition(kUseNode.m_kEffect, kUseNode.m_kParent.transform.position);
                    break;
                case GBaseEffectDataSetComp.eBehaviorType.eBT_FllowPosRot:
                    GObjectTransform.ms_Inst.SetPosition(kUseNode.m_kEffect, kUseNode.m_kParent.transform.position);
                    GObjectTransform.ms_Inst.SetRotation(kUseNode.m_kEffect, kUseNode.m_kParent.transform.rotation);
                    break;
            }
        }
    }

    /// <summary>
    /// True restarts the timer and plays every animation and particle system, children included;
    /// false stops them. Only the animation and particle arrays are touched.
    /// </summary>
    public void PlayEffect(GUseEffectNode kNode,bool IsPlay)
    {
        if (IsPlay)
            kNode.m_fStartTime = Time.time;
        // Animation
        if (kNode.m_akAni != null)
        {
            foreach (Animation Component in kNode.m_akAni)
            {
                if (IsPlay)
                    Component.Play();
                else
                    Component.Stop();

            }
        }

        // ParticalSystem
        if (kNode.m_akParSys != null)
        {
            foreach (ParticleSystem Component in kNode.m_akParSys)
            {
                if (IsPlay)
                    Component.Play(true);
                else
                    Component.Stop(true);
            }
        }
    }

    /// <summary>
    /// The socket name decides the event type: "shot" gives 1 and "hit" gives 2. Any other name
    /// gives 0.
    /// </summary>
    private void GetEventAction(ref stEvtAction kEvt,GameObject kSocket)
    {
        kEvt = new stEvtAction();
        // Lowercasing makes the match case-insensitive. "shot" is tested first, so a name
        // containing both words gives 1.
        m_kwStr = kSocket.name.ToLower();
        if (m_kwStr.Contains("shot"))
        {
            kEvt.m_usWPType = 1;
            // The effect type is 0 in both cases.
            kEvt.m_usEffectType = 0;
        }
        else if (m_kwStr.Contains("hit"))
        {
            kEvt.m_usWPType = 2;
            kEvt.m_usEffectType = 0;
        }

    }

    /// <summary>
    /// Only event type 1 acts. When vPrevShotWork refuses, the effect is deactivated and false is
    /// returned; every other case returns true, including an effect with no parent.
    /// </summary>
    public bool ProcessEventAction(GUseEffectNode kUseEffectNode)
    {
        if (kUseEffectNode.m_kParent != null)
        {
            GetEventAction(ref m_kEvtAct,kUseEffectNode.m_kParent);
            switch (m_kEvtAct.m_usWPType)
            {
                case 1:
                    if (kUseEffectNode.m_kBasePlayerObjComp.m_kPlayerModelClass.vPrevShotWork())
                    {
                        // Only a true result from the callback advances the model with
                        // vNextShotWork.
                        if (m_CallbackShotEvent(kUseEffectNode, ref m_kEvtAct))
                        {
                            kUseEffectNode.m_kBasePlayerObjComp.m_kPlayerModelClass.vNextShotWork();
                        }
                    }
                    else
                    {
                        UnActiveEffect(kUseEffectNode);
                        return false;
                    }
                    break;
            }

        }
            
        return true;
    }
    public void UpdateEffect(GEffectUpdateListNode kUpdateNode)
    {
        foreach (DictionaryEntry kEntry in kUpdateNode.m_kUpdateEffectList)
        {
            m_kwUseEffetNode = (GUseEffectNode)kEntry.Value;
            // Example: a start of 10.0 and an active time of 2.0 expire at any Time.time above
            // 12.0.
            if (Time.time > m_kwUseEffetNode.m_fStartTime +
                m_kwUseEffetNode.m_fActiveTime)
            {
                // A looping effect restarts with a new start time; a non-looping one is stopped
                // and then returned to the pool below.
                this.PlayEffect(m_kwUseEffetNode, m_kwUseEffetNode.m_kDataSetComp.m_IsLoop);
                if (!m_kwUseEffetNode.m_kDataSetComp.m_IsLoop)
                {
                    this.UnActiveEffect(m_kwUseEffetNode);
                    m_kDeleteUpdateKeyList.Add(kEntry.Key);
                }
            }
            // UnActiveEffect has already cleared an expired node's parent, so that effect is not
            // moved.
            if (m_kwUseEffetNode.m_kParent != null)
            {
                this.SetEffectTransform(m_kwUseEffetNode,true);
            }
        }
        if (m_kDeleteUpdateKeyList.Count > 0)
        {
            foreach (object kKey in m_kDeleteUpdateKeyList)
            {
                // Each queued key is looked up, its node cleared and the entry removed.
                m_kwUseEffetNode = (GUseEffectNode)(kUpdateNode.m_kUpdateEffectList[kKey]);
                GUseEffectNode.sRelease(m_kwUseEffetNode);
                m_kwUseEffetNode = null;
                kUpdateNode.m_kUpdateEffectList.Remove(kKey);
            }
            m_kDeleteUpdateKeyList.Clear();
        }
    }
    public void LastUpdate()
    {
        // Only the manager's own list is updated here; lists held by player models are not.
        this.UpdateEffect(m_kUpdateListNode);
    }
    #endregion // PublicMethod
    #region PrivateMethod

    #endregion //PrivateMethod

}
