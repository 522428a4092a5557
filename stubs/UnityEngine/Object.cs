// Stand-in for the Unity engine: objects, game objects, components, the transform hierarchy and Instantiate/Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string nome;
        [NonSerialized] internal bool destruido;

        public virtual string name { get => nome; set => nome = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNulo = a is null || a.destruido, bNulo = b is null || b.destruido;
            if (aNulo || bNulo) return aNulo && bNulo;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destruido;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.AgendarDestruicao(obj, t);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is Material m) return (T)(Object)new Material(m) { name = m.name + "(Clone)" };
            GameObject go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var mapa = new Dictionary<Object, Object>();
            GameObject copia = Clonagem.ClonarArvore(go, mapa);
            foreach (var par in mapa)
            {
                if (par.Key is Component c) Clonagem.CopiarCampos(c, (Component)par.Value, mapa);
            }
            copia.name = go.name + "(Clone)";
            copia.transform.SetParent(parent, false);
            if (copia.activeInHierarchy) Engine.AcordarArvore(copia);
            return (T)mapa[original];
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> componentes = new List<Component>();
        bool ativo = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform())
        {
            foreach (var t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        internal GameObject(string name, Transform t)
        {
            this.name = name;
            transform = t;
            Anexar(t);
            Engine.Registrar(this);
        }

        public bool activeSelf => ativo;
        public bool activeInHierarchy => ativo && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            ativo = value;
            if (value && activeInHierarchy) Engine.AcordarArvore(this);
        }

        internal void Anexar(Component c)
        {
            c.go = this;
            componentes.Add(c);
            if (c is Collider col) Collider.todos.Add(col);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Anexar(c);
            Clonagem.IniciarSerializados(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (var c in componentes)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public bool CompareTag(string t) => tag == t;
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public bool CompareTag(string t) => go.CompareTag(t);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        [NonSerialized] Transform pai;
        [NonSerialized] internal List<Transform> filhos = new List<Transform>();

        public Transform parent { get => pai; set => SetParent(value); }
        public int childCount => filhos.Count;
        public Transform GetChild(int index) => filhos[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            pai?.filhos.Remove(this);
            pai = p;
            p?.filhos.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        internal void Soltar()
        {
            pai?.filhos.Remove(this);
            pai = null;
        }

        /// <summary>
        /// Neither position nor TransformPoint applies any scale, since this Transform has none; in
        /// Unity, scale from the hierarchy enters both.
        /// </summary>
        public Vector3 position
        {
            get => pai is null ? localPosition : pai.position + pai.rotation * localPosition;
            set => localPosition = pai is null ? value : Quaternion.Inverse(pai.rotation) * (value - pai.position);
        }

        public Quaternion rotation
        {
            get => pai is null ? localRotation : pai.rotation * localRotation;
            set => localRotation = pai is null ? value : Quaternion.Inverse(pai.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// The rect here always starts at 0,0 and takes its size straight from sizeDelta. In Unity,
        /// rect is offset by the pivot, and its size also depends on the anchors, matching
        /// sizeDelta only when the anchors meet at one point.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool acordado, iniciado;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.IniciarRotina(this, routine);
        /// <summary>
        /// This writes the message as a line to Engine.saida, where Unity's print sends it to the
        /// console log.
        /// </summary>
        public static void print(object message) => Engine.saida.WriteLine(message);
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float segundos;

        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The header text is dropped here, while Unity keeps it in the attribute's header field for
    /// the Inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } }

    // What Unity's serializer does to the scripts' fields: empty lists on a new component, and the
    // copy of serialized fields on Instantiate, with references inside the copied hierarchy remapped.
    static class Clonagem
    {
        static bool Serializado(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral || Nullable.GetUnderlyingType(f.FieldType) != null) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static IEnumerable<FieldInfo> Campos(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serializado(f)) yield return f;
                }
            }
        }

        internal static void IniciarSerializados(Component c)
        {
            foreach (var f in Campos(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static GameObject ClonarArvore(GameObject original, Dictionary<Object, Object> mapa)
        {
            var t = (Transform)Activator.CreateInstance(original.transform.GetType(), true);
            var copia = new GameObject(original.name, t) { tag = original.tag, layer = original.layer };
            if (!original.activeSelf) copia.SetActive(false);
            mapa[original] = copia;
            mapa[original.transform] = t;
            foreach (var c in original.componentes)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copia.Anexar(n);
                mapa[c] = n;
            }
            foreach (var filho in original.transform.filhos)
            {
                ClonarArvore(filho.gameObject, mapa).transform.SetParent(t, false);
            }
            return copia;
        }

        internal static void CopiarCampos(Component de, Component para, Dictionary<Object, Object> mapa)
        {
            foreach (var f in Campos(de.GetType()))
            {
                object v = Copiar(f.GetValue(de), f.FieldType, mapa, out bool copiavel);
                if (copiavel) f.SetValue(para, v);
            }
        }

        static object Copiar(object v, Type tipo, Dictionary<Object, Object> mapa, out bool copiavel)
        {
            copiavel = true;
            if (v == null) return null;
            if (v is Object o) return mapa.TryGetValue(o, out var m) ? m : o;
            if (v is string || v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copiar(a.GetValue(i), typeof(object), mapa, out _), i);
                return n;
            }
            if (v is IList l && tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(tipo);
                foreach (var e in l) n.Add(Copiar(e, typeof(object), mapa, out _));
                return n;
            }
            // Any other reference value is not copied, such as an instance of a [Serializable]
            // class. As a field, it keeps what the new component's constructor set; as an array or
            // list element, it becomes null. Unity's Instantiate copies such serializable objects
            // by value.
            copiavel = false;
            return null;
        }
    }
}
