/*
 * A polishing task: Tarefas adds recompensa only when concluido is set.
 */
using UnityEngine;

public class Polimento : MonoBehaviour
{
    public bool concluido;
    public int recompensa;
}
