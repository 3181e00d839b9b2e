/*
 * Holds the logo scene's background texture, assigned in the inspector.
 */
using UnityEngine;

public class GLogoSceneResComp : MonoBehaviour
{
public Texture				m_kLogoBack;
}
