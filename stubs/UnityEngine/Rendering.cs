// Stand-in for the Unity engine: camera projection, materials, renderers, sprites and an animator
// whose clip calls its events by name on the object's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        /// <summary>
        /// pixelWidth and pixelHeight are writable fields fixed at 1920 by 1080 here, while Unity's
        /// are read-only and follow the screen or target texture.
        /// </summary>
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                {
                    if (!g.destruido && g.CompareTag("MainCamera") && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                }
                return null;
            }
        }

        float Escala => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspecto = (float)pixelWidth / pixelHeight;
            return new Vector3(
                (p.x / (p.z * Escala * aspecto) + 1f) * 0.5f * pixelWidth,
                (p.y / (p.z * Escala) + 1f) * 0.5f * pixelHeight,
                p.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspecto = (float)pixelWidth / pixelHeight;
            var d = new Vector3((pos.x / pixelWidth * 2f - 1f) * Escala * aspecto, (pos.y / pixelHeight * 2f - 1f) * Escala, 1f);
            return new Ray(transform.position + transform.rotation * (d * nearClipPlane), transform.rotation * d);
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> cores = new Dictionary<string, Color>();
        readonly Dictionary<string, float> numeros = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> texturas = new Dictionary<string, Texture>();

        /// <summary>
        /// Unity has no public parameterless Material constructor and needs a shader or a material
        /// to copy.
        /// </summary>
        public Material() { name = "Material"; }

        public Material(Material source)
        {
            name = source.name;
            cores = new Dictionary<string, Color>(source.cores);
            numeros = new Dictionary<string, float>(source.numeros);
            texturas = new Dictionary<string, Texture>(source.texturas);
        }

        // The main colour is the same property as "_BaseColor".
        public Color color { get => GetColor("_BaseColor"); set => SetColor("_BaseColor", value); }

        public void SetColor(string name, Color value) => cores[name] = value;
        public Color GetColor(string name) => cores.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetFloat(string name, float value) => numeros[name] = value;
        public float GetFloat(string name) => numeros.TryGetValue(name, out float f) ? f : 0f;
        public void SetTexture(string name, Texture value) => texturas[name] = value;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventos = new List<AnimationEvent>();

        public float length;
        public AnimationEvent[] events => eventos.ToArray();

        public void AddEvent(AnimationEvent evt)
        {
            eventos.Add(evt);
            eventos.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    // Plays one clip (set by the host) while enabled, from its start each time it is enabled again.
    public class Animator : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] float tempo;
        [NonSerialized] bool tocando;

        /// <summary>
        /// Any name is stored here, while Unity's Animator only sets parameters its controller
        /// defines.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public IEnumerable<string> boolsOn => bools.Where(b => b.Value).Select(b => b.Key).ToArray();

        /// <summary>
        /// layerIndex is ignored and the one clip's time over its length is given, 0 without a
        /// clip; Unity reports the given layer's state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = clip == null || clip.length <= 0 ? 0f : tempo / clip.length };

        internal void Avancar(float dt)
        {
            if (!enabled)
            {
                tocando = false;
                return;
            }
            if (!tocando)
            {
                tocando = true;
                tempo = 0f;
            }
            float de = tempo, ate = tempo + dt;
            tempo = ate;
            if (clip == null || clip.length <= 0) return;
            for (int volta = (int)MathF.Floor(de / clip.length); volta * clip.length <= ate; volta++)
            {
                foreach (var e in clip.events)
                {
                    float quando = volta * clip.length + e.time;
                    if ((quando > de || (de == 0f && quando == 0f)) && quando <= ate)
                    {
                        Engine.Enviar(gameObject, e.functionName);
                        if (!enabled || destruido) return;
                    }
                }
            }
        }
    }
}
