/*
 * Blast node kind that keeps every base field and resets them all through vClear; it has no
 * per-frame movement, because the manager ends it by time alone.
 */
using UnityEngine;

public class GBulletBlastNode : GBaseBulletNode
{
	public GBulletBlastNode(){
        vInitialization();
    }

    public override eBulletType vGetType() { return eBulletType.eType_Blast; }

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
    }
    #endregion
}
