// Stand-in for Unity's engine: JsonUtility (Unity's serializer rules over System.Text.Json parsing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Only FromJson exists here; Unity's JsonUtility also has ToJson and FromJsonOverwrite.
	/// </summary>
	public static class JsonUtility
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Serialized fields: public or [SerializeField], not static/const/readonly/[NonSerialized]; base class fields first.
		static List<FieldInfo> SerializedFields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) chain.Insert(0, t);
			List<FieldInfo> list = new List<FieldInfo>();
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(Flags))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Supported(f.FieldType))
						list.Add(f);
			return list;
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		static bool Supported(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
			Type e = ElementType(t);
			if (e != null) return ElementType(e) == null && Supported(e);
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
			// Rect and other engine value types such as Color and Vector4 are not listed, so
			// fields of those types are skipped here, although Unity serializes them.
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color32)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition;
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (type == null) throw new ArgumentNullException("type");
			object obj = type.IsValueType ? Activator.CreateInstance(type) : Create(type);
			return Overwrite(json, obj);
		}

		static object Create(Type type)
		{
			// Unity rejects an abstract type with this ArgumentException; this stub does not check
			// for one, so Activator throws instead.
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			return Activator.CreateInstance(type, true);
		}

		static object Overwrite(string json, object target)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
				return ReadObject(doc.RootElement, target, target.GetType());
			}
		}

		static object ReadObject(JsonElement e, object target, Type type)
		{
			if (target == null) target = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
			foreach (FieldInfo f in SerializedFields(type))
			{
				JsonElement v;
				if (!e.TryGetProperty(f.Name, out v)) continue;
				bool ok;
				object value = ReadValue(v, f.FieldType, f.GetValue(target), out ok);
				if (ok) f.SetValue(target, value);
			}
			return target;
		}

		static object ReadValue(JsonElement v, Type t, object existing, out bool ok)
		{
			ok = true;
			try
			{
				if (t == typeof(string))
				{
					if (v.ValueKind == JsonValueKind.String) return v.GetString();
					if (v.ValueKind == JsonValueKind.Number || v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) return v.GetRawText();
					if (v.ValueKind == JsonValueKind.Null) return "";
					ok = false; return null;
				}
				if (t == typeof(bool))
				{
					if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) return v.GetBoolean();
					if (v.ValueKind == JsonValueKind.Number) return v.GetDouble() != 0;
					if (v.ValueKind == JsonValueKind.String) { bool b; if (bool.TryParse(v.GetString(), out b)) return b; }
					ok = false; return null;
				}
				if (t.IsPrimitive || t.IsEnum || t == typeof(decimal))
				{
					string text = v.ValueKind == JsonValueKind.Number ? v.GetRawText() : v.ValueKind == JsonValueKind.String ? v.GetString().Trim() : null;
					if (text == null) { ok = false; return null; }
					if (t == typeof(char)) { if (text.Length == 1 && v.ValueKind == JsonValueKind.String) return text[0]; return (char)long.Parse(text, CultureInfo.InvariantCulture); }
					Type nt = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
					object num;
					if (nt == typeof(float) || nt == typeof(double) || nt == typeof(decimal))
					{
						double d;
						if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) { ok = false; return null; }
						num = Convert.ChangeType(d, nt, CultureInfo.InvariantCulture);
					}
					else
					{
						decimal m;
						if (!decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out m)) { ok = false; return null; }
						num = Convert.ChangeType(Math.Truncate(m), nt, CultureInfo.InvariantCulture);
					}
					return t.IsEnum ? Enum.ToObject(t, num) : num;
				}
				Type et = ElementType(t);
				if (et != null)
				{
					if (v.ValueKind != JsonValueKind.Array) { ok = false; return null; }
					IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
					foreach (JsonElement item in v.EnumerateArray())
					{
						bool itemOk;
						object o = ReadValue(item, et, null, out itemOk);
						items.Add(itemOk ? o : Default(et));
					}
					if (!t.IsArray) return items;
					Array arr = Array.CreateInstance(et, items.Count);
					items.CopyTo(arr, 0);
					return arr;
				}
				if (v.ValueKind == JsonValueKind.Object && Supported(t)) return ReadObject(v, existing, t);
			}
			catch (FormatException) { }
			catch (OverflowException) { }
			catch (InvalidCastException) { }
			ok = false;
			return null;
		}

		static object Default(Type t)
		{
			if (t == typeof(string)) return "";
			if (t.IsValueType) return Activator.CreateInstance(t);
			return ElementType(t) == null && Supported(t) ? Activator.CreateInstance(t, true) : null;
		}
	}
}
