// Stand-in for the Unity engine: what Unity's serializer does for components (Instantiate copies, never-null fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>
	/// Script fields are serialized as Unity does: public or [SerializeField], not static, readonly,
	/// [NonSerialized] or a delegate. Built-in components copy all their fields except [NonSerialized].
	/// </summary>
	internal static class Serialization
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		/// <summary>
		/// Nested [Serializable] classes stop at depth 7 here; Unity's serializer goes 10 levels
		/// deep and warns past that limit.
		/// </summary>
		const int MaxDepth = 7;

		static bool NotSerialized(FieldInfo f)
		{
			return f.IsDefined(typeof(NonSerializedAttribute), false);
		}

		static bool IsScriptField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || NotSerialized(f))
				return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		/// <summary>A [Serializable] class of the game or the engine (not List, Dictionary or other System types).</summary>
		static bool IsSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || t.IsArray || t == typeof(string))
				return false;
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (!t.IsDefined(typeof(SerializableAttribute), false))
				return false;
			string ns = t.Namespace;
			return ns == null || (ns != "System" && !ns.StartsWith("System.", StringComparison.Ordinal));
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static object NewInstance(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		static IEnumerable<FieldInfo> ScriptFields(Type type, Type stopAt)
		{
			for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (IsScriptField(f))
						yield return f;
				}
			}
		}

		/// <summary>Null list, array, string and [Serializable] class fields get an empty value.</summary>
		internal static void FillNulls(MonoBehaviour mb)
		{
			FillNulls(mb, typeof(MonoBehaviour), 0);
		}

		static void FillNulls(object target, Type stopAt, int depth)
		{
			foreach (FieldInfo f in ScriptFields(target.GetType(), stopAt))
			{
				if (f.GetValue(target) != null)
					continue;
				Type ft = f.FieldType;
				if (ft == typeof(string))
				{
					f.SetValue(target, string.Empty);
				}
				else if (ft.IsArray && ft.GetArrayRank() == 1)
				{
					f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				}
				else if (IsList(ft))
				{
					f.SetValue(target, Activator.CreateInstance(ft));
				}
				else if (IsSerializableClass(ft) && depth < MaxDepth)
				{
					object value = NewInstance(ft);
					FillNulls(value, typeof(object), depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		/// <summary>Copies a component into its fresh copy; references into the copied hierarchy are remapped.</summary>
		internal static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is MonoBehaviour)
			{
				((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
				foreach (FieldInfo f in ScriptFields(src.GetType(), typeof(MonoBehaviour)))
					f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
				return;
			}
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsStatic || f.IsLiteral || f.IsInitOnly || NotSerialized(f))
						continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
				}
			}
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1)
					return value;
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (IsList(t))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object element in (IList)value)
					copy.Add(CloneValue(element, map, depth));
				return copy;
			}
			if (IsSerializableClass(t))
			{
				if (depth >= MaxDepth)
					return null;
				object copy = NewInstance(t);
				foreach (FieldInfo f in ScriptFields(t, typeof(object)))
					f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}
}
