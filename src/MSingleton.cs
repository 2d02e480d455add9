using UnityEngine;

/// <summary>
/// Lazy, not thread-safe singleton for plain classes; the first Instance access creates T.
/// </summary>
public abstract class MSingleton<T> where T : new()  //类T 支持所有类型
{
    private static T m_Instance;
    /// <summary>
    /// 获取单例
    /// </summary>
    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new T();                //实例化T 对象
            }
            return m_Instance;
        }
    }

}
/// <summary>
/// <MonoBehaviour> 单例（Ps：不是真正的单例，只是限制产生过个实例）
/// </summary>

public class MSingletonBehaviour<T> : MonoBehaviour where T : Component  //类T 受MonoBehaviour约束
{
    /// <summary>
    /// 唯一实例
    /// </summary>
    public static T mInstance;
    /// <summary>
    /// Subclasses that declare their own Awake hide this one, so it runs only for subclasses
    /// without one.
    /// </summary>
    protected void Awake()
    {
        mInstance = this as T;        //强制转换
        // Null only when this component is not a T; otherwise the else branch runs for every
        // instance, including the first.
        if (mInstance == null)        //未实例化
        {
            mInstance = new GameObject("MSingletonBehaviour<T>").AddComponent<T>(); //在场景新建gameobject 加载T   Ps：T 必须是Component
            DontDestroyOnLoad(mInstance);     //跳转场景 摧毁
        }
        else
        {
            Destroy(this.gameObject);        //如果已实例化，就摧毁  确保只有一台实例
        }
    }
}
