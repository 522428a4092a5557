/*
 * Records which inventory slot the player picked by finding the item child whose slotInventarioUI
 * points back to this slot. A slot under the structure's content panel sets the structure index,
 * any other slot sets the player index, and the other index is cleared so only one selection is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
public class SlotInventarioUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Button currentButton;
    public Image image;
    public TextMeshProUGUI textQtd;
    public Item item;
    public Inventario inventario;
    public bool btnUIEstrutura;
    public void slotSelec()
    {
        VerificaBotaoSelecionado();
    }
    private void VerificaBotaoSelecionado()
    {
        // The parent decides the panel. The stored index is the child's position under
        // transfInventario, and every child must carry an Item. If no child matches, both
        // selections stay unchanged.
        if (transform.parent.gameObject == inventario.contentEstrutura.gameObject)
        {
            for (int i = 0; i < inventario.estrutura.transfInventario.childCount; i++)
            {
                if (inventario.estrutura.transfInventario.GetChild(i).GetComponent<Item>().slotInventarioUI == this)
                {
                    inventario.slotSelecionadoEstrutura = i;
                    inventario.slotSelecionado = null;
                }
            }
        }
        else
        {
            for (int i = 0; i < inventario.transfInventario.childCount; i++)
            {
                if (inventario.transfInventario.GetChild(i).GetComponent<Item>().slotInventarioUI == this)
                {
                    inventario.slotSelecionado = i;
                    inventario.slotSelecionadoEstrutura = null;
                }
            }
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

}
