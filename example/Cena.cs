// The host's scene: what Unity's loader would build from the game's scene and prefabs, in code.
// Every object the scripts' serialized fields point at, laid out so each job can be reached on foot.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene in code and keeps the references the host's commands reach: the controller, the
/// player with its inventory and both button panels, the four structures, the shopkeeper, the two
/// placement spots, the pillar and the sign.
/// </summary>
public class Cena
{
    public GameController gameController;
    public Player player;
    public Inventario inventario;
    public btnInventario botoesPlayer, botoesEstrutura;
    public Estrutura bancada, serradeira, polidora, pintura;
    public NPCController lojista;
    public GameObject posChao, posEstrutura;
    public EsmaecerObjeto pilar;
    public Transform placa;

    /// <summary>
    /// Parent of every template; it is made inactive before anything is put under it, so templates
    /// are never active in the hierarchy and Engine never wakes, starts or updates their scripts.
    /// </summary>
    Transform prefabs;
    Transform canvas;

    public static Cena Montar()
    {
        var c = new Cena();
        c.Construir();
        return c;
    }

    static GameObject Novo(string nome, Transform pai, float x = 0, float y = 0, float z = 0, params Type[] tipos)
    {
        var g = new GameObject(nome, tipos);
        // SetParent with false keeps local values, so the position set next is relative to pai;
        // with pai null it is a world position.
        g.transform.SetParent(pai, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject NovoUI(string nome, Transform pai, params Type[] tipos)
    {
        // RectTransform is added after the caller's types, so every UI object carries one.
        var lista = new List<Type>(tipos) { typeof(RectTransform) };
        return Novo(nome, pai, 0, 0, 0, lista.ToArray());
    }

    static GameObject Texto(string nome, Transform pai, string texto = "")
    {
        var g = NovoUI(nome, pai, typeof(Text));
        // Empty by default, so the host prints nothing for this text until a script fills it.
        g.GetComponent<Text>().text = texto;
        return g;
    }

    static TextMeshProUGUI TextoTMP(string nome, Transform pai)
    {
        return NovoUI(nome, pai, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
    }

    static GameObject Modelo(string nome, Transform pai, Color cor, float x = 0, float y = 0, float z = 0)
    {
        var g = Novo(nome, pai, x, y, z, typeof(MeshRenderer));
        // Each model gets its own new Material named after it; Olhar prints this material's
        // colour.
        g.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = nome, color = cor };
        return g;
    }

    static BoxCollider Caixa(GameObject g, string tag, Vector3 centro, Vector3 tamanho)
    {
        var b = g.AddComponent<BoxCollider>();
        // Centre and size are in the object's local space, and the tag goes on the same object as
        // the box.
        b.center = centro;
        b.size = tamanho;
        g.tag = tag;
        return b;
    }

    // Sets a field as Unity's loader does, private [SerializeField] ones included.
    static void Definir(object alvo, string campo, object valor)
    {
        // Looks only at fields visible on the runtime type, so a private field declared on a base
        // class is not found; a wrong name makes GetField return null and SetValue then throws
        // NullReferenceException.
        alvo.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(alvo, valor);
    }

    static RectTransform Barra(string nome, Transform pai)
    {
        var g = NovoUI(nome, pai);
        // Child 0 is the background and child 1 the fill, which starts at 0; the whole bar starts
        // hidden.
        NovoUI("Fundo", g.transform, typeof(Image));
        NovoUI("Preenchimento", g.transform, typeof(Image)).GetComponent<Image>().fillAmount = 0;
        g.SetActive(false);
        return (RectTransform)g.transform;
    }

    GameObject Recurso(string nome, GameController.Recurso tipo, int preco)
    {
        // Resource template: Item and Recurso on one object under the holder, one unit at the
        // given purchase price, with an icon named "Icone" plus the name.
        var g = Novo(nome, prefabs, 0, 0, 0, typeof(Item), typeof(Recurso));
        var item = g.GetComponent<Item>();
        item.itemName = nome;
        item.precoCompra = preco;
        item.quantidade = 1;
        item.sprite = new Sprite { name = "Icone" + nome };
        g.GetComponent<Recurso>().tipoRecurso = tipo;
        return g;
    }

    GameObject Coletavel(string nome, GameController.Recurso tipo, Color cor)
    {
        // Pickup template named "Coletavel" plus the resource, holding a price-0 resource template
        // as a child and a model 0.1 above the ground; ItemColetavel.item points at that child's
        // Item.
        var g = Novo("Coletavel" + nome, prefabs, 0, 0, 0, typeof(ItemColetavel));
        var filho = Recurso(nome, tipo, 0);
        filho.transform.SetParent(g.transform, false);
        Modelo("Modelo", g.transform, cor, 0, 0.1f, 0);
        g.GetComponent<ItemColetavel>().item = filho.GetComponent<Item>();
        return g;
    }

    void Espalhar(GameObject prefab, float x, float z, int quantidade)
    {
        // A scene copy placed on the ground at (x, 0, z), named like the template and given its
        // own pile size, as with 3 units of Madeira at (5, 0, -3).
        var g = UnityEngine.Object.Instantiate(prefab);
        g.name = prefab.name;
        g.transform.position = new Vector3(x, 0, z);
        g.GetComponent<ItemColetavel>().item.quantidade = quantidade;
    }

    Item ItemCliente(string nome, Color cor, int polimento, int pintura, params (GameController.Recurso tipo, int qtd, int custo)[] recursos)
    {
        // A customer's broken item template: Item, renderer and Tarefas on one object, with whole
        // and broken models made as separate templates.
        var g = Novo(nome, prefabs, 0, 0, 0, typeof(Item), typeof(MeshRenderer), typeof(Tarefas));
        g.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = nome, color = cor };
        var item = g.GetComponent<Item>();
        item.itemName = nome;
        item.isBroken = true;
        item.descricao = nome + " quebrada";
        item.sprite = new Sprite { name = "Icone" + nome };
        item.prefab3dNormal = Modelo(nome + "Inteira", prefabs, cor);
        item.prefab3dBroken = Modelo(nome + "Quebrada", prefabs, cor);
        item.tarefas = g.GetComponent<Tarefas>();

        // Repair task: minimum cost 5, gain share 0.5, and one child per needed resource with its
        // count and buying cost, added to the task's list in the order given.
        var reparo = Novo("Reparo", g.transform, 0, 0, 0, typeof(Reparo)).GetComponent<Reparo>();
        reparo.custoMinimo = 5;
        reparo.porcentagemGanho = 0.5f;
        foreach (var r in recursos)
        {
            var n = Novo(r.tipo.ToString(), reparo.transform, 0, 0, 0, typeof(RecursosNecessariosUI)).GetComponent<RecursosNecessariosUI>();
            n.tipoRecurso = r.tipo;
            n.quantidade = r.qtd;
            n.custoCompra = r.custo;
            reparo.listaRecursosNecessarios.Add(n);
        }
        item.tarefas.tarefaReparo = reparo;
        // Polishing and painting tasks exist only for a positive reward; Mesa passes 0 for
        // polishing, so its Tarefas gets no tarefaPolimento.
        if (polimento > 0)
        {
            item.tarefas.tarefaPolimento = Novo("Polimento", g.transform, 0, 0, 0, typeof(Polimento)).GetComponent<Polimento>();
            item.tarefas.tarefaPolimento.recompensa = polimento;
        }
        if (pintura > 0)
        {
            item.tarefas.tarefaPintura = Novo("Pintura", g.transform, 0, 0, 0, typeof(Pintura)).GetComponent<Pintura>();
            item.tarefas.tarefaPintura.recompensa = pintura;
        }
        return item;
    }

    static GameObject Personagem(string nome, Transform pai, Color cor)
    {
        // The body model carries the Animator and an NPC-tagged box 0.6 by 2 by 0.6 whose centre
        // at y 1 puts its bottom at the feet; the speech text floats at 2.2 and starts hidden.
        var g = Novo(nome, pai);
        var corpo = Modelo("Corpo", g.transform, cor);
        corpo.AddComponent<Animator>();
        Caixa(corpo, "NPC", new Vector3(0, 1, 0), new Vector3(0.6f, 2, 0.6f));
        var fala = Novo("Fala", g.transform, 0, 2.2f, 0, typeof(TextMeshPro));
        fala.SetActive(false);
        return g;
    }

    Estrutura NovaEstrutura(string nome, GameController.Estrutura tipo, GameObject modelo, GameObject fantasma, float x)
    {
        // Structures are roots at z 3 with the given x, tagged Descarregar_Carga, with a unit box
        // centred at y 0.5 so it rests on y 0.
        var g = Novo(nome, null, x, 0, 3, typeof(Estrutura), typeof(DescarregarCarga));
        Caixa(g, "Descarregar_Carga", new Vector3(0, 0.5f, 0), Vector3.one);
        var e = g.GetComponent<Estrutura>();
        e.nomeEstrutura = nome;
        e.tipoEstrutura = tipo;
        e.prefab3D = modelo;
        e.prefabFicticio = fantasma;
        e.transfInventario = Novo("Inventario", g.transform).transform;
        e.slotPrefabEstrutura = Novo("Slot", g.transform).transform;
        // A copy of the model becomes child 0 of Slot, which Construir later reaches for the saw.
        UnityEngine.Object.Instantiate(modelo, e.slotPrefabEstrutura);
        var d = g.GetComponent<DescarregarCarga>();
        // Table point at y 1, the item model just above at 1.1, and the progress bar target at y
        // 2.
        d.transfItemMesa = Novo("Mesa", g.transform, 0, 1, 0).transform;
        d.itemPrefab3D = Novo("ItemModelo", g.transform, 0, 1.1f, 0).transform;
        d.Canvastarget = Novo("AlvoBarra", g.transform, 0, 2, 0).transform;
        return e;
    }

    void Construir()
    {
        // The holder is made inactive before any template is created under it.
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        prefabs = holder.transform;

        // GameController comes first because every later section fills its fields; the canvas is a
        // root UI object.
        gameController = new GameObject("GameController", typeof(GameController)).GetComponent<GameController>();
        canvas = NovoUI("CanvasUI", null).transform;

        // Interface
        var gc = gameController;
        gc.CanvasUI = canvas;
        gc.textCarteiraPlayer = Texto("Carteira", canvas).GetComponent<Text>();
        // The player starts with 100 in the wallet.
        gc.CarteiraPlayer = 100;
        Definir(gc, "textMensagemRegra", Texto("MensagemRegra", canvas));
        Definir(gc, "textMensagemRegraEstrutura", Texto("MensagemRegraEstrutura", canvas));
        Definir(gc, "textMensagemMoverEstrutura", Texto("MensagemMoverEstrutura", canvas));
        // The angry face, NPC speech and right-click menu are built with their contents, then
        // hidden.
        var caraBrava = NovoUI("CaraBrava", canvas);
        Texto("Rosto", caraBrava.transform, ">:(");
        caraBrava.SetActive(false);
        Definir(gc, "canvasCaraBravo", caraBrava.transform);
        var falaNPC = NovoUI("FalaNPC", canvas, typeof(TextMeshProUGUI));
        falaNPC.SetActive(false);
        Definir(gc, "canvasFalaNPC", falaNPC.transform);
        var menu = NovoUI("MenuBotaoDireito", canvas);
        Texto("Opcoes", menu.transform, "[Pegar] [Mover] [Inventario]");
        menu.SetActive(false);
        Definir(gc, "canvasMenuBotaoDireito", menu.transform);
        // The event message sits under the holder, so it is an inactive template rather than a
        // visible text.
        var evento = NovoUI("MensagemEvento", prefabs, typeof(Text), typeof(MensagemEvento));
        Definir(gc, "textMensagemEvento", evento);
        gc.spriteTeste = new Sprite { name = "Teste", texture = new Texture2D { name = "Teste" } };

        // Loja do tiozao
        gc.UILojaTiozao = NovoUI("LojaTiozao", canvas);
        // Shop rows sit under this 900-wide content; the shop starts hidden, and the host's shop
        // commands address these children by index.
        gc.contentLojaTiozao = NovoUI("Conteudo", gc.UILojaTiozao.transform).transform;
        ((RectTransform)gc.contentLojaTiozao).sizeDelta = new Vector2(900, 0);
        gc.UILojaTiozao.SetActive(false);
        // Shop row template: Info with name, price and icon, a slot, and a quantity field starting
        // at "1" with a limit of 10.
        var btnLoja = NovoUI("BtnItemLoja", prefabs, typeof(BtnItemLoja));
        var info = NovoUI("Info", btnLoja.transform);
        TextoTMP("Nome", info.transform);
        TextoTMP("Preco", info.transform);
        NovoUI("Icone", info.transform, typeof(Image));
        var loja = btnLoja.GetComponent<BtnItemLoja>();
        loja.slotItem = NovoUI("Slot", btnLoja.transform).transform;
        loja.inputField = NovoUI("Quantidade", btnLoja.transform, typeof(TMP_InputField)).GetComponent<TMP_InputField>();
        loja.inputField.text = "1";
        loja.quantidade = 1;
        loja.quantidadeLimite = 10;
        gc.btnItemLojaPrefab = btnLoja;

        // Inventory slot template with an icon image and a quantity text.
        var slot = NovoUI("SlotInventario", prefabs, typeof(SlotInventarioUI), typeof(Button));
        slot.GetComponent<SlotInventarioUI>().image = NovoUI("Icone", slot.transform, typeof(Image)).GetComponent<Image>();
        slot.GetComponent<SlotInventarioUI>().textQtd = TextoTMP("Qtd", slot.transform);
        gc.slotInventarioUIPrefab = slot;

        // Prefabs
        var madeira = Recurso("Madeira", GameController.Recurso.Madeira, 5);
        gc.GOItemMadeira = madeira;
        gc.listaItensCompra = new List<GameObject> { madeira, Recurso("Galho", GameController.Recurso.Galho, 3), Recurso("Cimento", GameController.Recurso.Cimento, 8), Recurso("Metal", GameController.Recurso.Metal, 20) };
        gc.PrefabGalho = Coletavel("Galho", GameController.Recurso.Galho, new Color(0.4f, 0.3f, 0.1f));
        gc.PrefabMadeira = Coletavel("Madeira", GameController.Recurso.Madeira, new Color(0.7f, 0.5f, 0.3f));
        gc.PrefabCimento = Coletavel("Cimento", GameController.Recurso.Cimento, Color.gray);
        gc.marreta = Modelo("Marreta", prefabs, Color.gray);
        gc.GOChao = Modelo("PisoConstruido", prefabs, new Color(0.8f, 0.8f, 0.7f));
        // Cadeira needs 3 Madeira costing 30 and pays 15 for polishing and 20 for painting; Mesa
        // needs 2 Madeira costing 10 and 1 Cimento costing 8, pays 10 for painting and has no
        // polishing.
        gc.listaItemCliente = new List<Item>
        {
            ItemCliente("Cadeira", new Color(0.6f, 0.4f, 0.2f), 15, 20, (GameController.Recurso.Madeira, 3, 30)),
            ItemCliente("Mesa", new Color(0.5f, 0.3f, 0.1f), 0, 10, (GameController.Recurso.Madeira, 2, 10), (GameController.Recurso.Cimento, 1, 8)),
        };

        // Clientes
        gc.instanciarClientes = true;
        // Customers are on, with interval 40, and each one's timeAguardar is 30.
        gc.intervaloInstancCliente = 40;
        var cliente = Personagem("Cliente", prefabs, Color.blue);
        var npc = cliente.AddComponent<NPCController>();
        npc.tipoNPC = GameController.tipoNPC.Cliente;
        npc.timeAguardar = 30;
        // Hand and item model points sit 0.4 in front of the body, the emote point above the head.
        npc.slotItemMao = Novo("MaoItem", cliente.transform, 0, 1, 0.4f).transform;
        npc.slotItemPrefab3D = Novo("ModeloItem", cliente.transform, 0, 1.2f, 0.4f).transform;
        npc.transfEmoteFala = Novo("Emote", cliente.transform, 0, 2.5f, 0).transform;
        gc.cliente1 = cliente;
        gc.RotasCliente = new List<Transform>();
        // Each array holds x, z pairs, so route 0 runs through (-20, 3), (-12, 3), (-5, 3) and
        // route 1 through (-20, 10), (-10, 10), (-5, 3); both end at the same point, and points
        // are named P0 to P2.
        foreach (var pontos in new[] { new[] { -20f, 3, -12, 3, -5, 3 }, new[] { -20f, 10, -10, 10, -5, 3 } })
        {
            var rota = Novo("Rota" + gc.RotasCliente.Count, null).transform;
            for (int i = 0; i < pontos.Length; i += 2) Novo("P" + i / 2, rota, pontos[i], 0, pontos[i + 1]);
            gc.RotasCliente.Add(rota);
        }

        // Player
        var p = Novo("Player", null, 0, 0, 0, typeof(Rigidbody), typeof(Animator), typeof(Player), typeof(Inventario));
        p.layer = 3;
        Caixa(p, "Player", new Vector3(0, 1, 0), new Vector3(0.6f, 2, 0.6f));
        player = p.GetComponent<Player>();
        player.animator = p.GetComponent<Animator>();
        player.speed = 3;
        // Attachment points: right hand with a small model, held item and its model, the carried
        // structure 1.5 ahead, and the raycast origin 0.5 high.
        player.transfMaoDireita = Novo("MaoDireita", p.transform, 0.4f, 1, 0).transform;
        Modelo("Mao", player.transfMaoDireita, Color.white);
        player.transfItemNaMao = Novo("ItemNaMao", p.transform, 0, 1, 0.5f).transform;
        player.itemPrefab3D = Novo("ModeloNaMao", p.transform, 0, 1.2f, 0.5f).transform;
        player.estruturaPrefab = Novo("EstruturaNaMao", p.transform, 0, 0.6f, 1.5f).transform;
        player.ponto1RayCast = Novo("PontoRayCast", p.transform, 0, 0.5f, 0.4f).transform;

        inventario = p.GetComponent<Inventario>();
        inventario.transfInventario = Novo("Itens", p.transform).transform;
        inventario.UIInventario = NovoUI("InventarioPlayer", canvas, typeof(btnInventario));
        inventario.contentTransform = NovoUI("Conteudo", inventario.UIInventario.transform).transform;
        inventario.UIInventario.SetActive(false);
        inventario.UIInventarioEstrutura = NovoUI("InventarioEstrutura", canvas, typeof(btnInventario));
        // Children of the structure panel in order: 0 Nome, 1 Conteudo, 2 the progress bar.
        inventario.TextNomeEstrutura = TextoTMP("Nome", inventario.UIInventarioEstrutura.transform);
        inventario.contentEstrutura = NovoUI("Conteudo", inventario.UIInventarioEstrutura.transform).transform;
        Definir(inventario, "canvasBarraProgressoIA", Barra("BarraProgresso", inventario.UIInventarioEstrutura.transform));
        // Barra hid the bar; child 2 is that bar, turned on again so it shows whenever the
        // structure panel does.
        inventario.UIInventarioEstrutura.transform.GetChild(2).gameObject.SetActive(true);
        inventario.UIInventarioEstrutura.SetActive(false);
        inventario.CanvasRecursosNecessarios = NovoUI("RecursosNecessarios", canvas);
        inventario.textNomeItemAReparar = TextoTMP("NomeItem", inventario.CanvasRecursosNecessarios.transform);
        inventario.contentRecursosNecessarios = NovoUI("Tarefas", inventario.CanvasRecursosNecessarios.transform).transform;
        inventario.textRecompensaTotal = TextoTMP("RecompensaTotal", inventario.CanvasRecursosNecessarios.transform);
        inventario.CanvasRecursosNecessarios.SetActive(false);
        // A text template kept under the holder, so it stays inactive.
        inventario.textRecursosNecessarios = TextoTMP("TextoTarefa", prefabs);
        Definir(inventario, "canvasBarraProgressoIF", Barra("BarraProgressoReparo", canvas));
        botoesPlayer = inventario.UIInventario.GetComponent<btnInventario>();
        botoesEstrutura = inventario.UIInventarioEstrutura.GetComponent<btnInventario>();
        // Both button panels act on the same inventory.
        botoesPlayer.inventario = botoesEstrutura.inventario = inventario;

        // Camera at (0, 10, -20) following the player; the MainCamera tag is how Camera.main, used
        // by Tela and the mouse events, finds it.
        var camera = Novo("Main Camera", null, 0, 10, -20, typeof(Camera), typeof(TopDownCamera));
        camera.tag = "MainCamera";
        camera.GetComponent<TopDownCamera>().target = p.transform;

        // Estruturas
        var fantasma = Modelo("Fantasma", prefabs, new Color(0.357f, 0.702f, 0.867f, 0.5f), 0, 0.3f, 0);
        fantasma.AddComponent<Construcao>().materialFicticio = fantasma.GetComponent<MeshRenderer>().sharedMaterial;

        var modeloBancada = Modelo("ModeloBancada", prefabs, new Color(0.5f, 0.35f, 0.2f));
        modeloBancada.AddComponent<Bancada>();
        // Structures stand in a row at x 6, 10, 14 and 18.
        bancada = NovaEstrutura("Bancada", GameController.Estrutura.Bancada, modeloBancada, fantasma, 6);

        var modeloSerra = Modelo("ModeloSerradeira", prefabs, Color.gray);
        // The saw's root model has a Serradeira marked as root; its child Corpo has an Animator
        // and a second Serradeira, four parts and two blades whose Animators are off.
        var corpoSerra = Novo("Corpo", modeloSerra.transform, 0, 0, 0, typeof(Animator), typeof(Serradeira));
        modeloSerra.AddComponent<Serradeira>().boolSerradeiraRoot = true;
        for (int i = 0; i < 4; i++) Modelo("Peca" + i, corpoSerra.transform, Color.gray);
        Novo("LaminaDir", corpoSerra.transform, 0.2f, 0.8f, 0, typeof(Animator)).GetComponent<Animator>().enabled = false;
        Novo("LaminaEsq", corpoSerra.transform, -0.2f, 0.8f, 0, typeof(Animator)).GetComponent<Animator>().enabled = false;
        // A 2-second cutting clip whose events call, by name: right blade on at 0.2, left on at
        // 0.4, right off at 1.6, left off at 1.7, and TerminouDeCortar at 2.
        var corte = new AnimationClip { name = "Corte", length = 2f };
        foreach (var (t, metodo) in new[] { (0.2f, "AtivarLaminaDir"), (0.4f, "AtivarLaminaEsq"), (1.6f, "DesativarLaminaDir"), (1.7f, "DesativarLaminaEsq"), (2f, "TerminouDeCortar") })
        {
            corte.AddEvent(new AnimationEvent { time = t, functionName = metodo });
        }
        corpoSerra.GetComponent<Animator>().clip = corte;
        // The body's Animator starts off as well.
        corpoSerra.GetComponent<Animator>().enabled = false;
        serradeira = NovaEstrutura("Serradeira", GameController.Estrutura.Serradeira, modeloSerra, fantasma, 10);
        // Child 0 of Slot is the scene copy of the saw model; its root Serradeira gets the link
        // back to this structure.
        serradeira.slotPrefabEstrutura.GetChild(0).GetComponent<Serradeira>().estrutura = serradeira;
        // The saw's own progress bar sits on the canvas, hidden like every Barra.
        Definir(serradeira, "canvasBarraProgressoEstruturaIA", Barra("BarraSerradeira", canvas));

        var modeloPolir = Modelo("ModeloPolidora", prefabs, Color.white, 0, 0, 0);
        modeloPolir.AddComponent<Animator>();
        var polir = modeloPolir.AddComponent<MaquinaPolir>();
        // Polisher: a spinning pad 0.8 high, 3 to finish and rotation speed 5.
        polir.boinaGiratoria = Modelo("Boina", modeloPolir.transform, Color.white, 0, 0.8f, 0).transform;
        polir.timeToEnd = 3;
        polir.speedRotate = 5;
        polidora = NovaEstrutura("Polidora", GameController.Estrutura.Polidora, modeloPolir, fantasma, 14);

        var modeloPintar = Modelo("ModeloPintura", prefabs, Color.red);
        modeloPintar.AddComponent<Animator>();
        // Painter: painting time 3, four parts, and an arm holding a support with a plate 0.2
        // above it.
        modeloPintar.AddComponent<MaquinaPintar>().tempoPintura = 3;
        for (int i = 0; i < 4; i++) Modelo("Peca" + i, modeloPintar.transform, Color.red);
        var braco = Novo("Braco", modeloPintar.transform, 0, 0.8f, 0);
        Novo("Prato", Novo("Suporte", braco.transform).transform, 0, 0.2f, 0);
        pintura = NovaEstrutura("Pintura", GameController.Estrutura.Pintura, modeloPintar, fantasma, 18);

        // posEstrutura stands at (18, 0, 7) with a 1 by 0.4 by 1 box, and posChao at (13, 0, -4.5)
        // with a 2 by 0.5 by 2 box.
        posEstrutura = Novo("PosEstrutura", null, 18, 0, 7);
        Caixa(posEstrutura, "posEstrutura", new Vector3(0, 0.2f, 0), new Vector3(1, 0.4f, 1));
        posChao = Novo("PosChao", null, 13, 0, -4.5f);
        Caixa(posChao, "posChao", new Vector3(0, 0.25f, 0), new Vector3(2, 0.5f, 2));
        // Ground: a 200 by 0.5 by 200 box centred 0.25 below the origin, so its top is at y 0;
        // untagged and with no renderer.
        Caixa(Novo("Terreno", null, 0, -0.25f, 0), "Untagged", Vector3.zero, new Vector3(200, 0.5f, 200));

        // Recursos no chao
        Espalhar(gc.PrefabGalho, 2, -3, 2);
        Espalhar(gc.PrefabMadeira, 5, -3, 3);
        Espalhar(gc.PrefabCimento, 8, -3, 3);

        // Lojista
        var tiozao = Personagem("Lojista", null, Color.green);
        tiozao.transform.position = new Vector3(-4, 0, -5);
        lojista = tiozao.AddComponent<NPCController>();
        lojista.tipoNPC = GameController.tipoNPC.Lojista;
        lojista.falasDeAtendimento = new List<string> { "Opa! Quer dar uma olhada na loja?", "Madeira boa e barata aqui!" };
        lojista.transfEmoteFala = Novo("Emote", tiozao.transform, 0, 2.5f, 0).transform;

        // Ambiente
        pilar = Modelo("Pilar", null, new Color(0.9f, 0.9f, 0.9f), -2, 0, 2).AddComponent<EsmaecerObjeto>();
        pilar.raioDeteccao = 2;
        pilar.valorMinimoEsmaecimento = 0.3f;
        placa = Modelo("Placa", null, Color.yellow, 0, 2, 6).transform;
        placa.gameObject.AddComponent<OlhePCamera>();
    }
}
