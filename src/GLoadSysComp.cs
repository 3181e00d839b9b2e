/*
 * Keeps its game object alive across scene loads by marking it in Awake.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/LoadSysComp")]
public class GLoadSysComp : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
}
