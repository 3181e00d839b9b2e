/*
 * Publishes the map node prefab through a static instance that each Awake overwrites, so the last
 * one awakened wins.
 */
using UnityEngine;

public class GBaseGameMapDataComp : MonoBehaviour {

    public      GameObject       kMapNodeObject; //  로드 맵 오브젝트

    public  static GBaseGameMapDataComp ms_Inst
    {
        get { return ms_Instance; }
    }
    private static GBaseGameMapDataComp ms_Instance = null;

    void Awake()
    {
        ms_Instance = this;
    }
}
