/*
 * Holds the button handlers for the inventory panels, each forwarding to the shared Inventario.
 * The transfer buttons read the selected slot index and fetch the Item at that child position of
 * the matching inventory container. They then pass that Item to the transfer method for the
 * player-to-structure or structure-to-player direction. The close buttons hide the panels, clear
 * their open flags and, as the I and F keys do, destroy the panels' slots and the task list.
 */
using UnityEngine;

public class btnInventario : MonoBehaviour
{
    public Inventario inventario;

    public void TransfereRecurso_p_Estrutura()
    {
        // Nothing is selected, so there is no index to read from.
        if (!inventario.slotSelecionado.HasValue)
        {
            return;
        }

        // The selected value is used as a child index, so an empty container is skipped before
        // GetChild is called.
        if (inventario.transfInventario.childCount > 0)
        {
            inventario.TransferirRecurso_Player_p_Estrutura(inventario.transfInventario.GetChild(inventario.slotSelecionado.Value).GetComponent<Item>());
        }
    }

    public void TransfereRecurso_p_Player()
    {
        if (inventario.slotSelecionadoEstrutura.HasValue)
        {
            if (inventario.estrutura.transfInventario.childCount > 0)
            {
                inventario.TransferirRecurso_Estrutura_p_Player(inventario.estrutura.transfInventario.GetChild(inventario.slotSelecionadoEstrutura.Value).GetComponent<Item>());
            }
        }
        else
        {
            // In this direction a missing selection only logs a message, and no transfer happens.
            print("selecione um slot trouxa");
        }
    }

    public void FecharInventarioPlayer()
    {
        inventario.abrirInventarioPlayer = false;
        inventario.UIInventario.SetActive(false);
        inventario.abrirInventarioEstrutura = false;
        inventario.UIInventarioEstrutura.SetActive(false);
        inventario.ApagarTodosUIContentEstrutura();
        inventario.DestroiTodosTextRecursosNecessarios();
        inventario.CanvasRecursosNecessarios.SetActive(false);
        inventario.DestroiTodosUIContentItensInventarioPlayer();
    }

    public void FecharInventarioEstrutura()
    {
        inventario.abrirInventarioEstrutura = false;
        inventario.UIInventarioEstrutura.SetActive(false);
        // Closing the structure panel always closes the player panel as well.
        FecharInventarioPlayer();
    }
}
