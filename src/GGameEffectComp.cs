/*
 * Fires a named effect at this object's position, passing its root object. The effect's event
 * action runs only when activation reports success.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/GameEffectComp")]
public class GGameEffectComp : MonoBehaviour
{
    public void StartEffect(string strEffectName)
    {
        if (GEffectManager.ms_Inst.ActiveEffect(strEffectName, transform.root.gameObject, transform.position, Quaternion.identity) == true)
            GEffectManager.ms_Inst.ProcessEventAction(GEffectManager.ms_Inst.m_kLastUseEffectNode);        
    }
}
