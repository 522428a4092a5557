/*
 * Drives the repair of a broken item on a workbench, one frame at a time. The owning Estrutura
 * turns consertar on only while R is held. Each frame it is on, the item's repair fraction rises
 * and the progress bar is redrawn. When the fraction reaches 1, the item is marked as fixed, the
 * required materials are taken from the structure, the task UI is refreshed and the broken model
 * is destroyed. DescarregarCarga then rebuilds that model from the normal prefab.
 */
using UnityEngine;

public class Bancada : MonoBehaviour
{
    public bool consertar;

    private Estrutura estrutura;
    private void Start()
    {
        // Expects the grandparent to carry the Estrutura, that is, this component sits on the
        // model placed inside the structure's slot.
        estrutura = transform.parent.parent.GetComponent<Estrutura>();
    }

    // Update is called once per frame
    void Update()
    {
        if (consertar)
        {
            // Both early returns leave darMarretada unchanged, so whatever value it had last frame
            // stays set.
            DescarregarCarga descarregarCarga = estrutura.GetComponent<DescarregarCarga>();
            if (descarregarCarga.item == null)
            {
                return;
            }
            if (!descarregarCarga.item.isBroken)
            {
                return;
            }
            Player.player.darMarretada = true;

            //consertar item
            descarregarCarga.item.porcentagemReparo += 0.005f;
            Inventario.inventario.BarraProgressoReparo(descarregarCarga.Canvastarget, descarregarCarga.item.porcentagemReparo);
            if (descarregarCarga.item.porcentagemReparo >= 1)
            {
                // Clamps any overshoot (for example 1.004) so the stored and displayed value never
                // goes past full.
                descarregarCarga.item.porcentagemReparo = 1f;
                descarregarCarga.item.isBroken = false;
                descarregarCarga.item.tarefas.tarefaReparo.reparado = true;

                estrutura.SubtraiRecursosEstrutura(descarregarCarga.item.tarefas.tarefaReparo.listaRecursosNecessarios);

                //atualiza os materiais na ui da missao sem a necessidade de o jogador ter que mexer no inventario
                Inventario.inventario.UIMostraTarefas();

                // With isBroken now false, removing the broken model makes
                // DescarregarCarga.ManterObjetoItem create the normal prefab on its next Update.
                Destroy(descarregarCarga.itemPrefab3D.GetChild(0).gameObject);
                Player.player.darMarretada = false;
                GameController.gameController.EnviarMensagemEvento("Item reparado!", new Color(160 / 255f, 225 / 255f, 1));
            }

        }
        else
        {
            // Letting go of R also stops the hammer animation flag.
            Player.player.darMarretada = false;
        }

    }
}
