/*
 * Keeps its game object alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class GWWWObjectComp : GBaseWWWObjectComp
{
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}
}
