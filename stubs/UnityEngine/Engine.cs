// Stand-in for the Unity engine: the frame loop the host drives (Awake, Start, Update, coroutines,
// animation events, LateUpdate, then pending destroys), with Time, Input, Application and Gizmos.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Rotina
        {
            public MonoBehaviour dono;
            public IEnumerator corpo;
            public float espera;
            public int quadro;
        }

        static readonly List<GameObject> objetos = new List<GameObject>();
        static readonly List<(Object obj, float quando)> destruicoes = new List<(Object, float)>();
        static readonly List<Rotina> rotinas = new List<Rotina>();
        static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
        static GameObject sobMouse;

        public static TextWriter saida = Console.Out;
        public static readonly List<Exception> erros = new List<Exception>();
        public static bool saiu;
        public static int quadro;

        public static IReadOnlyList<GameObject> objects => objetos;

        public static void Reset()
        {
            objetos.Clear();
            destruicoes.Clear();
            rotinas.Clear();
            erros.Clear();
            Collider.todos.Clear();
            Input.Limpar();
            Input.mousePosition = Vector3.zero;
            sobMouse = null;
            saiu = false;
            quadro = 0;
            Time.time = 0;
            Time.deltaTime = 0;
        }

        internal static void Registrar(GameObject g) => objetos.Add(g);

        // clique: what the UI's event system does this frame, after Start and before Update.
        public static void Frame(float dt, Action clique = null)
        {
            Time.deltaTime = dt;
            EventosDoMouse();
            GameObject[] vivos = objetos.ToArray();
            foreach (var g in vivos)
            {
                if (Vivo(g)) foreach (var b in Scripts(g)) Acordar(b);
            }
            foreach (var g in vivos)
            {
                foreach (var b in Scripts(g))
                {
                    if (Roda(b) && b.acordado && !b.iniciado)
                    {
                        b.iniciado = true;
                        Chamar(b, "Start");
                    }
                }
            }
            try
            {
                clique?.Invoke();
            }
            catch (Exception e)
            {
                Registrar(e, "UI");
            }
            Passo(vivos, "Update");
            Rotinas(dt);
            foreach (var g in vivos)
            {
                if (!Vivo(g)) continue;
                foreach (var c in g.componentes.ToArray())
                {
                    if (c is Animator a && !a.destruido) a.Avancar(dt);
                }
            }
            Passo(vivos, "LateUpdate");
            Time.time += dt;
            Destruir();
            quadro++;
        }

        static bool Vivo(GameObject g) => !g.destruido && g.activeInHierarchy;
        static bool Roda(MonoBehaviour b) => !b.destruido && b.enabled && b.gameObject.activeInHierarchy;
        static MonoBehaviour[] Scripts(GameObject g) => g.componentes.OfType<MonoBehaviour>().ToArray();

        static void Passo(GameObject[] vivos, string metodo)
        {
            foreach (var g in vivos)
            {
                foreach (var b in Scripts(g))
                {
                    if (Roda(b) && b.iniciado) Chamar(b, metodo);
                }
            }
        }

        static void Acordar(MonoBehaviour b)
        {
            if (b.acordado || b.destruido) return;
            b.acordado = true;
            Chamar(b, "Awake");
        }

        internal static void AcordarArvore(GameObject g)
        {
            if (!Vivo(g)) return;
            foreach (var b in Scripts(g)) Acordar(b);
            foreach (var filho in g.transform.filhos.ToArray()) AcordarArvore(filho.gameObject);
        }

        static MethodInfo Metodo(Type t, string nome)
        {
            if (metodos.TryGetValue((t, nome), out var m)) return m;
            for (var tipo = t; m == null && tipo != null && tipo != typeof(MonoBehaviour); tipo = tipo.BaseType)
            {
                m = tipo.GetMethod(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            return metodos[(t, nome)] = m;
        }

        static void Chamar(MonoBehaviour b, string nome)
        {
            var m = Metodo(b.GetType(), nome);
            if (m == null) return;
            try
            {
                // The result of Invoke is discarded, so a Start written as an IEnumerator never
                // runs its body here, while Unity runs such a Start as a coroutine.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Registrar(e.InnerException, b.GetType().Name + "." + nome);
            }
        }

        static void Registrar(Exception e, string onde)
        {
            erros.Add(e);
            saida.WriteLine("{0}: {1} ({2})", e.GetType().Name, e.Message, onde);
        }

        // Calls a method by name on every script of the object, as SendMessage and animation events do.
        internal static void Enviar(GameObject g, string nome)
        {
            // A name no script has is skipped silently; Unity's SendMessage by default logs an
            // error when nothing receives it.
            foreach (var b in Scripts(g))
            {
                if (!b.destruido) Chamar(b, nome);
            }
        }

        internal static Coroutine IniciarRotina(MonoBehaviour dono, IEnumerator corpo)
        {
            var r = new Rotina { dono = dono, corpo = corpo, quadro = quadro };
            if (Avancar(r)) rotinas.Add(r);
            return new Coroutine();
        }

        static bool Avancar(Rotina r)
        {
            try
            {
                if (!r.corpo.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Registrar(e, r.dono.GetType().Name + " coroutine");
                return false;
            }
            r.espera = r.corpo.Current is WaitForSeconds w ? w.segundos : 0f;
            return true;
        }

        static void Rotinas(float dt)
        {
            foreach (var r in rotinas.ToArray())
            {
                if (r.dono.destruido || !r.dono.gameObject.activeInHierarchy)
                {
                    rotinas.Remove(r);
                    continue;
                }
                if (r.quadro == quadro) continue;
                r.espera -= dt;
                if (r.espera <= 1e-4f && !Avancar(r)) rotinas.Remove(r);
            }
        }

        internal static void AgendarDestruicao(Object obj, float t)
        {
            if (!(obj is null)) destruicoes.Add((obj, Time.time + t));
        }

        static void Destruir()
        {
            foreach (var d in destruicoes.ToArray())
            {
                if (d.quando > Time.time + 1e-4f) continue;
                destruicoes.Remove(d);
                DestruirAgora(d.obj);
            }
        }

        static void DestruirAgora(Object obj)
        {
            // A Transform matches none of the branches below and stays, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (obj.destruido) return;
            if (obj is GameObject g)
            {
                g.transform.Soltar();
                Marcar(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destruido = true;
                c.go.componentes.Remove(c);
                if (c is Collider col) Collider.todos.Remove(col);
            }
            else if (!(obj is Component))
            {
                obj.destruido = true;
            }
        }

        static void Marcar(GameObject g)
        {
            g.destruido = true;
            objetos.Remove(g);
            foreach (var c in g.componentes)
            {
                c.destruido = true;
                if (c is Collider col) Collider.todos.Remove(col);
            }
            foreach (var filho in g.transform.filhos) Marcar(filho.gameObject);
        }

        static void EventosDoMouse()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            GameObject agora = Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, Physics.DefaultRaycastLayers)
                ? hit.collider.gameObject : null;
            if (agora == sobMouse) return;
            if (sobMouse != null) Enviar(sobMouse, "OnMouseExit");
            sobMouse = agora;
            if (agora != null) Enviar(agora, "OnMouseEnter");
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist, numbered from 0; Unity's KeyCode has many more, with values such
        /// as A = 97.
        /// </summary>
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Escape, LeftShift, Space, Return
    }

    // The host sets each frame's keys, axes and mouse before it calls Engine.Frame.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
        /// <summary>
        /// Gives the value the host set with no smoothing, and 0 for an unknown name; Unity smooths
        /// keyboard axes and throws ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        public static void Limpar()
        {
            keysDown.Clear();
            keysHeld.Clear();
            mouseButtonsDown.Clear();
            axes.Clear();
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.saiu = true;
    }

    // Editor drawing: nothing to draw outside the editor.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
