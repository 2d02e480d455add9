using System.Collections.Generic;
using UnityEngine;

namespace BraveRix.Fishing3D
{
    /// <summary>
    /// Hands out pooled items; each new item gets a clone of the template as its PoolObject, then Awake once.
    /// </summary>
    public class ObjectPoolEx
    {
        GameObject m_Template;
        Stack<IPoolObject> m_Free = new Stack<IPoolObject>();

        public ObjectPoolEx(GameObject template)
        {
            m_Template = template;
        }

        public T Get<T>() where T : IPoolObject, new()
        {
            IPoolObject item;
            if (m_Free.Count > 0)
            {
                item = m_Free.Pop();
            }
            else
            {
                item = new T();
                item.PoolObject = GameObject.Instantiate(m_Template);
                item.ObjectPool = this;
                item.Awake();
            }
            item.PoolObject.SetActive(true);
            return (T)item;
        }

        public void Release(IPoolObject item)
        {
            item.PoolObject.SetActive(false);
            m_Free.Push(item);
        }
    }
}
