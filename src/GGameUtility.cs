/*
 * Static helpers for walking Unity transform hierarchies and for moving a skinned mesh part onto
 * another skeleton. sFindTransform does a depth-first search by name. sChangeSkinMesh uses it to
 * map each bone of the part to the same-named bone under the new parent. sChildTransformToList
 * flattens a hierarchy in the same order.
 */
using UnityEngine;
using System.Collections;

//========================================================
public class GGameUtility
{	
	public GGameUtility() {	}

	//---------------------------------------------------------
	//트랜스폼으로 자식 찾기.	
	public static Transform sFindTransform( Transform kParent, string name, bool bPrint )
	{	
		if( kParent.name == name )
		{
			if( bPrint )	{	Debug.Log("Find Transform: " + kParent.name);	}
			return kParent;
		}
		// Unity's GetComponentInChildren checks the object itself first, so this returns kParent's
		// own Transform. Enumerating a Transform then yields its direct children.
		Transform Instanse = kParent.GetComponentInChildren<Transform>();

		if( Instanse == null )	return	null;

		foreach( Transform child in Instanse )
		{
			// The search goes depth-first and the first match in child order wins, so later
			// objects with the same name are never reached.
			Transform next = sFindTransform( child, name, bPrint );
			if( next != null && next.name == name )
					return	next;
		}
		return	null;
	}

	//---------------------------------------------------------
	//트랜스폼으로 자식들을 리스트로 만들기.	
	public static bool sChildTransformToList( Transform kParent, ref System.Collections.ArrayList kStList )
	{	
		if( kParent == null )	return	false;

		// Each parent is added before its children, so the list is in pre-order with kParent
		// first.
		kStList.Add( kParent );

		Transform Instanse = kParent.GetComponentInChildren<Transform>();

		if( Instanse == null )	return	true;

		foreach( Transform child in Instanse )
		{
			sChildTransformToList( child, ref kStList );
		}
		return	true;
	}

	//---------------------------------------------------------
	//Mesh변경.
	public static Transform sChangeSkinMesh( GameObject kParentObj, GameObject kChangePart ) 
	{
		SkinnedMeshRenderer	kMesh	= kChangePart.GetComponent<SkinnedMeshRenderer>();

		if( kMesh == null ) return null;

		System.Collections.Generic.List<Transform>	akBoneList	= new System.Collections.Generic.List<Transform>();

		int iLoop = 0;

		foreach( Transform kBoneTrans in kMesh.bones)
		{
			// Bones are matched by name only, and each lookup walks the whole parent hierarchy, so
			// the cost grows with bone count times hierarchy size.
			Transform kFindTrans	= GGameUtility.sFindTransform( kParentObj.transform, kBoneTrans.name, false );

			if( kFindTrans != null )
			{
				akBoneList.Add( kFindTrans );
			}
			else
			{
				// A bone the new parent lacks stays the part's own, so every bone keeps its index
				// for the mesh's bind poses.
				akBoneList.Add( kBoneTrans );
			}
			iLoop++;
		}
		
		//안하면 그림자가 Detach된다.

		kMesh.updateWhenOffscreen = true;
		kMesh.bones = akBoneList.ToArray();
		// The part is reparented under kParentObj once its bones point at the parent's skeleton.
		kChangePart.transform.parent = kParentObj.transform;

		return	null;
	}
}
