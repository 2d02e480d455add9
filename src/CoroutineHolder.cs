using UnityEngine;

/// <summary>
/// 协程工具类
/// </summary>
public class CoroutineHolder : MonoBehaviour
{
}
