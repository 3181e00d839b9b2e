/*
 * Orders animations by clip length, descending, so a sort puts the longest clip first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GAnimationComparered : IComparer<Animation>
{
    public int Compare(Animation kAnim1, Animation kAnim2)
    {
        return kAnim2.clip.length.CompareTo(kAnim1.clip.length);
    
    }
}
