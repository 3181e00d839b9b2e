/*
 * Adds a public sound object array to its base class.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/PlayerObjectComp")]
public class GPlayerObjectComp : GBasePlayerObjectComp
{
    public GameObject[] akSoundList;
    void OnDestroy()
    {
    }
}
