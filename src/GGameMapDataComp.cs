/*
 * Registers a menu-addable component that adds nothing to its base class.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/GameMapDataComp")]
public class GGameMapDataComp : GBaseGameMapDataComp
{
}
