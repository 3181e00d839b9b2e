/*
 * Provides a static helper that writes the framework's version banner to the Unity console.
 */
using UnityEngine;

namespace GFrameWrork
{
    public class GFrameWorkSystem
    {
        public GFrameWorkSystem()
        {
        }

        public static void sVersion()
        {
            Debug.Log("----- [ GFrameWork v1.0 ] -----");
        }
    }
}
