/*
 * Loads the level named in GSeamlessManager asynchronously from a coroutine Start and survives
 * that scene change. When the load is done it calls the manager's Fun_Complete, then destroys its
 * own object. GSeamlessManager.sCreateInstance must have run before this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GBaseMapNodeComp : MonoBehaviour {

    IEnumerator Start()
    {
        DontDestroyOnLoad(transform.gameObject);        

        GSeamlessManager.ms_Inst.m_kAsync   =   Application.LoadLevelAsync(GSeamlessManager.ms_Inst.m_kSingleMapName);
        yield return GSeamlessManager.ms_Inst.m_kAsync;

        if(GSeamlessManager.ms_Inst.Fun_Complete !=  null)
        {
            GSeamlessManager.ms_Inst.Fun_Complete();            
        }

        DestroyObject(transform.gameObject);
    }

    void Update()
    {
    }

    public void Initialization()
    {
    }

    public void Release()
    {
    }
    
    public void OnGUI()
    {
    }
}
