/*
 * Shows a pooled text bubble over a fish and can play the fish's bubble sound. Awake caches the
 * label, so it must run before Init writes the text; Update keeps the bubble on the fish each
 * frame.
 */
using UnityEngine;


namespace BraveRix.Fishing3D.View
{
    public class Bubble : IPoolObject
    {
        UILabel m_BubbleLable;

        public GameObject PoolObject { set; get; }
        public ObjectPoolEx ObjectPool { set; get; }

        public void Awake()
        {
            m_BubbleLable = PoolObject.transform.Find("BubbleLabel").GetComponent<UILabel>();
        }

        public void Init(Vector3 startPos, FishInfo fishInfo)
        {
            PoolObject.transform.localScale = Vector3.one;
			m_BubbleLable.text = fishInfo.BubbleText;
        }

        public void PlayVoice(FishInfo fishInfo)
        {
            LuaFramework.LuaHelper.GetAudioManager("Fishing3D").PlaySound("Audio", fishInfo.BubbleSound);
        }

        public void Update(Fish fish, float delta)
        {
			// Converts the fish's screen position through the UI camera into a world position for
			// the bubble.
			PoolObject.gameObject.transform.position = UICamera.mainCamera.ScreenToWorldPoint (fish.ScreenPos);
        }
    }
}
