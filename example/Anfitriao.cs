// The host: plays Unity's part for the scripts. It builds the scene, runs 60 frames a second from
// the commands on standard input and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Anfitriao
{
    /// <summary>
    /// Fixed frame length of one sixtieth of a second, so "wait 60" moves Time.time forward by
    /// exactly one second.
    /// </summary>
    public const float Passo = 1f / 60f;

    public readonly Cena cena;
    readonly TextWriter saida;
    /// <summary>
    /// Lines printed after the last frame, kept so that the next frame prints only what differs
    /// from them.
    /// </summary>
    List<string> mostrados = new List<string>();

    public Anfitriao(TextWriter saida)
    {
        this.saida = saida;
        // Reset comes first because Engine keeps its objects, coroutines and input in static
        // fields; without it a second host would inherit the first one's scene.
        Engine.Reset();
        Engine.saida = saida;
        // Fixed seed, so the same command lines give the same random choices on every run.
        UnityEngine.Random.InitState(7);
        cena = Cena.Montar();
        // A first frame runs at once, so Awake and Start have run and the opening texts are
        // printed before any command is read.
        Quadro();
    }

    public static void Main()
    {
        var anfitriao = new Anfitriao(Console.Out);
        string linha;
        while ((linha = Console.ReadLine()) != null && anfitriao.Executar(linha)) { }
    }

    // Runs one command line; false once the game has quit.
    public bool Executar(string linha)
    {
        // Blank lines and lines starting with # run nothing and only report whether the game still
        // runs.
        string[] p = linha.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0 || p[0].StartsWith("#")) return !Engine.saiu;
        try
        {
            Comando(p, linha);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // A command can fail after it has already set input, as walk does when its second
            // number fails to parse after the first axis is set; clearing keeps that input out of
            // the next frame. Other exception types are not caught here.
            Input.Limpar();
            saida.WriteLine("comando invalido: {0} ({1})", linha.Trim(), e.Message);
        }
        return !Engine.saiu;
    }

    void Comando(string[] p, string linha)
    {
        switch (p[0])
        {
            case "wait":
                // Counts come from Numero, so "wait" alone is one frame and "wait 30" is thirty
                // frames with no input.
                Repetir(Numero(p, 1), i => { });
                break;
            case "press":
                // The key is both down and held for this one frame only.
                Quadro(() => Tecla(p[1], true));
                break;
            case "hold":
                // "hold E 30" reports E as pressed on the first of the 30 frames and held on all
                // of them, because Quadro clears input after every frame.
                Repetir(Numero(p, 2), i => Tecla(p[1], i == 0));
                break;
            case "walk":
            case "run":
                Repetir(Numero(p, 3), i =>
                {
                    // The axes are set again each frame for the same reason; "walk 1 0 20" pushes
                    // right for 20 frames, and run also holds LeftShift.
                    Input.axes["Horizontal"] = float.Parse(p[1], CultureInfo.InvariantCulture);
                    Input.axes["Vertical"] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    if (p[0] == "run") Input.keysHeld.Add(KeyCode.LeftShift);
                });
                break;
            case "click":
                // The handler goes in as the click action, so Engine runs it inside the frame,
                // after Start and before Update; the optional third word is a row index, 0 if
                // absent.
                Quadro(null, () => Clicar(p[1], p.Length > 2 ? int.Parse(p[2]) : 0));
                break;
            case "type":
                Quadro(null, () =>
                {
                    var btn = Filho(cena.gameController.contentLojaTiozao, int.Parse(p[1])).GetComponent<BtnItemLoja>();
                    // The words after the row index are joined with single spaces, so "type 2 1 0"
                    // puts "1 0" in row 2's field before valorDigitado reads it.
                    btn.inputField.text = string.Join(" ", p.Skip(2));
                    btn.valorDigitado();
                });
                break;
            case "mouse":
                // mousePosition survives Input.Limpar, so the pointer stays on the object until
                // the next mouse or rclick.
                Quadro(() => Input.mousePosition = Tela(p[1]));
                break;
            case "rclick":
                Quadro(() =>
                {
                    Input.mousePosition = Tela(p[1]);
                    // Button 1 is the right button, pressed for this one frame.
                    Input.mouseButtonsDown.Add(1);
                });
                break;
            case "look":
                Olhar();
                break;
            default:
                saida.WriteLine("comando desconhecido: " + linha.Trim());
                break;
        }
    }

    /// <summary>
    /// Count at position i, or 1 when the line stops before it; a non-number throws
    /// FormatException, which Executar reports.
    /// </summary>
    static int Numero(string[] p, int i) => p.Length > i ? int.Parse(p[i]) : 1;

    void Repetir(int n, Action<int> entrada)
    {
        // Stops early once the game has quit; the action runs inside Quadro straight away, so it
        // sees this pass's i.
        for (int i = 0; i < n && !Engine.saiu; i++) Quadro(() => entrada(i));
    }

    static void Tecla(string nome, bool primeiro)
    {
        // Case is ignored, so "e" and "E" both give KeyCode.E; an unknown name throws
        // ArgumentException.
        var k = Enum.Parse<KeyCode>(nome, true);
        if (primeiro) Input.keysDown.Add(k);
        Input.keysHeld.Add(k);
    }

    static Transform Filho(Transform pai, int i) => pai.GetChild(i);

    // What each button of the game's UI would call.
    void Clicar(string botao, int i)
    {
        var inv = cena.inventario;
        Transform loja = cena.gameController.contentLojaTiozao;
        switch (botao)
        {
            // i counts the rows from 0 in the order they sit under their content.
            case "slot": Filho(inv.contentTransform, i).GetComponent<SlotInventarioUI>().slotSelec(); break;
            case "slot-estrutura": Filho(inv.contentEstrutura, i).GetComponent<SlotInventarioUI>().slotSelec(); break;
            case "para-estrutura": cena.botoesEstrutura.TransfereRecurso_p_Estrutura(); break;
            case "para-player": cena.botoesEstrutura.TransfereRecurso_p_Player(); break;
            case "fechar-player": cena.botoesPlayer.FecharInventarioPlayer(); break;
            case "fechar-estrutura": cena.botoesEstrutura.FecharInventarioEstrutura(); break;
            case "mais": Filho(loja, i).GetComponent<BtnItemLoja>().AumentarQtd(); break;
            case "menos": Filho(loja, i).GetComponent<BtnItemLoja>().DiminuirQtd(); break;
            case "comprar": Filho(loja, i).GetComponent<BtnItemLoja>().Comprar(); break;
            default: saida.WriteLine("botao desconhecido: " + botao); break;
        }
    }

    static Vector3 Tela(string nome)
    {
        // Only the first active object with that name counts; when there is none the pointer stays
        // where it was.
        var g = Engine.objects.FirstOrDefault(o => o.name == nome && o.activeInHierarchy);
        if (g == null) return Input.mousePosition;
        var caixa = g.GetComponent<BoxCollider>();
        // Aims at the box collider's centre turned into world space, so a body whose box is
        // centred 1 unit above its feet is pointed at its middle.
        return Camera.main.WorldToScreenPoint(caixa == null ? g.transform.position : g.transform.TransformPoint(caixa.center));
    }

    public void Quadro(Action entrada = null, Action clique = null)
    {
        // Order: the command's input is set, one frame runs, input is cleared (mouse position
        // aside), then the texts are compared with the previous frame's.
        entrada?.Invoke();
        Engine.Frame(Passo, clique);
        Input.Limpar();
        MostrarTextos();
        if (Engine.saiu) saida.WriteLine("[{0}] fim de jogo", Engine.quadro);
    }

    /// <summary>
    /// Path from the root, e.g. "CanvasUI/Carteira" for the wallet text.
    /// </summary>
    static string Caminho(Transform t) => t.parent == null ? t.name : Caminho(t.parent) + "/" + t.name;

    static string Texto(GameObject g)
    {
        // A Text wins over a TMP_Text, then an input field's text; an object with none of these
        // gives null.
        if (g.GetComponent<Text>() is Text t) return t.text;
        if (g.GetComponent<TMP_Text>() is TMP_Text tmp) return tmp.text;
        return g.GetComponent<TMP_InputField>()?.text;
    }

    // Prints each text that appeared or changed, and each one that went away.
    void MostrarTextos()
    {
        var agora = new List<string>();
        foreach (var g in Engine.objects)
        {
            // Inactive objects and empty texts count as absent, so hiding a panel prints its lines
            // as gone.
            string texto = g.activeInHierarchy ? Texto(g) : null;
            if (!string.IsNullOrEmpty(texto)) agora.Add(Caminho(g.transform) + ": " + texto);
        }
        // antes works as a multiset: Remove takes one matching line at a time, so unchanged lines
        // print nothing, a changed text prints its new line here and its old one below marked
        // "(sumiu)", and identical lines are matched one for one.
        var antes = new List<string>(mostrados);
        foreach (var linha in agora)
        {
            if (!antes.Remove(linha)) saida.WriteLine("[{0}] {1}", Engine.quadro, linha);
        }
        foreach (var linha in antes) saida.WriteLine("[{0}] {1} (sumiu)", Engine.quadro, linha);
        mostrados = agora;
    }

    void Olhar()
    {
        // Prints every active object's path, position and rotation, adding colour, fill and
        // sprite, and the Animator bools that are on, when those exist.
        foreach (var g in Engine.objects)
        {
            if (!g.activeInHierarchy) continue;
            string linha = Caminho(g.transform) + " " + g.transform.position + " rot " + g.transform.eulerAngles;
            if (g.GetComponent<MeshRenderer>() is MeshRenderer r && r.sharedMaterial != null) linha += " cor " + r.sharedMaterial.color;
            if (g.GetComponent<Image>() is Image img) linha += " preenchimento " + img.fillAmount.ToString("F2", CultureInfo.InvariantCulture) + (img.sprite == null ? "" : " " + img.sprite.name);
            if (g.GetComponent<Animator>() is Animator a && a.boolsOn.Any()) linha += " animacao: " + string.Join(", ", a.boolsOn);
            saida.WriteLine(linha);
        }
    }
}
