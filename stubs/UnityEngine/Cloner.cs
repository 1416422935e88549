// Stand-in for the engine's Instantiate: a deep copy of a GameObject hierarchy; not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			// Any other asset comes back as the same object here, whereas Unity's Instantiate
			// returns a new copy of it; only a Material is copied.
			if (sourceGo == null) return original is Material m ? m.Clone() : original;
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = Engine.buildingAsset;
			Engine.buildingAsset = false;
			var copy = CopyTree(sourceGo, map);
			Engine.buildingAsset = wasBuilding;
			copy.name = sourceGo.name + "(Clone)";
			copy.transform.localPosition = position ?? sourceGo.transform.position;
			copy.transform.localRotation = rotation ?? sourceGo.transform.rotation;
			copy.transform.localScale = sourceGo.transform.lossyScale;
			foreach (var pair in map)
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			Engine.AwakePending();
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, Transform parent = null)
		{
			var go = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
			map[src] = go; map[src.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
			foreach (var child in src.transform.children) CopyTree(child.gameObject, map, go.transform);
			return go;
		}

		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
			for (var t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					// A field whose type is a plain class is skipped, keeping the new component's
					// own default, whereas Unity copies such a field when its class is marked
					// Serializable.
					if (!engineType && !Serializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static bool Serializable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
			|| t.IsArray && Serializable(t.GetElementType()) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o is Material m ? m.Clone() : o;
				case Array a:
					var arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
					return arr;
				case IList list when v.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (var item in list) copy.Add(CopyValue(item, map));
					return copy;
				default: return v;
			}
		}
	}
}
