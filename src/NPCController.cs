/*
 * Runs the per-frame behaviour of the two NPC kinds. A "Cliente" walks forward through the
 * children of TransfRota as waypoints. It then waits past the last one until the Player returns
 * its item unbroken or its patience runs out, walks back to waypoint 0 and destroys itself. While
 * it holds an Item, a matching 3D model is kept under slotItemPrefab3D. The Player takes and
 * returns that Item through the item and emAtendimento fields. A "Lojista" shows a randomly picked
 * line while the player is within 2 units.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class NPCController : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Awake and again in Start, so npc.field and field name the same
    /// state throughout.
    /// </summary>
    [HideInInspector] public NPCController npc;
    public GameController.tipoNPC tipoNPC;
    private float moveSpeed = 2f; // Velocidade de movimento
    private float idleTime = 1f; // Tempo de espera entre os movimentos
    /// <summary>
    /// Bounds on X and Z for the random targets chosen by MovimentoAleatorio.
    /// </summary>
    private float minAreaX = -5f, maxAreaX = 5f, minAreaZ = -5f, maxAreaZ = 5f;
    /// <summary>
    /// True while walking toward moveTarget; while false, idleTimer counts down before the next
    /// target is chosen.
    /// </summary>
    private bool isMoving;
    private Vector3 moveTarget;
    private float idleTimer;
    /// <summary>
    /// The Item this customer holds. The Player sets it to null when taking it and to a fresh copy
    /// when returning it.
    /// </summary>
    public Item item;
    [HideInInspector] public bool isWalking;
    [HideInInspector] public bool CaraBravo;
    public bool carryingObjects;
    /// <summary>
    /// Set once the index passes the last waypoint; it stops the index advancing and keeps isMoving
    /// false.
    /// </summary>
    private bool aguardar;
    /// <summary>
    /// Set true by the Player while the item is away; EsperarPoucaPaciencia stops adding time while
    /// it is set.
    /// </summary>
    public bool emAtendimento;
    /// <summary>
    /// Set when paid or out of patience; it lets the NPC walk through others and allows destruction
    /// at waypoint 0.
    /// </summary>
    public bool missaoCumprida;
    [Space]
    public Transform TransfRota;
    /// <summary>
    /// Index of the current waypoint among TransfRota's children; it may reach childCount, meaning
    /// "past the end".
    /// </summary>
    private int posTransfDestino;
    private bool voltarTrajeto;
    /// <summary>
    /// Seconds spent blocked or waiting, compared against timeAguardar; it is reset on every
    /// unblocked walking frame.
    /// </summary>
    [HideInInspector] public float updatingAguardar;
    [HideInInspector] public float timeAguardar;
    public Transform slotItemMao;
    public Transform slotItemPrefab3D;
    public Transform transfEmoteFala;
    private float timerFala;
    private bool sorteouFalaAtendimento;
    /// <summary>
    /// Index into falasDeAtendimento, chosen once each time the player comes near.
    /// </summary>
    int intFalaAtendimentoSorteada;
    [Space]
    public List<string> falasDeAtendimento;
    /// <summary>
    /// Seconds during which the shopkeeper line is repeated after the player comes near.
    /// </summary>
    int timeFala = 2;
    private Animator animator;

    void Awake()
    {
        npc = this;
    }
    void Start()
    {
        npc = GetComponent<NPCController>();

        // The Animator is expected on the first child.
        npc.animator = transform.GetChild(0).GetComponent<Animator>();
        // Starting at idleTime makes the first move wait one idle period.
        npc.idleTimer = npc.idleTime;

    }
    
    void Update()
    {
        // Route, repair check, model sync and the angry face run in this order each frame; the
        // repair check can set voltarTrajeto before the next frame's route step.
        if (tipoNPC == GameController.tipoNPC.Cliente)
        {
            RotasNPC();
            AguardarConserto();
            CarregarObjeto();
            MostraCaraBravo();
        }
        if (tipoNPC == GameController.tipoNPC.Lojista)
        {
            Lojista();
        }

        Animacoes();
    }
    void Lojista()
    {
        // Bitmask with only the player's layer bit, so the overlap ignores every other layer.
        var mask = 1 << Player.player.gameObject.layer;

        if (Physics.OverlapSphere(this.transform.position, 2, mask).Length != 0)
        {
            timerFala += Time.deltaTime;
            
            // The line is sent every frame for the first 2 seconds only; it stays silent after
            // that until the player leaves the radius, which resets the timer and the pick.
            if(timerFala <= timeFala)
            {
                if (!sorteouFalaAtendimento)
                {
                    sorteouFalaAtendimento = true;
                    // Integer Random.Range excludes the maximum, giving an index from 0 to
                    // Count-1.
                    intFalaAtendimentoSorteada = Random.Range(0, falasDeAtendimento.Count);
                    
                }
                GameController.gameController.MostrarFalaNPC(falasDeAtendimento[intFalaAtendimentoSorteada], transfEmoteFala);
            }
        }
        else
        {
            timerFala = 0;
            sorteouFalaAtendimento = false;
        }
        
        
    }
    void Animacoes()
    {
        
        
        npc.animator.SetBool("carrying objects", carryingObjects);
        
        npc.animator.SetBool("isWalking", isWalking);
        
        
        
        
    }
    
    /// <summary>
    /// Keeps the held model in step with item. With no item it destroys the first child of each
    /// slot, one per frame. With an item it builds a broken or normal model only while
    /// slotItemPrefab3D is empty, so a change to isBroken shows only after that slot is emptied.
    /// </summary>
    void CarregarObjeto()
    {
        if(item == null)
        {
            carryingObjects = false;

            if (slotItemPrefab3D.childCount > 0)
            {
                Destroy(slotItemPrefab3D.GetChild(0).gameObject);
            }

            if (slotItemMao.childCount > 0)
            {
                Destroy(slotItemMao.GetChild(0).gameObject);
            }
        }
        else
        {
            carryingObjects = true;
            if (slotItemPrefab3D.childCount == 0)
            {
                if (item.isBroken)
                {
                    var prefab = item.prefab3dBroken;
                    var g = Instantiate(prefab, slotItemPrefab3D).GetComponent<MeshRenderer>();

                    // Gives the model the same shared material as the Item, so both share one
                    // colour.
                    g.sharedMaterial = item.GetComponent<MeshRenderer>().sharedMaterial;
                    
                }
                else
                {
                    var prefab = item.prefab3dNormal;
                    var g = Instantiate(prefab, slotItemPrefab3D).GetComponent<MeshRenderer>();
                    
                    g.sharedMaterial = item.GetComponent<MeshRenderer>().sharedMaterial;
                    
                }
            }
        }
        
    }
    /// <summary>
    /// One-shot: shows the angry emote once and clears the flag.
    /// </summary>
    void MostraCaraBravo()
    {
        if (CaraBravo)
        {
            GameController.gameController.MostrarCaraBravo(transfEmoteFala);
            CaraBravo = false;
        }
    }
    /// <summary>
    /// Once the returned item is not broken, it shows the thank-you label every frame. Only the
    /// first time, guarded by missaoCumprida, it pays item.tarefas.recompensaTotal and switches the
    /// route to the return trip.
    /// </summary>
    void AguardarConserto()
    {
        if (item != null)
        {
            if (item.isBroken == false)
            {
                transform.GetChild(1).gameObject.SetActive(true);
                MostrarMensagem("Eba, obrigado!");
                if (!npc.missaoCumprida)
                {
                    npc.missaoCumprida = true;
                    // Restarting idleTimer makes the NPC pause for idleTime before RotasNPC starts
                    // it back.
                    npc.idleTimer = npc.idleTime;
                    npc.aguardar = false;
                    npc.voltarTrajeto = true;
                    GameController.gameController.AddOuSub_DinheiroCarteiraPlayer(item.tarefas.recompensaTotal);

                }
                
                
                
            }
        }
        
        
    }
    /// <summary>
    /// Patience check. Time adds up only while the item is not being served, so an active service
    /// pauses the count without resetting it. On reaching timeAguardar the NPC heads straight for
    /// waypoint 0 with CaraBravo raised.
    /// </summary>
    void EsperarPoucaPaciencia()
    {
        if (!npc.emAtendimento)
        {
            updatingAguardar += Time.deltaTime;
        }
        

        if (updatingAguardar >= timeAguardar)
        {
            npc.missaoCumprida = true;
            npc.voltarTrajeto = true;
            npc.isMoving = true;
            // With the index at 0 and missaoCumprida set, arriving within 1 unit of waypoint 0
            // destroys the NPC in RotasNPC.
            npc.posTransfDestino = 0;
            npc.moveTarget = npc.TransfRota.GetChild(npc.posTransfDestino).position;
            CaraBravo = true;
            
            

        }


    }
    /// <summary>
    /// Waypoint state machine. When idle it counts down, then steps the index forward (or backward
    /// on the return trip). While moving it turns, advances unless blocked, and stops within 1
    /// unit. Example with 3 waypoints: the index goes 1, 2, then 3 == childCount sets aguardar and
    /// starts patience. The return trip goes 2, 1, 0, and at 0 it is destroyed if missaoCumprida is
    /// set.
    /// </summary>
    void RotasNPC()
    {

        if (!npc.isMoving)
        {
            npc.idleTimer -= Time.deltaTime;

            if (npc.idleTimer <= 0)
            {
                
                    if (!npc.voltarTrajeto)
                    {
                        if (!npc.aguardar)
                        {
                            // The first step raises the index from 0 to 1, so child 0 is reached
                            // only on the return trip.
                            npc.posTransfDestino++;
                        }

                        if (!npc.aguardar && npc.posTransfDestino < (npc.TransfRota.childCount))
                        {
                            npc.moveTarget = npc.TransfRota.GetChild(npc.posTransfDestino).position;
                        }

                        if (npc.posTransfDestino == npc.TransfRota.childCount)
                        {
                            npc.aguardar = true;

                            // Because aguardar keeps idleTimer from being reset, idleTimer stays
                            // at or below 0 and this patience check runs every frame while
                            // waiting.
                            EsperarPoucaPaciencia();


                        }
                    }
                    else
                    {

                        // From the waiting state the index drops from childCount to the last
                        // waypoint, so GetChild stays in range.
                        npc.posTransfDestino--;
                        npc.moveTarget = npc.TransfRota.GetChild(npc.posTransfDestino).position;
                        if (npc.posTransfDestino == 0)
                        {
                            npc.voltarTrajeto = false;
                        }

                    }

                    if (!npc.aguardar)
                    {
                        npc.isMoving = true;

                        npc.idleTimer = npc.idleTime;
                    }
                
            }
        }
        else
        {
            
            
            if(transform.position.magnitude > 0)
            {
                // Turns toward the waypoint's X and Z at the NPC's own height, covering 20% of the
                // remaining angle each frame.
                Quaternion toRotation = Quaternion.LookRotation(new Vector3(TransfRota.GetChild(npc.posTransfDestino).transform.position.x, 0, TransfRota.GetChild(npc.posTransfDestino).transform.position.z) - transform.position);

                transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, 0.2f);
            }

            var verifNPCfrente = IdentificaNPCAFrente();

            // An NPC ahead stops the walk, except after missaoCumprida, when the NPC walks through
            // others.
            if (!verifNPCfrente || (missaoCumprida))
            {
                
                transform.position = Vector3.MoveTowards(transform.position, npc.moveTarget, npc.moveSpeed * Time.deltaTime);
                

                npc.isWalking = true;


                updatingAguardar = 0;



            }
            // Being blocked also uses up patience, which can send the NPC home before it reaches
            // the end.
            if (verifNPCfrente)
            {
                npc.isWalking = false;
                EsperarPoucaPaciencia();
                
            }


            // Arrival uses a 1-unit tolerance rather than an exact match.
            if (Vector3.Distance(transform.position, npc.moveTarget) <= 1f)
            {
                npc.idleTimer = npc.idleTime;
                npc.isMoving = false;
                npc.isWalking = false;

                if (npc.missaoCumprida && npc.posTransfDestino == 0)
                {
                    Destroy(this.gameObject);

                }

            }


        }
    }

    /// <summary>
    /// Checks a 0.5-radius sphere centred one unit ahead of and one unit above the NPC for any
    /// collider tagged "NPC".
    /// </summary>
    bool IdentificaNPCAFrente()
    {
        var colliders = Physics.OverlapSphere(transform.position + transform.forward + transform.up, 0.5f);

        foreach (var hitCollider in colliders)
        {
            if (hitCollider.CompareTag("NPC"))
            {

                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Random wandering inside the area bounds. After idleTime it picks a target; if an "NPC"
    /// collider is within 2 units it re-rolls once. It walks until it lands exactly on the target,
    /// which MoveTowards reaches once the remaining distance fits in one step.
    /// </summary>
    void MovimentoAleatorio()
    {
        if (!isMoving)
        {
            idleTimer -= Time.deltaTime;

            if (idleTimer <= 0)
            {
                moveTarget = new Vector3(Random.Range(minAreaX, maxAreaX), transform.position.y, Random.Range(minAreaZ, maxAreaZ));

                var colliders = Physics.OverlapSphere(transform.position, 2);

                foreach (var hitCollider in colliders)
                {
                    if (hitCollider.CompareTag("NPC"))
                    {
                        moveTarget = new Vector3(Random.Range(minAreaX, maxAreaX), transform.position.y, Random.Range(minAreaZ, maxAreaZ));
                        break;
                    }
                }

                isMoving = true;
                idleTimer = idleTime;

            }
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, moveTarget, moveSpeed * Time.deltaTime);

            if (transform.position == moveTarget)
            {

                isMoving = false;
                idleTimer = idleTime;

            }
        }
    }

    /// <summary>
    /// Child 1 is expected to carry a TextMeshPro. The text is set, shown, and hidden one second
    /// later by OcultarMensagem.
    /// </summary>
    void MostrarMensagem(string mensagem)
    {
        // Encontra o componente de texto

        
        TextMeshPro textComponent = transform.GetChild(1).gameObject.GetComponent<TextMeshPro>();

        // Define o texto da mensagem
        if (textComponent != null)
        {
            textComponent.text = mensagem;

            // Mostra a mensagem
            transform.GetChild(1).gameObject.SetActive(true);

            // Inicia a contagem para ocultar a mensagem
            StartCoroutine(OcultarMensagem());

        }
        
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so the hide is delayed if the game is slowed or paused.
    /// </summary>
    IEnumerator OcultarMensagem()
    {
        // Espera 1 segundo
        yield return new WaitForSeconds(1f);

        // Oculta a mensagem
        transform.GetChild(1).gameObject.SetActive(false);
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // Marks the centre used by IdentificaNPCAFrente.
        Gizmos.DrawWireSphere(transform.position + transform.forward + transform.up, 1);
    }

}
