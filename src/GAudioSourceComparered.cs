/*
 * Orders audio sources by clip length, descending, so a sort puts the longest clip first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GAudioSourceComparered : IComparer<AudioSource>
{
    public int Compare(AudioSource kSrc1, AudioSource kSrc2)
    {
        return kSrc2.clip.length.CompareTo(kSrc1.clip.length);

    }
}
