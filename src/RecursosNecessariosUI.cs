/*
 * One resource a repair needs; Reparo sums custoCompra into its reward.
 */
using UnityEngine;

public class RecursosNecessariosUI : MonoBehaviour
{
    public GameController.Recurso tipoRecurso;
    public int quantidade;
    public bool concluido;
    public int custoCompra;
}
