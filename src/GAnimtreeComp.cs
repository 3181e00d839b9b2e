/*
 * Registers a menu-addable component that adds nothing to its base class.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/AnimtreeComp")]
public class GAnimtreeComp : GBaseAnimTreeComp
{
}
