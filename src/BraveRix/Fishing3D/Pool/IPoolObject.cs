using UnityEngine;

namespace BraveRix.Fishing3D
{
    /// <summary>
    /// An item handed out by ObjectPoolEx; Awake runs once when its PoolObject is first made.
    /// </summary>
    public interface IPoolObject
    {
        GameObject PoolObject { set; get; }
        ObjectPoolEx ObjectPool { set; get; }
        void Awake();
    }
}
