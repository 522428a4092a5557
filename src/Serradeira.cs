/*
 * Plays a sawing animation and, when it finishes, turns one branch in the linked structure into
 * one wood item. Setting ativarSerras starts the main animator and clears boolAnimacaoTerminou.
 * The public blade methods switch the two blade animators on and off. TerminouDeCortar then runs
 * on the animated child: it stops the main animator and calls the parent's Serradeira, which owns
 * estrutura, to convert the items and set the flag back to true. The conversion clears both
 * inventory selections.
 */
using System.Collections.Generic;
using UnityEngine;

public class Serradeira : MonoBehaviour
{
    /// <summary>
    /// Only read by ConverteGalhoEmMadeira, so it must be set on the Serradeira whose child calls
    /// TerminouDeCortar.
    /// </summary>
    public Estrutura estrutura;
    public bool ativarSerras;
    /// <summary>
    /// Picks where the animators live. When true, the animated model is the first child, with its
    /// blades at that child's indices 4 and 5. Otherwise the animators are on this object and its
    /// own children 4 and 5.
    /// </summary>
    public bool boolSerradeiraRoot;
    private Animator animatorPrincipal;
    private Animator animatorLaminaDir;
    private Animator animatorLaminaEsq;
    public bool boolAnimacaoTerminou;
    void Start()
    {
        // Starts true, so the machine reads as idle before its first cut.
        boolAnimacaoTerminou = true;
        if (boolSerradeiraRoot)
        {
            animatorPrincipal = transform.GetChild(0).GetComponent<Animator>();
            animatorLaminaDir = transform.GetChild(0).GetChild(4).GetComponent<Animator>();
            animatorLaminaEsq = transform.GetChild(0).GetChild(5).GetComponent<Animator>();
        }
        else
        {
            animatorPrincipal = GetComponent<Animator>();
            animatorLaminaDir = transform.GetChild(4).GetComponent<Animator>();
            animatorLaminaEsq = transform.GetChild(5).GetComponent<Animator>();
        }
    }
    void Update()
    {
        // One-shot request: the flag is cleared at once, so the animator is enabled a single time
        // for each request.
        if(ativarSerras)
        {
            ativarSerras = false;
            animatorPrincipal.enabled = true;
            boolAnimacaoTerminou = false;
        }
    }
    public void AtivarLaminaDir()
    {
        animatorLaminaDir.enabled = true;
    }
    public void DesativarLaminaDir()
    {
        animatorLaminaDir.enabled = false;
    }
    public void AtivarLaminaEsq()
    {
        animatorLaminaEsq.enabled = true;
    }
    public void DesativarLaminaEsq()
    {
        animatorLaminaEsq.enabled = false;
    }
    /// <summary>
    /// Disabling the main animator stops the machine after one cut. The conversion and the finished
    /// flag belong to the parent Serradeira, so the parent must have that component.
    /// </summary>
    public void TerminouDeCortar()
    {
        animatorPrincipal.enabled = false;
        transform.parent.GetComponent<Serradeira>().ConverteGalhoEmMadeira();
        transform.parent.GetComponent<Serradeira>().boolAnimacaoTerminou = true;
    }
    void ConverteGalhoEmMadeira()
    {
        // Filled by VerificaSeContemRecursoEstrutura with the index of an existing wood entry.
        int? posicaoItem;
        // Only the first branch stack is used, because of the break. The Remove inside the loop is
        // followed straight away by that break, so enumeration does not go on over the changed
        // list.
        foreach(Item item in estrutura.listaItens)
        {
            if(item.GetComponent<Recurso>() && item.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.Galho)
            {
                item.quantidade -= 1;
                if(item.slotInventarioUI != null)
                {
                    item.slotInventarioUI.textQtd.text = item.quantidade.ToString();
                }
                // An emptied stack loses its UI slot and its item object, and leaves the list.
                if(item.quantidade == 0)
                {
                    if(item.slotInventarioUI != null)
                    {
                        Destroy(item.slotInventarioUI.gameObject);
                    }
                    
                    Destroy(item.gameObject);
                    estrutura.listaItens.Remove(item);
                }
                Inventario.inventario.slotSelecionadoEstrutura = null;
                Inventario.inventario.slotSelecionado = null;
                break;
            }
        }
        // One wood is added whether or not a branch was found. An existing stack is incremented;
        // its UI text is refreshed only while this saw's structure inventory is open.
        if(estrutura.VerificaSeContemRecursoEstrutura(GameController.Recurso.Madeira, out posicaoItem))
        {
            estrutura.listaItens[posicaoItem.Value].quantidade += 1;
            if(Inventario.inventario.abrirInventarioEstrutura && Inventario.inventario.estrutura == estrutura)
            {
                estrutura.listaItens[posicaoItem.Value].slotInventarioUI.textQtd.text = estrutura.listaItens[posicaoItem.Value].quantidade.ToString();
            }
        }
        else
        {
            // Parenting under transfInventario keeps the children in step with the list, which
            // SlotInventarioUI walks to turn a clicked slot into an index.
            GameObject GOmadeira = Instantiate(GameController.gameController.GOItemMadeira, estrutura.transfInventario);
            estrutura.listaItens.Add(GOmadeira.GetComponent<Item>());

            if (Inventario.inventario.abrirInventarioEstrutura && Inventario.inventario.estrutura == estrutura)
            {
                // The UI slot is built only while the panel is open. Item and slot are linked both
                // ways, and btnUIEstrutura marks it as a structure slot.
                GameObject slotUIInventario = Instantiate(GameController.gameController.slotInventarioUIPrefab, Inventario.inventario.contentEstrutura);
                slotUIInventario.GetComponent<SlotInventarioUI>().item = GOmadeira.GetComponent<Item>();
                slotUIInventario.GetComponent<SlotInventarioUI>().image.sprite = GOmadeira.GetComponent<Item>().sprite;
                slotUIInventario.GetComponent<SlotInventarioUI>().textQtd.text = GOmadeira.GetComponent<Item>().quantidade.ToString();
                slotUIInventario.GetComponent<SlotInventarioUI>().inventario = Inventario.inventario;
                slotUIInventario.GetComponent<SlotInventarioUI>().btnUIEstrutura = true;
                GOmadeira.GetComponent<Item>().slotInventarioUI = slotUIInventario.GetComponent<SlotInventarioUI>();
            }
        }
        Inventario.inventario.slotSelecionadoEstrutura = null;
        Inventario.inventario.slotSelecionado = null;
    }
    /// <summary>
    /// True once normalizedTime of the current layer-0 state reaches 1, meaning it has played
    /// through at least once; 1.3 would be one loop plus 30%. Every call also logs the value.
    /// </summary>
    public bool VerificaSeAnimacaoTerminou()
    {
        AnimatorStateInfo animatorInfo;
        animatorInfo = animatorPrincipal.GetCurrentAnimatorStateInfo(0);
        print("stateInfo.normalizedTime " + animatorInfo.normalizedTime);
        if(animatorInfo.normalizedTime >= 1)
        {
            return true;
        }
        return false;
    }
}
