/*
 * Drives the player each frame. It moves through the Rigidbody unless the player inventory is open
 * and updates the animator. It takes and returns customer items and opens the shop with E, keeps
 * the held-item model in step, and places or takes items at "Descarregar_Carga" tables through a
 * 1-unit raycast. It carries and places structures with M and builds floors on "posChao" areas
 * from three cements. Each item transfer instantiates a copy, copies its fields and clears the
 * source reference. carryingObjects is the shared flag that gates pickups.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour
{
    public float rotationSpeed = 10f; // Velocidade de rotação
    /// <summary>
    /// Set in Awake; NPCController reads it to find the player's layer.
    /// </summary>
    public static Player player;
    public Animator animator;
    /// <summary>
    /// Units per second, doubled while LeftShift is held.
    /// </summary>
    public int speed;
    /// <summary>
    /// Facing set from the last nonzero movement and approached by Slerp in MovimentoInputAxis.
    /// </summary>
    private Quaternion targetRotation;
    public Transform transfMaoDireita;
    /// <summary>
    /// While true, the hammer animation plays and a hammer copy is kept as the right hand's second
    /// child.
    /// </summary>
    public bool darMarretada;
    /// <summary>
    /// True while holding an item or a structure; it blocks taking from customers or tables and
    /// picking up structures.
    /// </summary>
    public bool carryingObjects;
    /// <summary>
    /// Parent of the copied Item object; itemPrefab3D holds the model shown for it.
    /// </summary>
    public Transform transfItemNaMao;
    public Transform itemPrefab3D;
    public Item itemNaMao;
    /// <summary>
    /// Parent of a structure being carried.
    /// </summary>
    public Transform estruturaPrefab;
    public float proximityRadius = 3f; // Define o raio de proximidade
    [Header("Identifica proximidade de NPC")]
    public GameObject nearestNPC; // Armazena o NPC mais próximo
    public GameObject iconeExclamacao;
    [Header("Identifica mesa com objetos")]
    public float interactDistance = 2f; // Distância máxima para identificar a mesa
    
    public GameObject mensagemPegarOuDepositarItem;
    public GameObject pegar_item_aperte_E;
    [Header("Construcao")]
    public bool posicionarEstrutura;
    [Header("Ray Cast")]
    public Transform ponto1RayCast;
    

    void Awake()
    {
        player = this;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        
        Vector3 movement = new Vector3(0, 0, 0);
        // When blocked, movement stays zero, so the walk animation is switched off.
        if (!BloquearMovimentos())
        {
            movement = MovimentoInputAxis();
            Animacoes(movement);
        }
        Animacoes(movement);
        IdentificarNPC_Proximo();
        CarregarObjeto();
        DepositarCarga();
        MoverEstrutura();
        ManterRotacaoEstruturaNaMao();


        VerificaAreaConstrucao();
    }

    

    /// <summary>
    /// Returns this frame's displacement. Both axes are negated before normalising, so diagonal
    /// input is no faster. Example: speed 4 at 0.02 s per frame gives 0.08 units, or 0.16 with
    /// Shift; with no input the vector stays zero.
    /// </summary>
    Vector3 MovimentoInputAxis()
    {
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        Vector3 movement = new Vector3(-x, 0, -z);
        movement.Normalize();

        if (Input.GetKey(KeyCode.LeftShift))
        {
            movement *= speed * 2 * Time.deltaTime;
        }
        else
        {
            movement *= speed * Time.deltaTime;
        }

        
        // The GameObject must have a Rigidbody, which MovePosition moves.
        GetComponent<Rigidbody>().MovePosition(transform.position + movement);

        // Interpola a rotação suavemente
        if (transform.rotation != targetRotation)
        {
            // The Slerp fraction is rotationSpeed × deltaTime, e.g. 10 × 0.02 covers 20% of the
            // remaining angle per frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }

        return movement;
    }
    void Animacoes(Vector3 movement)
    {
        // Atualiza a animação de andar
        if (movement.magnitude > 0)
        {
            // targetRotation changes only while moving, so the player keeps its last facing when
            // idle.
            targetRotation = Quaternion.LookRotation(movement);
            animator.SetBool("isWalking", true);
        }
        else
        {
            animator.SetBool("isWalking", false);
        }


        if (darMarretada)
        {
            animator.SetBool("hit marreta", true);

            // The hand is expected to hold one child already; the hammer is added only when that
            // is the sole child, so only one copy exists.
            if(transfMaoDireita.childCount == 1)
            {
                Instantiate(GameController.gameController.marreta, transfMaoDireita);
            }
        }
        else
        {
            animator.SetBool("hit marreta", false);

            


            if(transfMaoDireita.childCount > 1)
            {
                Destroy(transfMaoDireita.GetChild(1).gameObject);

            }
        }

        animator.SetBool("carrying objects", carryingObjects);
    }
    
    /// <summary>
    /// On E, takes or returns a customer's item. Taking needs the customer to hold an item, free
    /// hands and an unfinished mission. It copies the item under transfItemNaMao, flags
    /// emAtendimento to pause the customer's patience, and clears the customer's item so its model
    /// is removed. Returning needs a held item and an empty customer, and copies it into
    /// slotItemMao.
    /// </summary>
    void PegarEDevolverObjetosNPC(NPCController npcController)
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if(npcController.item != null && !carryingObjects && !npcController.missaoCumprida)
            {
                // Instantiate is followed by an explicit copy of every field and the shared
                // material onto the new Item.
                var g = Instantiate(npcController.item.gameObject, transfItemNaMao);
                g.name = npcController.item.itemName;
                var novoItem = g.GetComponent<Item>();

                npcController.emAtendimento = true;

                novoItem.itemName = npcController.item.itemName;
                novoItem.prefab3dNormal = npcController.item.prefab3dNormal;
                novoItem.prefab3dBroken = npcController.item.prefab3dBroken;
                novoItem.porcentagemReparo = npcController.item.porcentagemReparo;
                novoItem.precoCompra = npcController.item.precoCompra;
                novoItem.precoVenda = npcController.item.precoVenda;
                novoItem.precoReparo = npcController.item.precoReparo;
                novoItem.isBroken = npcController.item.isBroken;
                novoItem.isPolished = npcController.item.isPolished;
                novoItem.isPainted = npcController.item.isPainted;
                novoItem.descricao = npcController.item.descricao;
                novoItem.GetComponent<MeshRenderer>().sharedMaterial = npcController.item.GetComponent<MeshRenderer>().sharedMaterial;
                

                itemNaMao = novoItem;
                // Clearing the customer's reference makes NPCController.CarregarObjeto destroy its
                // displayed model.
                npcController.item = null;
            }
            else if(itemNaMao != null && npcController.item == null)
            {
                

                var g = Instantiate(itemNaMao.gameObject, npcController.slotItemMao);
                npcController.item = g.GetComponent<Item>();

                npcController.item.itemName = itemNaMao.itemName;
                npcController.item.prefab3dNormal = itemNaMao.prefab3dNormal;
                npcController.item.prefab3dBroken = itemNaMao.prefab3dBroken;
                npcController.item.porcentagemReparo = itemNaMao.porcentagemReparo;
                npcController.item.precoCompra = itemNaMao.precoCompra;
                npcController.item.precoVenda = itemNaMao.precoVenda;
                npcController.item.precoReparo = itemNaMao.precoReparo;
                npcController.item.isBroken = itemNaMao.isBroken;
                npcController.item.isPolished = itemNaMao.isPolished;
                npcController.item.isPainted = itemNaMao.isPainted;
                npcController.item.descricao = itemNaMao.descricao;
                npcController.item.gameObject.GetComponent<MeshRenderer>().sharedMaterial = itemNaMao.GetComponent<MeshRenderer>().sharedMaterial;
                // Clearing emAtendimento resumes the patience clock. If the item is still broken,
                // the customer goes on waiting and no payment happens.
                npcController.emAtendimento = false;
                npcController.item.itemName = itemNaMao.itemName;
                // With itemNaMao null, CarregarObjeto removes the hand model on this frame's later
                // call.
                itemNaMao = null;

                
                


            }
        }
    }

    /// <summary>
    /// Scans a proximityRadius sphere one unit ahead and up. An "NPC" collider is expected on a
    /// child, with NPCController on its parent. The first customer found ends the scan, while a
    /// shopkeeper does not stop it.
    /// </summary>
    void IdentificarNPC_Proximo()
    {
        var colliders = Physics.OverlapSphere(transform.position + transform.forward + transform.up, proximityRadius);

        foreach (var hitCollider in colliders)
        {
            if (hitCollider.CompareTag("NPC"))
            {
                var npcController = hitCollider.gameObject.transform.parent.GetComponent<NPCController>();
                if (npcController != null)
                {
                    nearestNPC = npcController.gameObject;
                    if(npcController.tipoNPC == GameController.tipoNPC.Cliente)
                    {

                    
                        if (npcController.item != null)
                        {
                            if (!npcController.missaoCumprida)
                            {
                                GameController.gameController.EnviarMensagemRegra("Atender cliente aperte E");
                            }
                        }
                        if(itemNaMao != null)
                        {
                            GameController.gameController.EnviarMensagemRegra("Devolver ao cliente aperte E");
                        }

                        PegarEDevolverObjetosNPC(npcController);
                        return; // Para depois de encontrar o primeiro cliente
                    }
                    else if(npcController.tipoNPC == GameController.tipoNPC.Lojista)
                    {
                        // The prompt is skipped while the shop window is open; E opens it.
                        if (!GameController.gameController.UILojaTiozao.activeSelf)
                        {
                            GameController.gameController.EnviarMensagemRegra("Aperte E para ver os itens da loja");
                        }
                        
                        if (Input.GetKeyDown(KeyCode.E))
                        {
                            GameController.gameController.UILojaTiozao.SetActive(true);
                        }
                    }
                    
                }
            }
            else
            {
                // Any non-NPC collider in the list clears nearestNPC, so its final value depends
                // on the order of the colliders.
                nearestNPC = null;
            }
        }
        
    }

    /// <summary>
    /// Keeps the hand and model holders in step with itemNaMao. carryingObjects is cleared here
    /// only when a hand child exists, so a carried structure, which has no item, keeps the flag
    /// set.
    /// </summary>
    void CarregarObjeto()
    {
        if(itemNaMao == null)
        {
            if (transfItemNaMao.childCount > 0)
            {
                carryingObjects = false;
                Destroy(transfItemNaMao.GetChild(0).gameObject);
            }
            
            
            if (itemPrefab3D.childCount > 0)
            {
                Destroy(itemPrefab3D.GetChild(0).gameObject);
            }
        }
        else
        {
            carryingObjects = true;
            if(itemNaMao != null)
            {
                // The model is built once per empty holder and named after the item.
                if (itemPrefab3D.childCount == 0)
                {
                    if (itemNaMao.isBroken)
                    {
                        var prefab = itemNaMao.prefab3dBroken;
                        var obj = Instantiate(prefab, itemPrefab3D);
                        var g = obj.GetComponent<MeshRenderer>();
                        
                        g.sharedMaterial = itemNaMao.GetComponent<MeshRenderer>().sharedMaterial;

                        obj.name = itemNaMao.itemName;
                    }
                    else
                    {
                        var prefab = itemNaMao.prefab3dNormal;
                        var obj = Instantiate(prefab, itemPrefab3D);
                        var g = obj.GetComponent<MeshRenderer>();
                        g.sharedMaterial = itemNaMao.GetComponent<MeshRenderer>().sharedMaterial;
                        obj.name = itemNaMao.itemName;
                    }
                }
            }
            
            
        }

    }
    
    /// <summary>
    /// Table exchange through a 1-unit raycast from ponto1RayCast. A collider tagged
    /// "Descarregar_Carga" must carry DescarregarCarga. With an empty table and a held item, E
    /// places a copy. With a full table and free hands, E takes one.
    /// </summary>
    void DepositarCarga()
    {
        RaycastHit hit;

        if (Physics.Raycast(ponto1RayCast.position, ponto1RayCast.forward, out hit, 1.0f)){
            if (hit.collider.CompareTag("Descarregar_Carga"))
            {
                var descarregarCarga = hit.collider.GetComponent<DescarregarCarga>();
                if(descarregarCarga.item == null && itemNaMao != null)
                {
                    GameController.gameController.EnviarMensagemRegra("Colocar item aperte E");

                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        var g = Instantiate(itemNaMao.gameObject, descarregarCarga.transfItemMesa);

                        g.name = itemNaMao.itemName;
                        var novoItem = g.GetComponent<Item>();

                        novoItem.itemName = itemNaMao.itemName;
                        novoItem.prefab3dNormal = itemNaMao.prefab3dNormal;
                        novoItem.prefab3dBroken = itemNaMao.prefab3dBroken;
                        novoItem.porcentagemReparo = itemNaMao.porcentagemReparo;
                        novoItem.precoCompra = itemNaMao.precoCompra;
                        novoItem.precoVenda = itemNaMao.precoVenda;
                        novoItem.precoReparo = itemNaMao.precoReparo;
                        novoItem.isBroken = itemNaMao.isBroken;
                        novoItem.isPolished = itemNaMao.isPolished;
                        novoItem.isPainted = itemNaMao.isPainted;
                        novoItem.descricao = itemNaMao.descricao;
                        

                        // The material is cloned, so the table copy gets its own material instance
                        // instead of sharing the held item's.
                        var meuMaterial = Instantiate(itemNaMao.GetComponent<MeshRenderer>().sharedMaterial);
                        novoItem.gameObject.GetComponent<MeshRenderer>().sharedMaterial = meuMaterial;

                        descarregarCarga.item = novoItem;
                        carryingObjects = false;
                        itemNaMao = null;

                        // When the structure inventory is open, placing an item refreshes the task
                        // list and shows the needed-resources panel.
                        if (Inventario.inventario.abrirInventarioEstrutura)
                        {
                            Inventario.inventario.UIMostraTarefas();
                            Inventario.inventario.CanvasRecursosNecessarios.SetActive(true);
                        }
                        
                        

                    }
                }
                else if (descarregarCarga.item != null && !carryingObjects)
                {
                    var itemMesa = descarregarCarga.item;
                    
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        var obj = Instantiate(itemMesa.gameObject, transfItemNaMao);
                        var novoItem = obj.GetComponent<Item>();

                        novoItem.itemName = itemMesa.itemName;
                        novoItem.prefab3dNormal = itemMesa.prefab3dNormal;
                        novoItem.prefab3dBroken = itemMesa.prefab3dBroken;
                        novoItem.porcentagemReparo = itemMesa.porcentagemReparo;
                        novoItem.precoCompra = itemMesa.precoCompra;
                        novoItem.precoVenda = itemMesa.precoVenda;
                        novoItem.precoReparo = itemMesa.precoReparo;
                        novoItem.isBroken = itemMesa.isBroken;
                        novoItem.isPolished = itemMesa.isPolished;
                        novoItem.isPainted = itemMesa.isPainted;
                        novoItem.descricao = itemMesa.descricao;


                        // The material is cloned here as well, giving the held copy its own
                        // instance.
                        var meuMaterial = Instantiate(itemMesa.GetComponent<MeshRenderer>().sharedMaterial);
                        novoItem.gameObject.GetComponent<MeshRenderer>().sharedMaterial = meuMaterial;

                        itemNaMao = novoItem;
                        descarregarCarga.item = null;
                        
                        Inventario.inventario.CanvasRecursosNecessarios.SetActive(false);

                        carryingObjects = true;

                    }
                }
            }
        }
    }
    /// <summary>
    /// Structure carrying. When the ray hits an Estrutura and the hands are free, M parents it
    /// under estruturaPrefab. Placing only happens on frames where the ray hits nothing. The
    /// Construcao is read from the first child of slotPrefabEstrutura and must report espacoOK and
    /// a posEstrutura.
    /// </summary>
    void MoverEstrutura()
    {
        RaycastHit hit;

        if (Physics.Raycast(ponto1RayCast.position, ponto1RayCast.forward, out hit, 1.0f))
        {
            if (hit.collider.GetComponent<Estrutura>() && !carryingObjects)
            {

                GameController.gameController.EnviarMensagemMoverEstrutura("Aperte M para mover " + hit.collider.GetComponent<Estrutura>().nomeEstrutura);
                if (Input.GetKeyDown(KeyCode.M))
                {
                    carryingObjects = true;
                    posicionarEstrutura = true;
                    var estrutura = hit.collider.transform.GetComponent<Estrutura>();
                    estrutura.gameObject.transform.SetParent(estruturaPrefab);
                    // Fixed carry offset below and ahead of estruturaPrefab.
                    estrutura.gameObject.transform.localPosition = new Vector3(0, -0.6f, 0.25f);

                    estrutura.movendoEstrutura = true;
                }
            }

        }
        else
        {
            if(carryingObjects && posicionarEstrutura)
            {
                var estrutura = estruturaPrefab.GetChild(0).GetComponent<Estrutura>();
                var prefabEstrutura = estrutura.slotPrefabEstrutura.GetChild(0).GetComponent<Construcao>();
                
                
                // With no Construcao preview, M placement is skipped for this frame.
                if(prefabEstrutura == null)
                {
                    return;
                }

                if (Input.GetKeyDown(KeyCode.M))
                {
                    if (prefabEstrutura.espacoOK && prefabEstrutura.posEstrutura != null)
                    {


                        carryingObjects = false;
                        posicionarEstrutura = false;
                        // Local position and rotation are reset before unparenting; the world
                        // position is then taken from posEstrutura.
                        estrutura.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                        estrutura.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);

                        estrutura.gameObject.transform.SetParent(null);
                        estrutura.transform.position = prefabEstrutura.posEstrutura.position;
                        estrutura.movendoEstrutura = false;
                    }

                }
                else
                {

                    if(estruturaPrefab.childCount > 0)
                    {
                        if (prefabEstrutura.espacoOK)
                        {
                            GameController.gameController.EnviarMensagemMoverEstrutura("Aperte M para posicionar " + estrutura.nomeEstrutura);
                        }
                        
                    }
                    
                }
            }
        }
    }
    /// <summary>
    /// Forces the carried structure's world rotation to zero each frame, so it does not turn with
    /// the player.
    /// </summary>
    void ManterRotacaoEstruturaNaMao()
    {
        if (estruturaPrefab.childCount > 0 && estruturaPrefab.GetChild(0).GetComponent<Estrutura>() != null)
        {

            estruturaPrefab.GetChild(0).GetComponent<Estrutura>().transform.eulerAngles = new Vector3(0, 0, 0);


        }
    }

    bool BloquearMovimentos()
    {
        // Needs an Inventario on the same GameObject.
        if (GetComponent<Inventario>().abrirInventarioPlayer)
        {
            return true;
        }

        return false;
    }

    
    /// <summary>
    /// For each "posChao" area in range with free hands, the children count as deposited cements.
    /// Example: one child gives 3 - 1 = 2 still needed. At zero, E replaces the children with
    /// GOChao and removes the area's BoxCollider.
    /// </summary>
    void VerificaAreaConstrucao()
    {
        var colliders = Physics.OverlapSphere(transform.position + transform.forward + transform.up, proximityRadius);

        foreach (var hitCollider in colliders)
        {
            if (hitCollider.CompareTag("posChao") && !carryingObjects)
            {
                var cimentosNecessario = 3 - hitCollider.transform.childCount;
                
                if (cimentosNecessario == 0)
                {
                    GameController.gameController.EnviarMensagemRegra("pressione E para construir");
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        // Destroy takes effect at frame end, so childCount stays fixed during the
                        // loop and every child is removed.
                        for (int i = 0; i < hitCollider.transform.childCount; i++)
                        {
                            Destroy(hitCollider.transform.GetChild(i).gameObject);
                        }

                        Instantiate(GameController.gameController.GOChao, hitCollider.transform);

                        Destroy(hitCollider.GetComponent<BoxCollider>());

                    }
                }
                else
                {
                    GameController.gameController.EnviarMensagemRegra($"Area disponivel: deposite {cimentosNecessario} cimentos para construir");
                    
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        
                        // The cement Item read from the first child of PrefabCimento is used to
                        // look it up in the player inventory.
                        var cimento = GameController.gameController.PrefabCimento.transform.GetChild(0).GetComponent<Item>();

                        if (Inventario.inventario.VerificaSeContemRecursoInventarioPlayer(cimento, out int? indiceLugarNoSlots))
                        {
                            Inventario.inventario.RemoverRecursoInventarioPlayer(cimento, 1);

                            

                            // The new cement is the last child; it is lifted by (childCount - 1) ×
                            // 0.22, so the second sits at 0.22 and the third at 0.44.
                            var cimentoObj = Instantiate(GameController.gameController.PrefabCimento, hitCollider.transform);
                            // Disables ItemColetavel on the deposited cement.
                            cimentoObj.GetComponent<ItemColetavel>().enabled = false;
                            if(hitCollider.transform.childCount > 1)
                            {
                                cimentoObj.transform.localPosition = new Vector3(0, (hitCollider.transform.childCount - 1) * 0.22f, 0);
                            }
                            
                        }
                        else
                        {
                            GameController.gameController.EnviarMensagemEvento("Voce não possui cimento para construir",Color.gray);
                        }
                        

                    }
                }
                
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Matches the sphere used by IdentificarNPC_Proximo and VerificaAreaConstrucao.
        Gizmos.DrawWireSphere(transform.position + transform.forward + transform.up, proximityRadius);

        Gizmos.color = Color.green;
        // The unit-length ray matches the 1-unit raycast distance.
        Gizmos.DrawRay(ponto1RayCast.position, ponto1RayCast.forward );

        Gizmos.color = Color.blue;
        Gizmos.DrawRay(transform.position + transform.forward / 2 + transform.up / 4, transform.forward / 2);
    }
}
