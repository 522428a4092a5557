using UnityEngine;

public class Item : MonoBehaviour
{
    public string itemName;
    public Sprite sprite;
    public GameObject prefab3dNormal;
    public GameObject prefab3dBroken;
    public bool isBroken;
    public bool isPainted;
    public bool isPolished;
    public int precoReparo;
    public int precoVenda;
    public int precoCompra;
    public string descricao;

    //Dados para barra de progresso do reparo
    public float porcentagemReparo;

    //------- Sistema de tarefas referente a este item
    public Tarefas tarefas;
    //-------
    public SlotInventarioUI slotInventarioUI;
    public int quantidade;

    void Start()
    {
        
    }

}
