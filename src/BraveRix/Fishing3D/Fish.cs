/*
 * A fish reduced to a mutable screen position, moved each frame by the example.
 */
using UnityEngine;

namespace BraveRix.Fishing3D
{
    public class Fish
    {
        public Vector3 ScreenPos;
    }
}
