/*
 * Declares a MonoBehaviour with public OnClick and Clicando methods whose bodies are empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ReposicionarObjetos : MonoBehaviour
{
    private void Start()
    {
    }

    public void OnClick()
    {
    }

    public void Clicando()
    {
    }

}
