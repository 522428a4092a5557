/*
 * A repair task whose reward is fixed once, at Start, from its required resources' purchase costs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Reparo : MonoBehaviour
{
    public bool pronto_p_reparar;
    public bool reparado;
    public List<RecursosNecessariosUI> listaRecursosNecessarios;
    public int custoMinimo;
    public int somaCustos;
    public float porcentagemGanho;
    public int recompensa;

    void Start()
    {
        somaCustos = 0;
        for(int i = 0; i < listaRecursosNecessarios.Count; i++)
        {
            somaCustos += listaRecursosNecessarios[i].custoCompra;
        }
        // For example, costs of 10 and 30 with porcentagemGanho 0.5 and custoMinimo 5 give
        // 40*0.5+5 = 25, rounded to the nearest integer.
        recompensa = Mathf.RoundToInt(somaCustos * porcentagemGanho + custoMinimo);
    }
}
