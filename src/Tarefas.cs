/*
 * Adds up the rewards of finished repair, polishing and painting tasks and shows the total in the
 * inventory's reward text.
 */
using UnityEngine;
using TMPro;
public class Tarefas : MonoBehaviour
{
    public Reparo tarefaReparo;
    public Polimento tarefaPolimento;
    public Pintura tarefaPintura;
    public int recompensaTotal;
    void Update()
    {
        
    }

    /// <summary>
    /// A missing or unfinished task counts 0. For example, a repaired reward of 25 plus a painted
    /// 10, with polishing pending, gives 35. Nothing calls this automatically, so it must be run
    /// again after a task changes.
    /// </summary>
    public void CalculaRecompensaTotal()
    {
        int ganhoReparo = 0;
        int ganhoPolimento = 0;
        int ganhoPintura = 0;
        if(tarefaReparo != null && tarefaReparo.reparado)
        {
            ganhoReparo = tarefaReparo.recompensa;
        }
        if(tarefaPolimento != null && tarefaPolimento.concluido)
        {
            ganhoPolimento = tarefaPolimento.recompensa;
        }
        if(tarefaPintura != null && tarefaPintura.concluido)
        {
            ganhoPintura = tarefaPintura.recompensa;
        }
        recompensaTotal = ganhoReparo + ganhoPolimento + ganhoPintura;
        Inventario.inventario.textRecompensaTotal.text = recompensaTotal.ToString();
    }
}
