using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController gameController;

    [Header("Clientes")]
    public bool instanciarClientes;               //Ativar controle instanciamento clientes
    public GameObject cliente1, marreta;    //Prefabs                         

    [Header("Area de construção")]
    public GameObject GOChao;               //Chao onde o player constroe seu negocio
    public Transform parentPointsChaoConstrucao; //Objeto que contém os pontos de encaixe para itens e estruturas

    [Space]

    [Header("UI Interface usuario")]        //Interface canvas
    public Transform CanvasUI;              //Transform parent que instancia imagens em moviment
    public Text textCarteiraPlayer;         //Mostra o dinheiro do player no canvas UI
    public int CarteiraPlayer;              //Dinheiro do player

    [Header("Lista de Itens cliente")]      //Disponivel para o cliente comprar
    public List<Item> listaItemCliente;     //Lista de itens no inventario cliente

    [Header("Prefab de itens")]             //Gameobjects que sao usados para instanciar itens criaveis
    public GameObject GOItemMadeira;        //Gameobject Tabua

    [Header("Texturas")]                    //Texturas obtidas para probabilidade de item quebrado
    public Sprite spriteTeste;

    [Header("Prefabs Recursos")]            //Gameobjects prefabs recursos
    public GameObject PrefabMadeira;
    public GameObject PrefabGalho;
    public GameObject PrefabCimento;
    
    [Header("Prefabs de Estruturas")]       //Estruturas
    public GameObject estruturaBancada;
    public GameObject bancada;              //Bancada criaCaste disponivel para ser equipada
    public GameObject bancadaFicticia;      //Bancada ficticia usada no sistema de construção de estruturas

    [Header("Rotas Cliente")]
    public List<Transform> RotasCliente;    //Pontos de rota disponiveis para cliente andar ateh a area de construção
    public float intervaloInstancCliente;   //Tempo entre instancias do cliente
    private float timerInstantCliente;

    [Header("UI Cara de bravo")]            //Imagem que demonstra cliente insatisfeito
    [SerializeField] RectTransform canvasCaraBravo;
    Transform posBarraCaraBravo;
    float timerUpdatingCaraBravo;

    [Header("UI Fala NPC")]                //Imagem que acompanha um texto
    [SerializeField] RectTransform canvasFalaNPC;
    Transform posBarraFalaNPC;
    float timerUpdatingFalaNPC;

    [Header("Loja do Tiozão")]             //Caixa que instancia itens que serao vendido pelo player
    public GameObject UILojaTiozao;
    public Transform contentLojaTiozao;         //Content do scrollview da loja do tiozao
    public List<GameObject> listaItensCompra;   //Lista de itens na bancada do tiozao esse sao os itens que serao vendido para o player
    public GameObject btnItemLojaPrefab;

    [Header("UI Menu botao direito")]      //Exibir opçoes quando aperta botao direito do mouse
    [SerializeField] RectTransform canvasMenuBotaoDireito;
    Transform posMenuBotaoDireito;
    float timerUpdatingMenuBotaoDireito;

    [Header("UI InventarioUI")]
    public GameObject slotInventarioUIPrefab;
    
    [Header("UI Mensagens e Text")]        //Mensagens na tela exibidas em UI
    [SerializeField] GameObject textMensagemRegra;
    string stringMensagemRegra;
    float timerUpdatingMensagemRegra;

    [SerializeField] GameObject textMensagemRegraEstrutura;
    string stringMensagemRegraEstrutura;
    float timerUpdatingMensagemRegraEstrutura;   
    
    [SerializeField] GameObject textMensagemMoverEstrutura;
    string stringMensagemMoverEstrutura;
    float timerUpdatingMensagemMoverEstrutura;

    [SerializeField] GameObject textMensagemEvento; //mudar cor do texto e instanciar texto no evento
    string stringMensagemEvento;
    float timerUpdatingMensagemEvento;
    
    void Awake() {
        gameController = this;
    }

    #region Core

    void Start() {
        //popinf grana inicial do player
        textCarteiraPlayer.text = "Grana: " + CarteiraPlayer.ToString();
        //Instanciar primeiro cliente
        Instanciarcliente(cliente1, RotasCliente[0], listaItemCliente[0]);
        
        InstanciarItensLojaTiozao();
    } //fim start

    void Update() {

        if (Input.GetKeyDown(KeyCode.Escape) && !Inventario.inventario.abrirInventarioPlayer && !UILojaTiozao.activeSelf) {
            Application.Quit();
        }

        ConfigFalaNPC();
        ConfigCaraBravo();      //Config UI cara de bravo
        ExibirMensagemRegra();  //Exibir mensagem de negador na interface           
        ExibirMensagemRegraEstrutura(); //Exibir mensagem de negador na interface      
        ExibirMensagemMoverEstrutura();
        ExibirMensagemEvento();         //Exibir mensagem de eventos na interface      
        ExibirMenuBotaoDireito();       //Exibir ui para botao direito de aviso no lugar                          
        InstanciarClientesAleatoriamente(); //Cria clientes em intervalo de tempo estabelecido                   
        DetectarMouseClick();
        AbrirFecharLojaTiozao();
    } //fim update

    #endregion

    #region Inputs

    public void AbrirFecharLojaTiozao() {
        if(UILojaTiozao.activeSelf && Input.GetKeyDown(KeyCode.Escape)) {
            UILojaTiozao.SetActive(false);
        }
    }

    #endregion

    #region Menu de opçoes ebotao direito

    public void MostrarMenuBotaoDireito(Transform target) {
        posMenuBotaoDireito = target;
        Vector3 UIposition = Camera.main.WorldToScreenPoint(posMenuBotaoDireito.position);
        canvasMenuBotaoDireito.position = UIposition;
        timerUpdatingMenuBotaoDireito = 0;
        canvasMenuBotaoDireito.gameObject.SetActive(true);
    }

    public void desativarMenuBotaoDireito() {
        canvasMenuBotaoDireito.gameObject.SetActive(false);
    }

    private void ExibirMenuBotaoDireito() {
        if(posMenuBotaoDireito == null) {
            return;
        }
        Vector3 UIposition = Camera.main.WorldToScreenPoint(posMenuBotaoDireito.position); //Mostra a UI na posição mundo
        canvasMenuBotaoDireito.position = UIposition;

        timerUpdatingMenuBotaoDireito += Time.deltaTime; //Controle do tempo de exibicao da imagem
        if (timerUpdatingMenuBotaoDireito >= 8f) {
            canvasMenuBotaoDireito.gameObject.SetActive(false); //UI menu botao direito desativa
            posMenuBotaoDireito = null;
        }
    }

    #endregion

    #region Construção de clientes

    void InstanciarClientesAleatoriamente() {
        timerInstantCliente += Time.deltaTime;
        if (timerInstantCliente >= intervaloInstancCliente) {
            Instanciarcliente(cliente1, RotasCliente[UnityEngine.Random.Range(0, RotasCliente.Count)], listaItemCliente[UnityEngine.Random.Range(0, listaItemCliente.Count)]);
            timerInstantCliente = 0f;
        }
    }
    
    void Instanciarcliente(GameObject clienteModel, Transform rota, Item item) {
        //Toggle de ativar ou desativar clientes
        if (!instanciarClientes) {
            return;
        }
        GameObject client = Instantiate(clienteModel);
        client.GetComponent<NPCController>().TransfRota = rota;
        client.transform.position = client.GetComponent<NPCController>().TransfRota.GetChild(0).position;
        //Add item no inventario do NPC pra vender pra o player
        addItemInventario(null, client.GetComponent<NPCController>(), item);
    }
    
    public static void addItemInventario(Player player, NPCController npcController, Item item) {
        #region Player NPC selection
        //player false ---- npcController true
        if(player == null) {
            //Estrategia modidicar o script do prefab e isntanciar o prefab referenciado
            //A estrategia modificar os scriptableobjects mas Unity reseta todos os valores modificados apos o playmode
            GameObject item3D = Instantiate(item.gameObject, npcController.slotItemMao);
            item3D.name = item.itemName;
            Item itemClone = item3D.GetComponent<Item>();

            itemClone.itemName = item.itemName;
            itemClone.prefab3dNormal = item.prefab3dNormal;
            itemClone.prefab3dBroken = item.prefab3dBroken;
            itemClone.porcentagemReparo = item.porcentagemReparo;
            itemClone.precoCompra = item.precoCompra;
            itemClone.precoVenda = item.precoVenda;
            itemClone.precoReparo = item.precoReparo;
            itemClone.isBroken = item.isBroken;
            itemClone.descricao = item.descricao;

            Material materialInstanciado = Instantiate(item.prefab3dNormal.GetComponent<MeshRenderer>().sharedMaterial);
            itemClone.gameObject.GetComponent<MeshRenderer>().sharedMaterial = materialInstanciado;

            npcController.item = itemClone;
        }
        #endregion
    }

    #endregion

    #region Exibição cara de bravo

    public void MostrarCaraBravo(Transform target) {
        posBarraCaraBravo = target;
        timerUpdatingCaraBravo = 0;
        canvasCaraBravo.gameObject.SetActive(true);
    }

    private void ConfigCaraBravo() {
        if (posBarraCaraBravo == null) {
            return;
        }
        Vector3 UIposition = Camera.main.WorldToScreenPoint(posBarraCaraBravo.position); //Mostra a UI na posição mundo
        canvasCaraBravo.position = UIposition;

        timerUpdatingCaraBravo += Time.deltaTime; //Controle do tempo de exibicao da imagem
        if (timerUpdatingCaraBravo >= 2f) {
            canvasCaraBravo.gameObject.SetActive(false); //UI cara de bravo desativa
            posBarraCaraBravo = null;
        }
    }

    #endregion

    #region Exibição texto

    public void MostrarFalaNPC(string texto, Transform target) {
        posBarraFalaNPC = target;
        timerUpdatingFalaNPC = 0;
        canvasFalaNPC.GetComponent<TextMeshProUGUI>().text = texto;
        canvasFalaNPC.gameObject.SetActive(true);
    }

    private void ConfigFalaNPC() {
        if (posBarraFalaNPC == null) {
            return;
        }
        Vector3 UIposition = Camera.main.WorldToScreenPoint(posBarraFalaNPC.position); //Mostra a UI na posição mundo
        canvasFalaNPC.position = UIposition;

        timerUpdatingFalaNPC += Time.deltaTime; //Controle do tempo de exibicao da imagem
        if (timerUpdatingFalaNPC >= 2f) {
            canvasFalaNPC.gameObject.SetActive(false); //UI fala NPC desativa
            posBarraFalaNPC = null;
        }
    }

    #endregion

    #region Manipular carteira do player

    public void AddOuSub_DinheiroCarteiraPlayer(int valor) {
        CarteiraPlayer += valor;
        textCarteiraPlayer.text = "Grana: " + CarteiraPlayer.ToString();

        //Instanciando text no caso de venda de itens
        GameObject text = Instantiate(textMensagemEvento, CanvasUI); 
        text.GetComponent<Text>().text = valor.ToString() + "+";
        text.GetComponent<Text>().color = new Color(0.9411765f, 0.9411765f, 0.4705882f, 1);
    }

    #endregion

    #region Exibir mensagens no UI

    public void EnviarMensagemEvento(string mensagemEvento, Color corTexto) {
        if (!string.IsNullOrEmpty(mensagemEvento)) { //Verifica se a string nao esta nula ou vazia
            stringMensagemEvento = mensagemEvento;
            textMensagemEvento.SetActive(true);
            timerUpdatingMensagemEvento = 0; //Zera o contador de tempo que controla a exibicao da mensgem na interface

            //Instanciando text no caso de venda de itens
            GameObject text = Instantiate(textMensagemEvento, CanvasUI);
            text.GetComponent<Text>().text = mensagemEvento;
            text.GetComponent<Text>().color = corTexto;
        }
    }

    private void ExibirMensagemEvento() {

        if (timerUpdatingMensagemEvento <= 10f) {
            timerUpdatingMensagemEvento += Time.deltaTime;
        }

        if (timerUpdatingMensagemEvento >= 0.1f) {
            textMensagemEvento.SetActive(false);
            stringMensagemEvento = "";
        }
        //Exibe na interface a mensagem armazenada
        textMensagemRegra.GetComponent<Text>().text = stringMensagemRegra;
    }

    public void EnviarMensagemRegra(string mensagemRegra) {
        if (!string.IsNullOrEmpty(mensagemRegra)) { //Verifica se a string nao esta nula ou vazia
            stringMensagemRegra = mensagemRegra;
            textMensagemRegra.SetActive(true);
            timerUpdatingMensagemRegra = 0; //Zera o contador de tempo que controla a exibicao da mensgem na interface
        }
    }

    private void ExibirMensagemRegra() { 
        
        if(timerUpdatingMensagemRegra <= 10f) {
            timerUpdatingMensagemRegra += Time.deltaTime;
        }

        if(timerUpdatingMensagemRegra >= 0.1f) {
            textMensagemRegra.SetActive(false);
            stringMensagemRegra = "";
        }
        //Exibe na interface a mensagem armazenada
        textMensagemRegra.GetComponent<Text>().text = stringMensagemRegra;
    }

    public void EnviarMensagemRegraEstrutura(string mensagemRegraEstrutura) {
        if (!string.IsNullOrEmpty(mensagemRegraEstrutura)) { //Verifica se a string nao esta nula ou vazia
            stringMensagemRegraEstrutura = mensagemRegraEstrutura;
            textMensagemRegraEstrutura.SetActive(true);
            timerUpdatingMensagemRegraEstrutura = 0; //Zera o contador de tempo que controla a exibicao da mensgem na interface
        }
    }

    private void ExibirMensagemRegraEstrutura() {

        if (timerUpdatingMensagemRegraEstrutura <= 10f) {
            timerUpdatingMensagemRegraEstrutura += Time.deltaTime;
        }

        if (timerUpdatingMensagemRegraEstrutura >= 0.1f) {
            textMensagemRegraEstrutura.SetActive(false);
            stringMensagemRegraEstrutura = "";
        }
        //Exibe na interface a mensagem armazenada
        textMensagemRegraEstrutura.GetComponent<Text>().text = stringMensagemRegraEstrutura;
    }

    public void EnviarMensagemMoverEstrutura(string mensagemMoverEstrutura) {
        if (!string.IsNullOrEmpty(mensagemMoverEstrutura)) { //Verifica se a string nao esta nula ou vazia
            stringMensagemMoverEstrutura = mensagemMoverEstrutura;
            textMensagemMoverEstrutura.SetActive(true);
            timerUpdatingMensagemMoverEstrutura = 0; //Zera o contador de tempo que controla a exibicao da mensgem na interface
        }
    }

    private void ExibirMensagemMoverEstrutura() {

        if (timerUpdatingMensagemMoverEstrutura <= 10f) {
            timerUpdatingMensagemMoverEstrutura += Time.deltaTime;
        }

        if (timerUpdatingMensagemMoverEstrutura >= 0.1f) {
            textMensagemMoverEstrutura.SetActive(false);
            stringMensagemMoverEstrutura = "";
        }
        //Exibe na interface a mensagem armazenada
        textMensagemMoverEstrutura.GetComponent<Text>().text = stringMensagemMoverEstrutura;
    }

    #endregion

    #region Detectar cliques o mouse em ui ou na scene
    
    private static void DetectarMouseClick() {
        if (Input.GetMouseButtonDown(1)) {                                                 // Check if the right mouse button was clicked
            Vector3 mousePos = Input.mousePosition;                                       // Get the mouse position on the screen and send a raycast into the game world from that position.
            mousePos.z = Camera.main.nearClipPlane;
            Ray ray = Camera.main.ScreenPointToRay(mousePos);
            RaycastHit hit;
            int layer = -9;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer)) {
                GameObject obj = hit.collider.gameObject;

                if (obj.GetComponent<DescarregarCarga>()) {
                    gameController.MostrarMenuBotaoDireito(obj.transform);
                }
            }
        }
    }

    #endregion

    #region Estruturas

    public enum Estrutura {
        Serradeira,
        Bancada,
        Polidora,
        Pintura
    }

    #endregion

    #region Recursos

    public enum Recurso {
        Madeira,
        Galho,
        Metal,
        Cimento
    }

    #endregion

    #region Tipos de NPC

    public enum tipoNPC {
        Cliente,
        Lojista
    }

    #endregion

    #region Loja do tiozão: Comprar itens player


    private void InstanciarItensLojaTiozao() {
        for (int i = 0; i < listaItensCompra.Count; i++) {
            GameObject btnItem = Instantiate(btnItemLojaPrefab, contentLojaTiozao); //Instancia prefab de compra de itens
            Instantiate(listaItensCompra[i], btnItem.GetComponent<BtnItemLoja>().slotItem); //Instancia o gameobject do item
        } //fim for

        CalcularHeightContentLojaTiozao();

    } //fim inst itens loja tiozao
    
    //Calcular o height do content do scroll view
    private void CalcularHeightContentLojaTiozao() {

        //Fazer a divisao por inteiro para contabilizar 
        int countInt = Mathf.FloorToInt(listaItensCompra.Count / 3f);

        //Pegar sobra da divisao
        int countRest = listaItensCompra.Count % 3;
        int heightContent = 0;

        //Levar em consideração os itens da divisao por inteiro
        if (countRest == 0) {
            heightContent = countInt * 300;
        } else {
            heightContent = (countInt * 300) + 300;
        }

        //Aq cálcula ateh a altura correta
        RectTransform rt = contentLojaTiozao.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, heightContent);

    } //fim calcular height content loja tiozao

    public bool ComprarItemPlayer(Item item, int qtd) {
        if((item.precoCompra * qtd) > CarteiraPlayer) {
            return false;
        }
        //Adicionar item clicado no inventario player
        Inventario.inventario.AdicionarItemInventarioPlayer(item, qtd);
        //Subtrair dinheiro do player
        int valor = (item.precoCompra * qtd);
        AddOuSub_DinheiroCarteiraPlayer(-valor);
        return true;
    }

    #endregion


} //fim classe
