/*
 * While ligar is set, spins boinaGiratoria by speedRotate degrees per frame. After timeToEnd
 * seconds it polishes the parent structure's DescarregarCarga item: smoothness set to 0.8,
 * isPolished set, the polishing task marked done and the task list refreshed.
 */
using UnityEngine;

public class MaquinaPolir : MonoBehaviour
{
    public Transform boinaGiratoria;
    public bool ligar;
    public int speedRotate;
    private Animator animator;
    public float timeToEnd;
    private float timer;

    private Estrutura estrutura;

    // Start is called before the first frame update
    void Start()
    {
        animator = transform.GetComponent<Animator>();

        estrutura = transform.parent.parent.GetComponent<Estrutura>();
    }

    // Update is called once per frame
    void Update()
    {
        if(ligar)
        {
            boinaGiratoria.localEulerAngles += new Vector3(0, speedRotate , 0);
            timer += Time.deltaTime;
            if(timer >= timeToEnd)
            {
                // The timer and the flag are cleared before polishing, so polishing happens once
                // per cycle.
                timer = 0;
                ligar = false;
                PolirObjeto();
            }
        }

        Animacao();
    }


    void PolirObjeto()
    {
        if(estrutura.GetComponent<DescarregarCarga>().item == null)
        {
            return;
        }
        // As with painting, sharedMaterial affects every object that uses this material.
        estrutura.GetComponent<DescarregarCarga>().item.GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_Smoothness", 0.8f);
        estrutura.GetComponent<DescarregarCarga>().item.isPolished = true;

        if(estrutura.GetComponent<DescarregarCarga>().item.tarefas.tarefaPolimento != null)
        {
            estrutura.GetComponent<DescarregarCarga>().item.tarefas.tarefaPolimento.concluido = true;
        }
        Inventario.inventario.UIMostraTarefas();
    }

    void Animacao()
    {
        // The animator flag mirrors ligar on every frame.
        animator.SetBool("to polish", ligar);
    }
}
