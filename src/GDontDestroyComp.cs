/*
 * Keeps its game object alive across scene loads by marking it in Awake.
 */
using UnityEngine;

[AddComponentMenu("BlackBox/DataSet/DontDestroyComp")]
public class GDontDestroyComp : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
}
