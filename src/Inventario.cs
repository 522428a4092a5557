using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using TMPro;

public class Inventario : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so any script that reads it before this component's Start has run gets null.
    /// </summary>
    public static Inventario inventario;

    [Header("Inventario do player")]
    public GameObject UIInventario;
    public Transform transfInventario;
    public Transform contentTransform;
    public bool abrirInventarioPlayer;
    /// <summary>
    /// Index of a child of contentTransform, read by the T key; null means no player slot is
    /// selected.
    /// </summary>
    public int? slotSelecionado;

    /// <summary>
    /// Item instances held by the player, parented under transfInventario; when added through
    /// AdicionarItemInventarioPlayer, each resource type has at most one entry.
    /// </summary>
    [SerializeField]
    private List<Item> listaItens;

    [Header("Inventario da estrutura")]
    public TextMeshProUGUI TextNomeEstrutura;
    public GameObject UIInventarioEstrutura;
    public Transform contentEstrutura;
    public Estrutura estrutura;
    public bool abrirInventarioEstrutura;
    /// <summary>
    /// Index of a child of contentEstrutura; the T key checks it only when slotSelecionado is null.
    /// </summary>
    public int? slotSelecionadoEstrutura;

    [Header("UI text recursos necessarios")]
    public GameObject CanvasRecursosNecessarios;
    public Transform contentRecursosNecessarios;
    public TextMeshProUGUI textRecursosNecessarios;
    public TextMeshProUGUI textNomeItemAReparar;
    public TextMeshProUGUI textRecompensaTotal;

    [Header("UI Barra progresso reparo")]
    [SerializeField]
    private RectTransform canvasBarraProgressoIF;  
    [SerializeField]
    private RectTransform canvasBarraProgressoIA;  
    private Transform posBarraProgresso;
    /// <summary>
    /// Used as the fill amount of both progress bars; it is also seeded from the item's
    /// porcentagemReparo when the structure panel opens.
    /// </summary>
    private float valueBarraProgressoReparo;
    /// <summary>
    /// Seconds since the last BarraProgressoReparo call; the floating bar hides once this reaches
    /// 1.
    /// </summary>
    private float timerUpdatingBarraProgresso;

    void Start()
    {
        inventario = this;
    }

    // Update is called once per frame
    void Update()
    {
        // Detection runs before the F and T handlers, so they act on the structure in front of the
        // player in this frame.
        AbrirFecharUIInventarioPlayer();
        DetectarEstruturaAFrente();
        AbrirInventarioEstrutura();
        TransfereRecursosBotaoT();
        ConfigBarraProgressoReparo();
    }

    /// <summary>
    /// Closing destroys all player slots and opening rebuilds one slot per entry of listaItens, so
    /// the panel is rebuilt from the list each time it opens.
    /// </summary>
    private void AbrirFecharUIInventarioPlayer()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            if(abrirInventarioPlayer)
            {
                abrirInventarioPlayer = false;

                DestroiTodosUIContentItensInventarioPlayer();
            }
            else
            {
                CarregarTodosUIItensPlayer();
                abrirInventarioPlayer = true;
            }
            UIInventario.SetActive(abrirInventarioPlayer);
        }
    }

    /// <summary>
    /// Casts a ray 1 unit long forward from the player's ponto1RayCast. A hit on an Estrutura makes
    /// it current and shows the F hint while its panel is closed. Any other hit, or no hit, clears
    /// estrutura, closes the structure panel and destroys its slots, and this repeats on every
    /// frame that the condition holds.
    /// </summary>
    private void DetectarEstruturaAFrente()
    {
        RaycastHit hit;
        if (Physics.Raycast(Player.player.ponto1RayCast.position, Player.player.ponto1RayCast.forward, out hit, 1f))
        {
            if(hit.collider.GetComponent<Estrutura>())
            {
                estrutura = hit.collider.GetComponent<Estrutura>();

                if(!abrirInventarioEstrutura)
                {
                    GameController.gameController.EnviarMensagemRegraEstrutura("Aperte F para o inventario da estrutura");
                }

            }else
            {
                estrutura = null;
                abrirInventarioEstrutura = false;
                UIInventarioEstrutura.SetActive(abrirInventarioEstrutura);
                ApagarTodosUIContentEstrutura();
            }
        }else
        {
            estrutura = null;
            abrirInventarioEstrutura = false;
            UIInventarioEstrutura.SetActive(abrirInventarioEstrutura);
            ApagarTodosUIContentEstrutura();
        }
    }

    /// <summary>
    /// First overwrites the passed item's quantidade with qtd. A resource whose tipoRecurso is
    /// already held is merged: holding 5 and adding 3 gives 8, the slot label is updated if the
    /// slot exists, and no new object is made. Anything else is instantiated as a new copy under
    /// transfInventario and listed. Its slot is created only while the player panel is open;
    /// otherwise CarregarTodosUIItensPlayer builds it on the next open.
    /// </summary>
    public void AdicionarItemInventarioPlayer(Item item, int qtd)
    {
        item.quantidade = qtd;

        if(item.GetComponent<Recurso>())
        {
            item.quantidade = qtd;

            for(int n=0; n < listaItens.Count; n++)
            {
                if(listaItens[n].GetComponent<Recurso>())
                {
                    if(listaItens[n].GetComponent<Recurso>().tipoRecurso == item.GetComponent<Recurso>().tipoRecurso)
                    {
                    listaItens[n].quantidade += item.quantidade;

                        if(listaItens[n].slotInventarioUI != null)
                        {
                            listaItens[n].slotInventarioUI.textQtd.text = listaItens[n].quantidade.ToString(); 
                        }
                        // Stops at the first matching entry, so the amount is added only once.
                        return ;
                    }
                }
            }

            GameObject instanciar = Instantiate(item.gameObject, transfInventario);
            listaItens.Add(instanciar.GetComponent<Item>());

            if(abrirInventarioPlayer)
            {
                InstanciarbtnUIInventarioPlayer(instanciar.GetComponent<Item>());
            }
        }else
        {
            GameObject instanciar = Instantiate(item.gameObject, transfInventario);
            listaItens.Add(instanciar.GetComponent<Item>());

            if(abrirInventarioPlayer)
            {
                InstanciarbtnUIInventarioPlayer(instanciar.GetComponent<Item>());
            }

        }
    }

    private void InstanciarbtnUIInventarioPlayer(Item item)
    {
        // Links the slot and the item both ways, so label updates and transfers can reach either
        // one from the other.
        GameObject slot= Instantiate(GameController.gameController.slotInventarioUIPrefab, contentTransform);
        item.slotInventarioUI = slot.GetComponent<SlotInventarioUI>();

        slot.GetComponent<SlotInventarioUI>().item = item;
        slot.GetComponent<SlotInventarioUI>().textQtd.text = item.quantidade.ToString();
        slot.GetComponent<SlotInventarioUI>().image.sprite = item.sprite;
        slot.GetComponent<SlotInventarioUI>().inventario = this; 
        slot.GetComponent<SlotInventarioUI>().btnUIEstrutura = false;

        // Both selections are cleared, so T does nothing until a slot is selected again.
        slotSelecionadoEstrutura = null;
        slotSelecionado = null;

    }

    /// <summary>
    /// Subtracts qtd from the first player resource with the same tipoRecurso; non-resources and
    /// types that are not held are left alone. Example: holding 5 and removing 2 leaves 3 and
    /// updates the label. Only a result of exactly 0 destroys the slot, the object and the list
    /// entry. Like AdicionarItemInventarioPlayer, it overwrites the passed item's quantidade.
    /// </summary>
    public void RemoverRecursoInventarioPlayer(Item item, int qtd)
    {
        item.quantidade = qtd;

        if(item.GetComponent<Recurso>())
        {
            for(int n=0; n < listaItens.Count; n++)
            {
                if(listaItens[n].GetComponent<Recurso>())
                {
                    if(listaItens[n].GetComponent<Recurso>().tipoRecurso == item.GetComponent<Recurso>().tipoRecurso)
                    {
                        listaItens[n].quantidade -= item.quantidade;
                        if(listaItens[n].slotInventarioUI != null)
                        {
                            listaItens[n].slotInventarioUI.textQtd.text = listaItens[n].quantidade.ToString(); 
                        }
                        if(listaItens[n].quantidade == 0)
                        {
                            if(listaItens[n].slotInventarioUI != null)
                            {
                                Destroy(listaItens[n].slotInventarioUI.gameObject); 
                                listaItens[n].slotInventarioUI = null;

                            }
                            Destroy(listaItens[n].gameObject);
                            // The list is changed inside the for loop; the return right after it
                            // ends the loop before the next index is read.
                            listaItens.Remove(listaItens[n]);

                        }
                        return ;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns early when there is no current structure, and returns with a gray message when the
    /// structure has no transfInventario.
    /// </summary>
    public void TransferirRecurso_Player_p_Estrutura(Item item)
    {
        /*------------------------------------------
          Transfere os recursos do INVENTARIO do 
         player para o INVENTARIO da ESTRUTURA 
         -----------------------------------------*/

        if(inventario.estrutura == null)
        {
           return ;
        }


        if(inventario.estrutura.transfInventario == null)
        {
            GameController.gameController.EnviarMensagemEvento(inventario.estrutura.name + " não aceita recursos", Color.gray);
            return ;
        }

        // Becomes true when the item was merged into an existing structure entry, which skips the
        // move path below.
        bool procurandoRecurso = false;
        /*Verifica se o item selecionado existe na lista de itens
          na estrutura. Caso exista, apenas soma a quantidade do 
          recurso, caso contrario move para o inventario da estrutura */
        foreach(Item itemEstrutura in estrutura.listaItens)
        {
            if(itemEstrutura.GetComponent<Recurso>() && item.GetComponent<Recurso>())
            {
                if(itemEstrutura.GetComponent<Recurso>().tipoRecurso == item.GetComponent<Recurso>().tipoRecurso)
                {
                    // Merge path. Example: the structure holds 4 of a type and the player moves 3,
                    // giving 7; then the player's object, slot and list entry are destroyed. Both
                    // items' slots are dereferenced here, so the slots on both sides must exist.
                    itemEstrutura.quantidade += item.quantidade;
                    itemEstrutura.slotInventarioUI.textQtd.text = itemEstrutura.quantidade.ToString();
                    if(itemEstrutura.quantidade == 0)
                    {
                        Destroy(itemEstrutura.slotInventarioUI.gameObject);
                        estrutura.listaItens.Remove(itemEstrutura);
                    } 
                    Destroy(item.slotInventarioUI.gameObject);
                    Destroy(item.gameObject);
                    listaItens.Remove(item);

                    procurandoRecurso = true;
                    // The break is required because estrutura.listaItens may have just been
                    // modified, and the foreach cannot continue after that.
                    break;

                }

            }
        }

        //============= Sistema de tarefas
        if(procurandoRecurso)
        {
           // Rebuilds the task list so the new structure amounts are shown against the repair
           // requirements.
           UIMostraTarefas();
           return ;
        }
        //-------------

        /*Caso a Estrutura desejada não contenha o Item em seu inventario,
          MOVEMOS O ITEM PARA SER EXIBIDO NO INVENTARIO DA ESTRUTURA */


        //------------------------------------
        //Move o slotUI para a Estrutura
        item.slotInventarioUI.transform.SetParent(contentEstrutura);
        //------------------------------------
        //Move o recurso para a Estrutura
        item.transform.SetParent(estrutura.transfInventario);

        //Habilita btnUIEstrutura para o btn do itemUI do player saber q deve ser removido do player
        //caso ocorra de retornar com o item para o player
        item.slotInventarioUI.btnUIEstrutura = true;


        //Remove o item do inventario do player e armazena na estrutura
        listaItens.Remove(item);
        // The same object and slot are moved, not copies, and from now on they count toward the
        // structure's requirements in UIMostraTarefas.
        estrutura.listaItens.Add(item);

        //============= Sistema de tarefas
        UIMostraTarefas();
        //-------------
    }



    /// <summary>
    /// Adds the whole structure stack to the player through AdicionarItemInventarioPlayer, which
    /// merges a resource or makes a new copy. It then destroys the first structure entry with the
    /// same itemName, together with its slot. Example: a structure with 4 iron and a player with 2
    /// iron leaves the player with 6 and the structure with no iron. It needs a current estrutura
    /// and an entry that matches by name.
    /// </summary>
    public void TransferirRecurso_Estrutura_p_Player(Item item)
    {

        AdicionarItemInventarioPlayer(item, item.quantidade);
        Item itemEstrutura = estrutura.listaItens.Find(b => b.itemName == item.itemName);

        if(itemEstrutura.slotInventarioUI != null)
        {
            Destroy(itemEstrutura.slotInventarioUI.gameObject);
        }


        Destroy(itemEstrutura.gameObject);
        estrutura.listaItens.Remove(itemEstrutura);
    }

    /*-------------------------------------------------------
     abre o inventario da estrutura caso o player esteja a
     frente da mesma. Caso sim, carrega os itens contidos na 
     estrutura:
    --------------------------------------------------------*/
    private void AbrirInventarioEstrutura()
    {
        if(estrutura != null)
        { 
            if(Input.GetKeyDown(KeyCode.F))
            {
                // When the panel is open, F closes both panels together and clears the structure
                // slots, the task list and the player slots.
                if(abrirInventarioEstrutura)
                { 
                    abrirInventarioEstrutura = false;
                    abrirInventarioPlayer = false;

                    UIInventarioEstrutura.SetActive(abrirInventarioEstrutura);
                    UIInventario.SetActive(abrirInventarioPlayer);

                    /*apaga em tempo real slots da estrutura ao fechar o inventario*/
                    ApagarTodosUIContentEstrutura();
                    DestroiTodosTextRecursosNecessarios();
                    CanvasRecursosNecessarios.SetActive(false);
                    DestroiTodosUIContentItensInventarioPlayer();

                }else
                {
                    /*======================================
                     *Carrega em tempo real recursos na UI
                     *ao abrir o inventario da estrutura
                     *=====================================*/ 
                    if(!abrirInventarioPlayer)
                    {
                        // Skipped when the player panel is already open, because its slots already
                        // exist and loading them again would duplicate them.
                        CarregarTodosUIItensPlayer();
                    }
                    CarregarTodosUIRecursosEstrutura();

                    abrirInventarioEstrutura = true;
                    abrirInventarioPlayer = true;

                    TextNomeEstrutura.text = estrutura.nomeEstrutura;

                    UIInventarioEstrutura.SetActive(abrirInventarioEstrutura);
                    UIInventario.SetActive(abrirInventarioPlayer);

                    // Only a DescarregarCarga that holds an item shows the task list, the item's
                    // name and its stored repair progress on the bar.
                    if(estrutura.GetComponent<DescarregarCarga>())
                    {
                        if(estrutura.GetComponent<DescarregarCarga>().item != null)
                        {
                            UIMostraTarefas(); 

                            textNomeItemAReparar.text = estrutura.GetComponent<DescarregarCarga>().item.itemName;
                            valueBarraProgressoReparo = estrutura.GetComponent<DescarregarCarga>().item.porcentagemReparo;

                            CanvasRecursosNecessarios.SetActive(true);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays fixed during the loop and
    /// every child is visited.
    /// </summary>
    public void ApagarTodosUIContentEstrutura()
    {
        for(int n=0; n< contentEstrutura.childCount; n++)
        {
            Destroy(contentEstrutura.GetChild(n).gameObject);
        }
    }

    /// <summary>
    /// Builds one slot per structure entry and links item and slot both ways; btnUIEstrutura set to
    /// true marks them as structure slots.
    /// </summary>
    private void CarregarTodosUIRecursosEstrutura()
    {
        for(int n=0; n< estrutura.listaItens.Count; n++)
        {
            GameObject instanciar = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentEstrutura);
            instanciar.GetComponent<SlotInventarioUI>().item = estrutura.listaItens[n];
            instanciar.GetComponent<SlotInventarioUI>().item.slotInventarioUI = instanciar.GetComponent<SlotInventarioUI>();
            instanciar.GetComponent<SlotInventarioUI>().textQtd.text = estrutura.listaItens[n].quantidade.ToString();
            instanciar.GetComponent<SlotInventarioUI>().image.sprite = estrutura.listaItens[n].sprite;
            instanciar.GetComponent<SlotInventarioUI>().inventario = this; 
            instanciar.GetComponent<SlotInventarioUI>().btnUIEstrutura = true;
        }

    }

    /// <summary>
    /// Works like CarregarTodosUIRecursosEstrutura, but for listaItens under contentTransform and
    /// with btnUIEstrutura set to false.
    /// </summary>
    private void CarregarTodosUIItensPlayer()
    {

        for(int n=0; n< listaItens.Count; n++)
        {
            GameObject instanciar = Instantiate(GameController.gameController.slotInventarioUIPrefab, contentTransform);
            instanciar.GetComponent<SlotInventarioUI>().item = listaItens[n];
            instanciar.GetComponent<SlotInventarioUI>().item.slotInventarioUI = instanciar.GetComponent<SlotInventarioUI>();
            instanciar.GetComponent<SlotInventarioUI>().textQtd.text = listaItens[n].quantidade.ToString();
            instanciar.GetComponent<SlotInventarioUI>().image.sprite = listaItens[n].sprite;
            instanciar.GetComponent<SlotInventarioUI>().inventario = this; 
            instanciar.GetComponent<SlotInventarioUI>().btnUIEstrutura = false;
        }
    }

    /*--------------------------------------------------------
     |Transfere recursos do PLAYER para a ESTRUTURA do tipo|
     |DecarregarCarga, JÁ QUE SOMENTE OS ELEMENTOS 'Estrutura'|
     |DO TIPO DESCARREGARCARGA ACEITA RECURSOS              |
     -------------------------------------------------------*/
    private void TransfereRecursosBotaoT()
    {
        // T acts only while a structure is in front of the player. A selected player slot takes
        // priority over a selected structure slot, and the selection that was used is cleared
        // afterwards.
        if(estrutura != null)
        {
            /*================================================
              |Botao T transfere entre o Player e a Estrutura| 
                ================================================*/
            if(Input.GetKeyDown(KeyCode.T))
            {
                if(slotSelecionado != null)
                {
                    // The selection is a child index, so it must still match the panel order at
                    // the moment T is pressed.
                    Item item = contentTransform.GetChild((int)slotSelecionado).GetComponent<SlotInventarioUI>().item;
                    TransferirRecurso_Player_p_Estrutura(item);
                    slotSelecionado = null;

                }else if(slotSelecionadoEstrutura != null)
                {
                    Item item = contentEstrutura.GetChild((int)slotSelecionadoEstrutura).GetComponent<SlotInventarioUI>().item;
                    TransferirRecurso_Estrutura_p_Player(item);
                    slotSelecionadoEstrutura = null;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the task list from scratch. With no structure, the list is cleared and hidden. A
    /// structure without DescarregarCarga leaves the current list unchanged. A DescarregarCarga
    /// with no item clears the lines but does not hide the canvas.
    /// </summary>
    public void UIMostraTarefas()
    {
        if(estrutura == null)
        {
            DestroiTodosTextRecursosNecessarios();
            CanvasRecursosNecessarios.SetActive(false);
            return ;
        }
        if(!estrutura.GetComponent<DescarregarCarga>())
        {
            return ;
        }

        DestroiTodosTextRecursosNecessarios();

        if(estrutura.GetComponent<DescarregarCarga>().item != null)
        {
            Item itemDescarregarCarga = estrutura.GetComponent<DescarregarCarga>().item;

            //============= Sistema de tarefas
            if(itemDescarregarCarga.tarefas != null)
            {
                //Verifica se há tarefa de Reparo para o item
                if(itemDescarregarCarga.tarefas.tarefaReparo != null)
                {


                    //Verifica se há recursos necessarios para a tarefa
                    if(itemDescarregarCarga.tarefas.tarefaReparo.GetComponent<Reparo>().listaRecursosNecessarios != null)
                    {

                        List<RecursosNecessariosUI> listaRecursosNecessarios = itemDescarregarCarga.tarefas.tarefaReparo.GetComponent<Reparo>().listaRecursosNecessarios; 

                        // When resources are required, the repair header is green once the repair
                        // is done and white before that, and one line per required resource
                        // follows it.
                        if( listaRecursosNecessarios.Count > 0 )
                        {

                            if(itemDescarregarCarga.tarefas.tarefaReparo.reparado)
                            {
                                InstanciaTextUITarefa(string.Format("Reparo R$ {0}", itemDescarregarCarga.tarefas.tarefaReparo.recompensa), itemDescarregarCarga.tarefas.tarefaReparo.reparado, false, false, false);
                            }else
                            {
                                InstanciaTextUITarefa(string.Format("Reparo R$ {0}", itemDescarregarCarga.tarefas.tarefaReparo.recompensa), itemDescarregarCarga.tarefas.tarefaReparo.reparado, false, true, false);
                            }

                            // Counts the requirements that the structure's stock meets.
                            int contadorRecurso = 0;

                            for(int n=0; n < listaRecursosNecessarios.Count; n++)
                            {
                                int qtdRecursoEstrutura = 0;
                                bool qtdOK = false; //Tratando os recursos necessarios
                                // Only the first structure entry of the required type is checked;
                                // if there is none, the shown amount stays 0.
                                for(int s=0; s < estrutura.listaItens.Count; s++)
                                {
                                    if(estrutura.listaItens[s].GetComponent<Recurso>() && estrutura.listaItens[s].GetComponent<Recurso>().tipoRecurso == listaRecursosNecessarios[n].tipoRecurso)
                                    {
                                        qtdRecursoEstrutura = estrutura.listaItens[s].quantidade; //Atualiza a qtd de recursos existentes na estrutura
                                        if(qtdRecursoEstrutura >= listaRecursosNecessarios[n].quantidade)
                                        {
                                            contadorRecurso++;
                                            qtdOK = true;
                                        }

                                        break;
                                    }
                                }
                                bool prontoParaReparar = false;
                                // Written after every requirement, so the last write decides: it
                                // is true only when every requirement is met. Example: needing 3
                                // wood and 2 iron while holding 5 wood and 1 iron gives a green
                                // 5/3 and a red 1/2, 1 of 2 met, so the repair is not ready.
                                if(contadorRecurso == listaRecursosNecessarios.Count)
                                {
                                    prontoParaReparar = true;
                                }
                                itemDescarregarCarga.tarefas.tarefaReparo.GetComponent<Reparo>().pronto_p_reparar = prontoParaReparar;

                                // Sub-lines turn gray with strikethrough once the repair is done,
                                // whatever the amounts.
                                InstanciaTextUITarefa(string.Format("  {0}: {1}/{2}", listaRecursosNecessarios[n].tipoRecurso, qtdRecursoEstrutura, listaRecursosNecessarios[n].quantidade), qtdOK, true, false, itemDescarregarCarga.tarefas.tarefaReparo.reparado); 

                            }
                        }else
                        {
                            // With no required resources, the repair is ready at once; the header
                            // is green once repaired and white before that.
                            InstanciaTextUITarefa(string.Format("Reparo R${0}", itemDescarregarCarga.tarefas.tarefaReparo.recompensa), itemDescarregarCarga.tarefas.tarefaReparo.reparado, false, true, false); 
                            itemDescarregarCarga.tarefas.tarefaReparo.GetComponent<Reparo>().pronto_p_reparar = true; 

                        }
                    }

                }

                if(itemDescarregarCarga.tarefas.tarefaPolimento != null)
                {
                    InstanciaTextUITarefa(string.Format("Polimento R$ {0}", itemDescarregarCarga.tarefas.tarefaPolimento.recompensa),itemDescarregarCarga.tarefas.tarefaPolimento.concluido,false, true, false); 
                }

                if(itemDescarregarCarga.tarefas.tarefaPintura != null)
                {
                    InstanciaTextUITarefa(string.Format("Pintura R$ {0}", itemDescarregarCarga.tarefas.tarefaPintura.recompensa), itemDescarregarCarga.tarefas.tarefaPintura.concluido, false, true, false);
                }

                // The reward total is recomputed by Tarefas on every rebuild, before the canvas is
                // shown.
                itemDescarregarCarga.tarefas.CalculaRecompensaTotal();
                CanvasRecursosNecessarios.SetActive(true);
            }
            //--------
        }
    }

    /// <summary>
    /// Adds one task line. Sub-items use size 20 and, when concluido is true, turn gray with
    /// strikethrough and skip the color rules. Otherwise qtdOK gives green, then semCor gives
    /// white, and anything else is red; qtdOK takes priority over semCor.
    /// </summary>
    private void InstanciaTextUITarefa(string tarefa, bool qtdOK, bool isSubItem, bool semCor, bool concluido)
    {
        TextMeshProUGUI instancimentoRecNec = Instantiate(textRecursosNecessarios, contentRecursosNecessarios);
        instancimentoRecNec.text = " " + tarefa;

        if(isSubItem)
        {
            instancimentoRecNec.fontSize = 20;

            if(concluido)
            {
                instancimentoRecNec.color = Color.gray;
                instancimentoRecNec.fontStyle = FontStyles.Strikethrough;
                instancimentoRecNec.fontSize = 20;
                return ;
            }
        }

        if(qtdOK)
        { 
            instancimentoRecNec.color = new Color(0,1,0,1);

        }else if(semCor)
        {
            instancimentoRecNec.color = new Color(1,1,1,1);

        }else
        {
            instancimentoRecNec.color = new Color(1,0,0,1);
        }
    }

    /// <summary>
    /// Clears the whole list first, so it leaves a single line in the form existing/needed, green
    /// when existing reaches needed and red otherwise. Example: having 2 of 3 shows a red 2/3.
    /// </summary>
    private void InstanciaTextUIRecursosNecessarios(string tipoRecurso, int recursoNecessario, int recursoExistente)
    {
        DestroiTodosTextRecursosNecessarios();

        TextMeshProUGUI instancimentoRecNec = Instantiate(textRecursosNecessarios, contentRecursosNecessarios);
        instancimentoRecNec.text = string.Format("{0} {1}/{2}", tipoRecurso, recursoExistente, recursoNecessario);

        if(recursoExistente >= recursoNecessario)
        { 
            instancimentoRecNec.color = new Color(0,1,0,1);

        }else
        {
            instancimentoRecNec.color = new Color(1,0,0,1);
        }
    }


    /// <summary>
    /// Uses the same deferred-destroy loop as ApagarTodosUIContentEstrutura; the count check only
    /// skips an empty loop.
    /// </summary>
    public void DestroiTodosUIContentItensInventarioPlayer()
    {
        if(contentTransform.childCount > 0)
        {
            for(int n=0; n < contentTransform.childCount; n++)
            {
                Destroy(contentTransform.GetChild(n).gameObject);
            }
        }
    }

    public void DestroiTodosTextRecursosNecessarios()
    {
        if(contentRecursosNecessarios.childCount > 0)
        {
            for(int n=0; n < contentRecursosNecessarios.childCount; n++)
            {
                Destroy(contentRecursosNecessarios.GetChild(n).gameObject);
            }
        }
    } 

    /// <summary>
    /// Points the bar at target with value and restarts its one-second timer. The floating bar is
    /// shown only while the structure panel is closed, though both bars receive the value.
    /// </summary>
    public void BarraProgressoReparo(Transform target, float value)
    {
        posBarraProgresso = target;
        valueBarraProgressoReparo = value;
        timerUpdatingBarraProgresso = 0;

        if(!abrirInventarioEstrutura)
        {
            canvasBarraProgressoIF.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Once a target exists, runs every frame: it places the floating bar at the target's screen
    /// point through Camera.main and sets the fill of child 1 of both bars.
    /// </summary>
    private void ConfigBarraProgressoReparo()
    {
        if(posBarraProgresso == null)
        {
            return ;
        }

        Vector3 posCanvasFrente = Camera.main.WorldToScreenPoint(posBarraProgresso.position); 
        canvasBarraProgressoIF.position = posCanvasFrente;
        canvasBarraProgressoIF.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = valueBarraProgressoReparo;
        canvasBarraProgressoIA.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = valueBarraProgressoReparo;


        // The timer stops growing just past 10, so it stays bounded when no further calls arrive.
        if(timerUpdatingBarraProgresso <= 10)
        {
            timerUpdatingBarraProgresso += Time.deltaTime;
        }

        // Example: calling every frame keeps the timer near 0 and the bar visible. One second
        // after the last call the bar hides, while its position and fill keep updating.
        if(timerUpdatingBarraProgresso >= 1)
        {
            canvasBarraProgressoIF.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true and the index of the first player resource with the same tipoRecurso as item. A
    /// null or empty list gives false and null. The item passed in must carry a Recurso.
    /// </summary>
    public bool VerificaSeContemRecursoInventarioPlayer(Item item, out int? nDaLista)
    {
        if(listaItens != null)
        {
            if(listaItens.Count > 0)
            {
                for(int n=0; n < listaItens.Count; n++)
                {
                    if(listaItens[n].GetComponent<Recurso>())
                    {
                        if(item.GetComponent<Recurso>().tipoRecurso == listaItens[n].GetComponent<Recurso>().tipoRecurso)
                        {
                            nDaLista = n;
                            return true;
                        }
                    }
                }
            }

            nDaLista = null;
            return false;
        }
        nDaLista = null;
        return false;
    }

}
