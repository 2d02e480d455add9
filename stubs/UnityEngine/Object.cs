// Stand-in for Unity's engine: Object (base of all engine objects), HideFlags, instantiate/destroy/find.
using System;
using System.Threading;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	/// <summary>
	/// Unity's GetInstanceID is absent; the id is exposed only through GetHashCode.
	/// </summary>
	public class Object
	{
		static int s_NextId;
		int m_InstanceId = Interlocked.Increment(ref s_NextId);
		internal bool m_Destroyed;
		string m_Name = "";
		public HideFlags hideFlags;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { Object o = other as Object; if (o == null && other != null) return false; return this == o; }
		public override int GetHashCode() { return m_InstanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		// Instantiate of a plain asset (texture, material...): a shallow copy; subclasses deepen it.
		internal virtual Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.m_InstanceId = Interlocked.Increment(ref s_NextId); return o; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Scene.ScheduleDestroy(obj, t); }
		/// <summary>
		/// This does nothing here, whereas Unity keeps the object alive when a new scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Scene.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
	}
}
