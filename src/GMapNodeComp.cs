/*
 * Registers a menu-addable component that adds nothing to its base class.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/MapNodeComp")]
public class GMapNodeComp : GBaseMapNodeComp
{
}
