// Stand-in for Unity's serializer, as far as Instantiate and scene loading use it: which fields are copied to a
// clone, and the empty values (not null) that deserialized strings, arrays, lists and [Serializable] classes get.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Serialization
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsEngine(Type t) { return t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("UnityStandardAssets")); }

		/// <summary>The fields Unity would serialize on this object: all of an engine type's own state,
		/// and the public or [SerializeField] fields of a script type.</summary>
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type k = type; k != null && k != typeof(Object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(All))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (IsEngine(k) || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(IEnumerable).IsAssignableFrom(t) && !IsEngine(t);
		}

		internal static void Copy(Component from, Component to, Func<Object, Object> remap)
		{
			bool engine = IsEngine(from.GetType());
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				object v = CopyValue(f.GetValue(from), remap, engine || IsEngine(f.DeclaringType), out bool ok);
				if (ok) f.SetValue(to, v);
			}
		}

		static object CopyValue(object v, Func<Object, Object> remap, bool engine, out bool ok)
		{
			ok = true;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return remap(o);
			if (v is IInstantiateCopy ic) return ic.CopyForInstantiate(remap);
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), remap, engine, out bool _), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, remap, engine, out bool _));
				return n;
			}
			if (IsSerializableClass(t))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Fields(t)) f.SetValue(n, CopyValue(f.GetValue(v), remap, engine, out bool _));
				return n;
			}
			ok = engine;
			return v;
		}

		/// <summary>What the deserializer gives a scene object's script: "" for a null string, an empty array or
		/// list, a new [Serializable] class instance. Object references stay null.</summary>
		internal static void FillNulls(object target)
		{
			if (target == null || IsEngine(target.GetType())) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (IsEngine(f.DeclaringType)) continue;
				Type t = f.FieldType;
				object v = f.GetValue(target);
				if (v == null)
				{
					if (t == typeof(string)) f.SetValue(target, "");
					else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
					else if (IsSerializableClass(t)) { v = Activator.CreateInstance(t, true); f.SetValue(target, v); }
				}
				if (v != null && IsSerializableClass(t)) FillNulls(v);
			}
		}
	}
}
