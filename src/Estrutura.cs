/*
 * Implements a placeable workstation and its stored materials. Every frame, Update runs the move
 * handler and one handler per station type. Each handler does nothing unless tipoEstrutura
 * matches. The station handlers read Inventario.inventario.estrutura, the structure whose panel is
 * open, and read keyboard input. They post a prompt and set flags on the machine component of the
 * first child in slotPrefabEstrutura. listaItens holds the stored resources. The lookup and
 * subtract methods search it by resource type and use it up.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static GameController;

public class Estrutura : MonoBehaviour
{
    public string nomeEstrutura;
    public GameController.Estrutura tipoEstrutura;
    public GameObject prefab3D;
    public GameObject prefabFicticio;
    /// <summary>
    /// These are the stored items. The subtraction below looks up a Recurso component on every
    /// entry it scans and passes over entries without one.
    /// </summary>
    public List<Item> listaItens;

    public Transform transfInventario;
    public Transform slotPrefabEstrutura;
    BoxCollider boxCollider;

    /// <summary>
    /// While true, the slot shows the placement ghost in place of the real model.
    /// </summary>
    public bool movendoEstrutura;

    //serradeira
    [Header("UI estrutura processos info")]
    [SerializeField] RectTransform canvasBarraProgressoEstruturaIA;
    Transform posBarraProgressoEstrutura;
    float valueBarraProgressoEstrutura;
    float timerUpdatingBarraProgressoestrutura;
    void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        MovendoEstrutura();
        Bancada();
        Serradeira();
        Polidora();
        Pintura();
    }

    /// <summary>
    /// Reads only the first child of the slot. Whether it has a Construcao component tells a ghost
    /// apart from the real model.
    /// </summary>
    private void MovendoEstrutura()
    {
        if (movendoEstrutura)
        {
            // An empty slot while moving gets no ghost. The collider is simply turned off.
            if (slotPrefabEstrutura.childCount == 0)
            {
                boxCollider.enabled = false;
                return;
            }

            // The real model is still in place, so it is swapped for a ghost, and the box collider
            // stays off during the move.
            if (!slotPrefabEstrutura.GetChild(0).gameObject.GetComponent<Construcao>())
            {
                Destroy(slotPrefabEstrutura.GetChild(0).gameObject);

                Instantiate(prefabFicticio, slotPrefabEstrutura);
                boxCollider.enabled = false;
            }
        }
        else
        {
            if (slotPrefabEstrutura.childCount == 0)
            {
                // An empty slot outside a move is filled with the real model, which is how the
                // structure first appears.
                Instantiate(prefab3D, slotPrefabEstrutura);
                boxCollider.enabled = true;
            }
            else
            {
                // The move has ended but the ghost is still there, so it is replaced by the real
                // model and the collider is turned back on.
                if (slotPrefabEstrutura.GetChild(0).gameObject.GetComponent<Construcao>())
                {
                    Destroy(slotPrefabEstrutura.GetChild(0).gameObject);
                    GameObject estrutura = Instantiate(prefab3D, slotPrefabEstrutura);
                    if (estrutura.GetComponent<Serradeira>())
                    {
                        // The new saw model needs a link back to this structure.
                        estrutura.GetComponent<Serradeira>().estrutura = this;
                    }
                    GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    private void VisualizarInfosSerradeira()
    {
        // Tests the type of the open structure, not whether it is this one. When a different kind
        // of structure's panel is open, the canvas keeps its previous state.
        if (Inventario.inventario.abrirInventarioEstrutura)
        {
            if (Inventario.inventario.estrutura.tipoEstrutura == GameController.Estrutura.Serradeira)
            {
                canvasBarraProgressoEstruturaIA.gameObject.SetActive(true);
            }
        }
        else
        {
            canvasBarraProgressoEstruturaIA.gameObject.SetActive(false);
        }
    }

    private void Bancada()
    {
        if (tipoEstrutura == GameController.Estrutura.Bancada)
        {
            // No panel is open, so there is nothing to prompt for.
            if (Inventario.inventario.estrutura == null)
            {
                return;
            }

            if (Inventario.inventario.estrutura.tipoEstrutura == GameController.Estrutura.Bancada)
            {
                DescarregarCarga descarregarCarga = GetComponent<DescarregarCarga>();
                if (descarregarCarga.item == null)
                {
                    return;
                }
                
                //tarefa consertar item
                if (descarregarCarga.item.isBroken)
                {
                    // Repair is offered only once the item's task is marked ready. In every other
                    // case consertar is forced off, so Bancada stops making progress.
                    if (descarregarCarga.item.tarefas.tarefaReparo.pronto_p_reparar)
                    {
                        // Consertar item
                        GameController.gameController.EnviarMensagemRegra("Consertar pressione R");
                        // GetKey is true on every frame the key is held, so repair advances only
                        // while R stays pressed.
                        if (Input.GetKey(KeyCode.R))
                        {
                            slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar = true;
                        }
                        else
                        {
                            slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar = false;
                        }
                    }
                    else
                    {
                        slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar = false;
                    }
                }
                else
                {
                    slotPrefabEstrutura.GetChild(0).GetComponent<Bancada>().consertar = false;
                }
            }
        }
    }
    private void Serradeira()
    {
        if (tipoEstrutura == GameController.Estrutura.Serradeira)
        {
            if (Inventario.inventario.estrutura == null)
            {
                return;
            }

            // Needs at least one Galho stack in this structure's own storage.
            if (VerificaSeContemRecursoEstrutura(GameController.Recurso.Galho, out int? index))
            {
                if (Inventario.inventario.estrutura.tipoEstrutura == GameController.Estrutura.Serradeira)
                {
                    // Waits for the previous cut animation to finish before offering a new cut.
                    if (slotPrefabEstrutura.GetChild(0).GetComponent<Serradeira>().boolAnimacaoTerminou)
                    {
                        GameController.gameController.EnviarMensagemRegra("Aperte E para cortar material");
                        // GetKeyDown fires once per press, so one press starts one cut.
                        if (Input.GetKeyDown(KeyCode.E))
                        {
                            //ligar serras
                            slotPrefabEstrutura.GetChild(0).GetComponent<Serradeira>().ativarSerras = true;
                        }
                    }
                }
            }


            VisualizarInfosSerradeira();
        }
    }

    private void Polidora()
    {
        if (tipoEstrutura == GameController.Estrutura.Polidora)
        {
            // A missing open panel or an empty unload slot ends the check with no prompt.
            if (Inventario.inventario.estrutura == null || GetComponent<DescarregarCarga>().item == null)
            {
                return;
            }
            if(GetComponent<DescarregarCarga>().item.isBroken)
            {
                GameController.gameController.EnviarMensagemRegra("O objeto nao pode estar quebrado para polir");
                return;
            }

            if(GetComponent<DescarregarCarga>().item.isPolished)
            {
                GameController.gameController.EnviarMensagemRegra("Aperte E para pegar");
            }
            else
            {
                GameController.gameController.EnviarMensagemRegra("Aperte R para polir");
                if (Input.GetKeyDown(KeyCode.R))
                {
                    // Acts on this structure's own machine and only ever turns it on.
                    if (!slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPolir>().ligar)
                    {
                        slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPolir>().ligar = true;
                    }

                }
            }
        }
    }
    private void Pintura()
    {
        if (tipoEstrutura == GameController.Estrutura.Pintura)
        {
            if (Inventario.inventario.estrutura == null || GetComponent<DescarregarCarga>().item == null)
            {
                return;
            }
            if (GetComponent<DescarregarCarga>().item.isBroken)
            {
                GameController.gameController.EnviarMensagemRegra("O objeto nao pode estar quebrado para pintar");
                return;
            }

            if (GetComponent<DescarregarCarga>().item.isPainted)
            {
                GameController.gameController.EnviarMensagemRegra("Aperte E para pegar");
            }
            else
            {
                // While the machine's isPainted flag is set, no prompt is posted and R has no
                // effect.
                if (!slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPintar>().isPainted)
                {
                    GameController.gameController.EnviarMensagemRegra("Aperte R para pintar");
                    if (Input.GetKeyDown(KeyCode.R))
                    {
                        // As with the polisher, this writes to this structure's own machine.
                        slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPintar>().isPainted = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the index of the first stored item whose Recurso type matches and skips items
    /// without Recurso. An empty or null list gives false with a null index.
    /// </summary>
    public bool VerificaSeContemRecursoEstrutura(GameController.Recurso tipoRecurso, out int? nDaLista)
    {
        if (listaItens != null)
        {
            if (listaItens.Count > 0)
            {

                for (int i = 0; i < listaItens.Count; i++)
                {
                    if (listaItens[i].GetComponent<Recurso>())
                    {
                        if (tipoRecurso == listaItens[i].GetComponent<Recurso>().tipoRecurso)
                        {
                            nDaLista = i;
                            return true;
                        }
                    }
                }
            }
            nDaLista = null;
            return false;
        }
        else
        {
            nDaLista = null;
            return false;
        }
    }

    /// <summary>
    /// For each required resource, only the first matching stack is reduced. For example, needing 3
    /// Galho from a stack of 5 leaves 2, and its slot label shows "2".
    /// </summary>
    public void SubtraiRecursosEstrutura(List<RecursosNecessariosUI> RecursosObjeto)
    {
        for (int i = 0; i < RecursosObjeto.Count; i++)
        {
            for (int j = 0; j < listaItens.Count; j++)
            {
                if (listaItens[j].GetComponent<Recurso>() && RecursosObjeto[i].tipoRecurso == listaItens[j].GetComponent<Recurso>().tipoRecurso)
                {
                    listaItens[j].quantidade -= RecursosObjeto[i].quantidade;
                    if (listaItens[j].slotInventarioUI != null)
                    {
                        listaItens[j].slotInventarioUI.textQtd.text = listaItens[j].quantidade.ToString();
                    }

                    // A stack that reaches exactly 0 has its UI slot and object destroyed and is
                    // taken out of the list.
                    if (listaItens[j].quantidade == 0)
                    {
                        if (listaItens[j].slotInventarioUI != null)
                        {
                            Destroy(listaItens[j].slotInventarioUI.gameObject);
                        }
                        Destroy(listaItens[j].gameObject);
                        listaItens.Remove(listaItens[j]);
                    }
                    // Stops at the first match, which also avoids indexing past an entry just
                    // removed.
                    break;
                }
            }
        }
    }
}
