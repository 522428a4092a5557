/*
 * Tags a GameObject with a GameController.Recurso value set in the Inspector.
 */
using UnityEngine;

public class Recurso : MonoBehaviour
{
    public GameController.Recurso tipoRecurso;
    
}
