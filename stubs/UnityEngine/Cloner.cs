// Stand-in for Unity's engine: Instantiate's deep copy (hierarchy, components, serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object Skip = new object();
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			List<GameObject> created = new List<GameObject>();
			GameObject root = CopyTree(srcGo, map, pairs, created);
			root.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
			if (parent != null) root.transform.SetParent(parent, false);
			foreach (GameObject go in created)
			{
				go.m_Template = false;
				go.m_WasActive = false;
				Scene.Register(go);
				foreach (Component c in go.m_Components) Scene.RegisterComponent(c);
			}
			root.RefreshActive();
			return original is GameObject ? (Object)root : map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> created)
		{
			GameObject dst = new GameObject(src.name, true);
			created.Add(dst);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.hideFlags = src.hideFlags;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component copy = dst.AddComponentRaw(c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map, pairs, created);
				childCopy.transform.m_Parent = dst.transform;
				dst.transform.m_Children.Add(childCopy.transform);
			}
			return dst;
		}

		static bool EngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		// Unity serializes public fields and [SerializeField] ones; engine types copy their own state.
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
				bool engine = EngineType(t);
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = CloneValue(f.GetValue(src), map, depth, engine);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth, bool engine)
		{
			// A null field stays null in the copy here, while Unity's serializer fills a null
			// field of a [Serializable] class type with a new instance.
			if (v == null) return null;
			Object uo = v as Object;
			if (uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			if (depth > 10) return Skip;
			if (vt.IsArray)
			{
				Array a = (Array)v;
				Array r = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e = CloneValue(a.GetValue(i), map, depth + 1, engine); r.SetValue(e == Skip ? null : e, i); }
				return r;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(vt);
				foreach (object o in (IList)v) { object e = CloneValue(o, map, depth + 1, engine); l.Add(e == Skip ? null : e); }
				return l;
			}
			if (v is Delegate) return Skip;
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !vt.IsAbstract)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				ConstructorInfo ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null) ctor.Invoke(copy, null);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return engine ? v : Skip;
		}
	}
}
