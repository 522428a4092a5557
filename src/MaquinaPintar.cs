/*
 * Runs a timed painting cycle for the item held by the parent structure's DescarregarCarga. Start
 * finds the Estrutura two levels up and the plate at a fixed child path, and registers that plate
 * as the DescarregarCarga's itemPrefab3D. While isPainted is set, the plate turns every frame.
 * After tempoPintura seconds the item is colored, its painting task is marked done and the task
 * list is refreshed, and a coroutine clears the flag half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaquinaPintar : MonoBehaviour
{
    public Estrutura estrutura;
    public bool isPainted;
    public int tempoPintura;
    public Transform slotPrato;
    private float timer;
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = transform.GetComponent<Animator>();

        estrutura = transform.parent.parent.GetComponent<Estrutura>();
        slotPrato = transform.GetChild(4).GetChild(0).GetChild(0);

        // Start expects the structure to have a DescarregarCarga and this exact child hierarchy.
        estrutura.GetComponent<DescarregarCarga>().itemPrefab3D = slotPrato;

    }

    // Update is called once per frame
    void Update()
    {
        if(isPainted)
        {
            timer += Time.deltaTime;
            // Turns one degree per frame, so the spin speed follows the frame rate.
            slotPrato.eulerAngles += new Vector3(0, 1, 0);
            if(timer >= tempoPintura)
            {
                slotPrato.eulerAngles = Vector3.Lerp(slotPrato.eulerAngles, new Vector3(0, 1, 0), 0.1f);
                PintarObjeto();

                //IMPLEMENTA TAREFA DE PINTURA
                if(estrutura.GetComponent<DescarregarCarga>().item != null && estrutura.GetComponent<DescarregarCarga>().item.tarefas.tarefaPintura != null)
                {
                    estrutura.GetComponent<DescarregarCarga>().item.tarefas.tarefaPintura.concluido = true;
                }
                Inventario.inventario.UIMostraTarefas();

                StartCoroutine(timeFinalizar());
            }
        }

        Animacao();
    }

    void Animacao()
    {
        animator.SetBool("to paint", isPainted);
    }
    private IEnumerator timeFinalizar()
    {
        yield return new WaitForSeconds(0.5f);
        timer = 0;
        isPainted = false;
    }


    void PintarObjeto()
    {
        if(estrutura.GetComponent<DescarregarCarga>().item == null)
        {
            return;
        }
        // sharedMaterial changes the material asset itself, so every renderer that uses it takes
        // this color.
        estrutura.GetComponent<DescarregarCarga>().item.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_BaseColor", new Color (0.2135991f, 0.547955f, 0.6037736f, 1));
        estrutura.GetComponent<DescarregarCarga>().item.isPainted = true;
    }

    void AlterarTextura()
    {
        estrutura.GetComponent<DescarregarCarga>().item.GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_BaseMap", GameController.gameController.spriteTeste.texture);
        estrutura.GetComponent<DescarregarCarga>().item.isPainted = true;
    }

}
