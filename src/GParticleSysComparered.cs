using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Sorts by start lifetime, longest first.
/// </summary>
public class GParticleSysComparered : IComparer<ParticleSystem>
{
    public int Compare(ParticleSystem kPSys1, ParticleSystem kPSys2)
    {
        float fLength = kPSys1.startLifetime;

        return kPSys2.startLifetime.CompareTo(fLength);

    }
}
