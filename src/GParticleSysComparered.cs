/*
 * Orders particle systems by start lifetime, descending, so a sort puts the longest-lived system
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GParticleSysComparered : IComparer<ParticleSystem>
{
    public int Compare(ParticleSystem kPSys1, ParticleSystem kPSys2)
    {
        return kPSys2.startLifetime.CompareTo(kPSys1.startLifetime);

    }
}
