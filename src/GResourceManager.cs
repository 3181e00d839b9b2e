using UnityEngine;
using System.Collections;

public class GResourceManager
{
    private Hashtable m_kResDataList;

    public GResourceManager()
    {
    }
    /// <summary>
    /// 인스턴스 변수
    /// </summary>
    private static GResourceManager ms_Instance = null;
    public static GResourceManager ms_Inst
    {
        get { return ms_Instance; }
    }

    public static bool sCreateInstance()
    {
        // Replaces any existing instance without releasing it.
        ms_Instance = new GResourceManager();
        ms_Instance.Create();
        return true;
    }
    /// <summary>
    /// 인스턴스 변수 해제
    /// </summary>
    public static void sRelease()
    {
        ms_Instance.Release();
        ms_Instance = null;
    }

    public void Initialization()
    {
    }

    public void Create()
    {
        m_kResDataList = new Hashtable();
    }

    public void Release()
    {
        GameObject kObj = null;
        foreach (DictionaryEntry kENode in m_kResDataList)
        {
            kObj = (GameObject)kENode.Value;
            if (kObj != null)
            {
                kObj = null;
            }
        }

        // Only the references are dropped here; DeleteObject is what destroys a cached object.
        m_kResDataList.Clear();
    }

    /// <summary>
    /// Resources폴더에서 읽어들을 오브젝트 해시테이블에 넣은 상태로 가져옴
    /// 리소스 파일이름, 오브젝트,,,, 리턴값은 읽은 오브젝트
    /// </summary>
    public GameObject CreateObject(string strPath, string strName)
    {//리턴값 오브젝트
        GameObject kObj = null;

        //이미 읽은 오브젝트인지 확인
        //이건 함수가 읽어들이지 않았을 때 로딩하는 코드임.... 있으면 이 코드를 건너뜀
        kObj = GetGameObject(strName); //string 화된 오브젝트 이름을 가져옴.. 
        //없으면 로딩함
        if (kObj == null)
        {  //없다면...
            GameObject kResObj = null;
            Debug.Log("-----> New Resource!!:   " + strName + " / " + Time.time);

            // Path and name are concatenated, so strPath needs its trailing separator: "Prefabs/"
            // + "Hero" loads "Prefabs/Hero". The loaded copy becomes the cached template, inactive
            // and suffixed _Res. A path with nothing under it gives null.
            kResObj = Resources.Load(strPath + strName, typeof(GameObject)) as GameObject;
            if (kResObj == null)
                return null;
            kResObj = Object.Instantiate(kResObj) as GameObject;
            kResObj.SetActive(false);//읽을때 비활성화
            kResObj.name = strName + "_Res";
            if (kResObj != null)
            {
                RegisterObject(strName, kResObj);
            }

            // The caller gets a fresh clone, never the template. A clone of an inactive template
            // starts inactive, hence SetActive(true).
            kObj = GetGameObject(strName);
            kObj.SetActive(true);
        }
        else
        {//있다면...
            Debug.Log("-----> Clone Resource!!:   " + Time.time);
            kObj.SetActive(true);
        }

        return kObj;
    }

    public GameObject CreateObjectFromFindRootObject(GameObject kRootObject, string strName)
    {//리턴값 오브젝트
        GameObject kObj = null;

        //이미 읽은 오브젝트인지 확인
        //이건 함수가 읽어들이지 않았을 때 로딩하는 코드임.... 있으면 이 코드를 건너뜀
        kObj = GetGameObject(strName); //string 화된 오브젝트 이름을 가져옴.. 
        //없으면 로딩함
        if (kObj == null)
        {  //없다면...
            // The found child itself becomes the template; it is deactivated and renamed in place,
            // not copied.
            Transform kResTrans = GGameUtility.sFindTransform(kRootObject.transform, strName, false);
            if (kResTrans == null)
               return null;

            GameObject kResObj = kResTrans.gameObject;
            if (kResObj == null)
               return null;

            kResObj.SetActive(false);
            kResObj.name = strName + "_Res";

            RegisterObject(strName, kResObj);
            kObj = GetGameObject(strName);
            kObj.SetActive(true);
        }
        else
        {
            kObj.SetActive(true);
        }
        return kObj;
    }

    /// <summary>
    /// 게임오브젝트 로드하기 func : GameObject CreateObject(GameObject kResObject)
    /// kResObject : 로드할 오브젝트
    /// return : null은 근본없다.
    /// </summary>
    public GameObject CreateObject(GameObject kResObject)
    {
        GameObject kObject = null;

        // Not Found.
        if (kResObject == null)
            return null;

        // A hit returns a new clone. On a miss, the new instance itself is registered under the
        // source's name and returned.
        kObject = GetGameObject(kResObject.name);
        if (kObject == null)
        {
            kObject = Object.Instantiate(kResObject) as GameObject;
            if (kObject != null)
            {
                RegisterObject(kResObject.name, kObject);
            }
        }
        return kObject;
    }

    /// <summary>
    /// 게임오브젝트 받아오기 func : GameObject GetGameObject(string kObjectName)
    /// kObjectName : 받아올 오브젝트 이름
    /// return : Hashtable에 없으면 null 반환
    /// </summary>
    public GameObject GetGameObject(string kObjectName)
    {
        GameObject kObject = null;

        // Not Found.
        if (!m_kResDataList.ContainsKey(kObjectName))
            return null;

        GameObject kResObject = (GameObject)m_kResDataList[kObjectName];
        if (kResObject == null)
        {
            Debug.Log("Null Res Name: " + kObjectName);
            return kObject;
        }
        // Every hit instantiates a new copy named with _CloneRes, which the caller owns.
        kObject = Object.Instantiate(kResObject) as GameObject;
        kObject.name = kObjectName + "_CloneRes";
        return kObject;
    }

    /// <summary>
    /// 메모리 상주에 등록하기 func : void RegisterObject(string kObjName, GameObject kObject)
    /// kObjName : 등록할 오브젝트 이름
    /// return: void 로드하는게 아니고 등록만 하는 눔..
    /// </summary>
    public void RegisterObject(string kObjName, GameObject kObject)
    {
        // The first registration wins while its object lives; a destroyed one is replaced.
        if (m_kResDataList.Contains(kObjName) && (GameObject)m_kResDataList[kObjName] != null)
            return;

        m_kResDataList[kObjName] = kObject;
    }
    /// <summary>
    /// 리소스파일에서 오브젝트 삭제하기 - 오브젝트 파괴 func : void DeleteObject(string kObjName)
    /// kObjName : string형 오브젝트 파괴
    /// return : void
    /// </summary>
    public void DeleteObject(string kObjName)
    {
        GameObject kObject = null;

        if (m_kResDataList.ContainsKey(kObjName) == false)
        {
            return;
        }

        kObject = (GameObject)m_kResDataList[kObjName];

        Object.DestroyObject(kObject);
        m_kResDataList.Remove(kObjName);
    }

    public void DeleteObject_Single(GameObject kGameObj, float fDeltime)
    {
        if (kGameObj == null)
            return;

        Object.DestroyObject(kGameObj, fDeltime);
        // This clears only the parameter; the caller's reference is unchanged.
        kGameObj = null;
    }
}
