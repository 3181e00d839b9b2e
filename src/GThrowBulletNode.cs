/*
 * Throw node whose overrides do nothing; the base constructor's virtual call runs the empty
 * override, so the fields keep their initializer values.
 */
using UnityEngine;

public class GThrowBulletNode : GBaseBulletNode
{
    public override eBulletType vGetType() { return eBulletType.eType_Throw; }

    #region class functions
    public override void vInitialization ()
	{}

	public override void vRelease ()
	{}

	public override void vUpdate (float fDeltaTime)
	{}
	#endregion
}
