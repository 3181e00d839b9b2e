/*
 * A plain-class singleton, created by sCreateInstance, that holds the map name, the AsyncOperation
 * of a level load and an optional completion callback.
 */
using System;
using UnityEngine;

public class GSeamlessManager {

    public  delegate void Callback_LoadingComplete();
    public  Callback_LoadingComplete        Fun_Complete;

    public  string          m_kSingleMapName    =   string.Empty;

    public  AsyncOperation  m_kAsync;

    private GameObject      m_kSingleMap;
    
    public GSeamlessManager()
    {
        Initialization();
    }

    public  static GSeamlessManager ms_Inst
    {
        get{   return ms_Instance;  }
    }

    private static GSeamlessManager     ms_Instance =   null;

    public  static bool sCreateInstance()
    {
        // Each call replaces the instance, dropping any name, operation or callback held by the
        // previous one.
        ms_Instance     =   new GSeamlessManager();

        return  true;
    }

    public void Initialization()
    {
    }

    public void Release()
    {
    }

    public bool LoadSingleMap(string MapName)
    {
        // Only one map node is kept at a time; the previous one is destroyed first.
        if(m_kSingleMap  !=  null)
        {
            GameObject.Destroy(m_kSingleMap);
            m_kSingleMap    =   null;
        }

        // Stored before instantiating; GBaseMapNodeComp's Start reads it from here for
        // LoadLevelAsync.
        m_kSingleMapName    =   MapName;

        m_kSingleMap   =   UnityEngine.Object.Instantiate(GBaseGameMapDataComp.ms_Inst.kMapNodeObject,Vector3.zero,Quaternion.identity) as GameObject;

        if(m_kSingleMap ==  null)
            return  false;

        return  true;
    }
}
