/*
 * Holds login scene resources (logo background, connecting object, store banners) and publishes
 * the instance set in Awake through ms_Inst.
 */
using UnityEngine;

public class GLoginSceneResComp : MonoBehaviour
{
public Texture				m_kLogoBack;
public GameObject			m_kConnectinSpr;
public GameObject[]			m_kStoreBanner;

static GLoginSceneResComp ms_Instance = null;

public static GLoginSceneResComp ms_Inst
{
	get
	{
		return ms_Instance;
	}
}

//=============================================================
void Awake()
{
	ms_Instance = this;
}

}
