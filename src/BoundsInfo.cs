/*
 * Serializable holder of five box vectors; nothing keeps them mutually consistent.
 */
using System;
using UnityEngine;

[Serializable]
public class BoundsInfo
{
    public Vector3 extents;
    public Vector3 size;
    public Vector3 center;
    public Vector3 min;
    public Vector3 max;
}
