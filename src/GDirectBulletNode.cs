/*
 * Direct bullet node that moves in a straight line each update and resets all its fields through
 * vClear before reuse.
 */
using UnityEngine;

public class GDirectBulletNode : GBaseBulletNode
{
	public GDirectBulletNode(){
        vInitialization();
    }
    public override eBulletType vGetType() { return eBulletType.eType_Direction; }


    #region class functions
    public override void vInitialization ()
    {
        base.vInitialization ();
    }

    public override void vRelease ()
    {
        base.vRelease ();
    }

    public override void vClear ()
    {
        vInitialization();
    }

    public override void vUpdate (float fDeltaTime)
    {
        //이펙트 가상 충돌 판정용
        if (m_kBulletEffect == null)
            return;

        // Advances m_kShootPos by speed times frame time and moves the effect with it; for
        // example, speed 50 over 0.02 s moves it 1 unit.
        m_kShootPos = m_kShootPos + m_kShootDir * m_fSpeed * fDeltaTime;
        m_kBulletEffect.transform.position = m_kShootPos;
    }
    #endregion
}
