/*
 * A painting task: Tarefas adds recompensa only when concluido is set.
 */
using UnityEngine;

public class Pintura : MonoBehaviour
{
    public bool concluido;
    public int recompensa;

}
