/*
 * Quarter-view camera node. Create sets a rotation of yaw (y) then pitch (x) and places the camera
 * fCurDis back along its forward from a point m_fAttachHeight above the target, plus an offset.
 * vMoveCamera then eases the camera toward that kind of point each frame.
 */
using UnityEngine;

public class QuarterViewNode : GBaseCameraNode
{
    public QuarterViewNode()
    {
        return;
    }

    public bool Create(Vector3 vCamTrsOffset, Vector3 vCamRot, float fMinDis, float fCurDis, float fMaxDis, GameObject kCamObject, GameObject kConnectObj)
    {
        base.vCreate();

        this.m_eCamType = eCameraType.eType_QuarterView;

        #region 기본 정보
        this.m_kCamTransform = kCamObject.transform;
        this.m_kConnectTarget = kConnectObj;
        this.m_vCamTrsOffset = vCamTrsOffset;
		this.m_vCamAngle = vCamRot;
		// Yaw is applied first and pitch after it, so the tilt happens about the already-turned
		// right axis.
		this.m_kCamRotQut = Quaternion.AngleAxis(vCamRot.y, Vector3.up);
		this.m_kCamRotQut *= Quaternion.AngleAxis(vCamRot.x, Vector3.right);

		m_kCamTransform.transform.localRotation = m_kCamRotQut;

        this.m_fMinCamDis = fMinDis;
        this.m_fCurCamDis = fCurDis;
        this.m_fMaxCamDis = fMaxDis;
        #endregion

        this.m_kwTargetPos = this.m_kConnectTarget.transform.position;
        this.m_kwTargetPos.y += this.m_fAttachHeight;
        this.m_kCamTransform.position = this.m_kwTargetPos - this.m_kCamRotQut * (Vector3.forward * this.m_fCurCamDis);
        this.m_kCamTransform.position += vCamTrsOffset;

        return true;
    }

    public override void vRelease()
    {
        base.vRelease();

        return;
    }

    public override void vMoveCamera(Transform kCharTrs)
    {
        this.m_kwTargetPos = kCharTrs.position;
        this.m_kwTargetPos.y += this.m_fAttachHeight;
        // The goal uses the camera's current forward rather than the stored quaternion, so any
        // rotation made since Create carries over.
        this.m_vTraceDelta = this.m_kwTargetPos + (-this.m_kCamTransform.forward * this.m_fCurCamDis + this.m_vCamTrsOffset) - this.m_kCamTransform.position;
        // Each call closes a share of the gap equal to deltaTime times m_fSmoothSpeed. At 60 fps
        // with a speed of 8.6, that is about 0.14 of the remaining distance.
        this.m_kCamTransform.position += this.m_vTraceDelta * ( Time.deltaTime * this.m_fSmoothSpeed);

        return;
    }
}
