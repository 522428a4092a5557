/*
 * Keeps the 3D display of a structure's single held Item in step with that item. When item is
 * cleared, the shown model and the table child are destroyed. When an item is present and nothing
 * is shown, the broken or normal prefab is created with the item's material. Bancada depends on
 * this: it destroys the broken model after a repair, and the normal one appears on the next frame.
 * Mouse enter and exit set the hover flag, and leaving also closes the right-click menu.
 */
using UnityEngine;
using static GameController;

public class DescarregarCarga : MonoBehaviour
{
    public float speed = 1f;
    public float hoverHeight = 1f;
    public Item item;
    public Transform transfItemMesa;
    public Transform itemPrefab3D;
    public Transform Canvastarget;
    public bool hoverMouse;
    private Vector3 originalPosition;
    private bool isMouseOver;

    void Start()
    {
        // This position is the resting point that the hover movement returns to.
        originalPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        ManterObjetoItem();
    }

    private void ManterObjetoItem()
    {
        if (item == null)
        {
            // Both cleanups depend on itemPrefab3D being assigned, so transfItemMesa is not
            // cleared without it.
            if (itemPrefab3D != null)
            {
                if (itemPrefab3D.childCount > 0)
                {
                    Destroy(itemPrefab3D.GetChild(0).gameObject);
                }
                if (transfItemMesa.childCount > 0)
                {
                    Destroy(transfItemMesa.GetChild(0).gameObject);
                }
            }
        }
        else
        {
            // A model is only created into an empty holder, so it is built once and replaced only
            // after something destroys it.
            if (itemPrefab3D.childCount == 0)
            {
                if (item.isBroken)
                {
                    GameObject prefabObjeto = Instantiate(item.prefab3dBroken, itemPrefab3D);
                    // Assigning sharedMaterial makes the model use the same material asset as the
                    // item, not a copy.
                    prefabObjeto.GetComponent<MeshRenderer>().sharedMaterial = item.GetComponent<MeshRenderer>().sharedMaterial;
                }
                else
                {
                    GameObject prefabObjeto = Instantiate(item.prefab3dNormal, itemPrefab3D);
                    prefabObjeto.GetComponent<MeshRenderer>().sharedMaterial = item.GetComponent<MeshRenderer>().sharedMaterial;
                }
            }
        }
    }

    private void DestacarEstruturaEmHoverMouse()
    {
        if (isMouseOver)
        {
            // Calcula a posição alvo destacada acima da posição original
            Vector3 targetPosition = new Vector3(originalPosition.x, originalPosition.y + hoverHeight, originalPosition.z);

            // Interpola a posição atual do objeto em direção à posição alvo
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * speed);
        }
        else
        {
            // Interpola a posição atual do objeto de volta para a posição original
            transform.position = Vector3.Lerp(transform.position, originalPosition, Time.deltaTime * speed);
        }
    }

    private void OnMouseEnter()
    {
        // Only sets the flag. Movement happens in DestacarEstruturaEmHoverMouse when that method
        // runs.
        isMouseOver = true;
    }

    private void OnMouseExit()
    {
        isMouseOver = false;
        GameController.gameController.desativarMenuBotaoDireito();
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, 1);
    }

}
