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
        // The first instance (or the one CreateInstance has already set) is kept as mInstance;
        // only a later instance destroys its own GameObject.
        if (mInstance == null)        //未实例化
        {
            mInstance = this as T;        //强制转换
            DontDestroyOnLoad(gameObject);     //跳转场景 不摧毁
        }
        else if (mInstance != this)
        {
            Destroy(this.gameObject);        //如果已实例化，就摧毁  确保只有一台实例
        }
    }

    /// <summary>
    /// 创建实例：T 在未激活的 GameObject 上添加，mInstance 先于 T 的 Awake 设置，然后再激活
    /// </summary>
    public static T CreateInstance()
    {
        if (mInstance == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            mInstance = go.AddComponent<T>();
            DontDestroyOnLoad(go);
            go.SetActive(true);
        }
        return mInstance;
    }

    /// <summary>
    /// 获取实例，不存在时创建
    /// </summary>
    public static T GetInstance()
    {
        return mInstance != null ? mInstance : CreateInstance();
    }
}
