// Stand-in for the Unity engine's Object: not the engine. Computes for real: names, null-equality of
// destroyed objects, Instantiate (deep copy of a GameObject tree with its components, references inside
// the copy remapped), deferred Destroy, DontDestroyOnLoad and FindObject(s)OfType over the live scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        [NonSerialized] internal readonly int m_InstanceId = ++s_NextId;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }

        /// <summary>
        /// This gives the bare name, while Unity's Object.ToString also adds the type in
        /// parentheses, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        static bool IsNull(Object _Obj) => ReferenceEquals(_Obj, null) || _Obj.m_Destroyed;

        public static bool operator ==(Object _A, Object _B)
        {
            bool aNull = IsNull(_A), bNull = IsNull(_B);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(_A, _B);
        }

        public static bool operator !=(Object _A, Object _B) => !(_A == _B);

        public static implicit operator bool(Object _Obj) => !IsNull(_Obj);

        public override bool Equals(object _Other) => _Other is Object o ? this == o : _Other == null && IsNull(this);

        public override int GetHashCode() => m_InstanceId;

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Clone(original, parent, worldPositionStays, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, parent, true, position, rotation);

        static Object Clone(Object _Original, Transform _Parent, bool _WorldStays, Vector3? _Position, Quaternion? _Rotation)
        {
            if (IsNull(_Original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied here, because any other Object, such
            // as a ScriptableObject, fails this cast, while Unity's Instantiate copies those too.
            GameObject source = _Original as GameObject ?? ((Component)_Original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(GameObject, GameObject)>();
            GameObject root = CopyTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                for (int i = 0; i < from.m_Components.Count; i++)
                    CopyFields(from.m_Components[i], to.m_Components[i], map);
            }
            Transform t = root.transform;
            if (_Parent != null)
                t.SetParent(_Parent, _WorldStays);
            if (_Position.HasValue)
            {
                t.position = _Position.Value;
                t.rotation = _Rotation.Value;
            }
            foreach (var (_, to) in pairs)
                to.m_Constructing = false;
            root.RefreshActive();
            return map[_Original];
        }

        static GameObject CopyTree(GameObject _Source, Transform _Parent, Dictionary<Object, Object> _Map, List<(GameObject, GameObject)> _Pairs)
        {
            var copy = new GameObject(_Source.name, _Source.transform is RectTransform, true);
            copy.tag = _Source.tag;
            copy.layer = _Source.layer;
            copy.m_ActiveSelf = _Source.m_ActiveSelf;
            _Map[_Source] = copy;
            _Map[_Source.transform] = copy.transform;
            _Pairs.Add((_Source, copy));
            copy.transform.CopyLocal(_Source.transform);
            if (_Parent != null)
                copy.transform.AttachTo(_Parent);
            for (int i = 1; i < _Source.m_Components.Count; i++)
            {
                Component c = _Source.m_Components[i];
                Component cc = (Component)Construct(c.GetType());
                copy.Attach(cc);
                _Map[c] = cc;
            }
            foreach (Transform child in _Source.transform.m_Children)
                CopyTree(child.gameObject, copy.transform, _Map, _Pairs);
            return copy;
        }

        internal static object Construct(Type _Type)
        {
            if (_Type.IsValueType || _Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(_Type, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(_Type);
        }

        // The fields the engine would serialize: public or [SerializeField], not static, not [NonSerialized];
        // the stand-in's own types keep all their non-[NonSerialized] state.
        internal static IEnumerable<FieldInfo> SerializedFields(Type _Type)
        {
            var list = new List<FieldInfo>();
            for (Type t = _Type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        list.Add(f);
                }
            }
            return list;
        }

        static void CopyFields(object _From, object _To, Dictionary<Object, Object> _Map)
        {
            foreach (FieldInfo f in SerializedFields(_From.GetType()))
            {
                if (TryCopyValue(f.GetValue(_From), f.FieldType, _Map, out object v))
                    f.SetValue(_To, v);
            }
        }

        static bool TryCopyValue(object _Value, Type _Type, Dictionary<Object, Object> _Map, out object _Copy)
        {
            _Copy = _Value;
            if (_Value == null || _Value is string || _Type.IsPrimitive || _Type.IsEnum)
                return true;
            if (_Value is Object o)
            {
                if (_Map.TryGetValue(o, out Object mapped))
                    _Copy = mapped;
                return true;
            }
            if (_Value is Delegate d)
            {
                if (d.Target is Object target && _Map.TryGetValue(target, out Object mapped))
                    _Copy = Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
                return true;
            }
            if (_Value is Array array)
            {
                Type element = _Type.GetElementType() ?? array.GetType().GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (TryCopyValue(array.GetValue(i), element, _Map, out object e))
                        copy.SetValue(e, i);
                _Copy = copy;
                return true;
            }
            Type vt = _Value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = vt.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)_Value)
                    copy.Add(TryCopyValue(item, element, _Map, out object e) ? e : null);
                _Copy = copy;
                return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Construct(vt);
                CopyFields(_Value, copy, _Map);
                _Copy = copy;
                return true;
            }
            return vt.IsValueType;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.SetScene(EngineLoop.c_DontDestroyScene);
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (Object o in EngineLoop.FindAll(typeof(T), includeInactive))
                return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in EngineLoop.FindAll(typeof(T), includeInactive))
                list.Add((T)o);
            return list.ToArray();
        }
    }
}
