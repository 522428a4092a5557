/*
 * Makes a world pickup. On each frame that a Player-tagged collider is within 1 unit, it shows a
 * prompt; on E it hands its item and quantity to the inventory, posts a message and destroys
 * itself.
 */
using UnityEngine;

public class ItemColetavel : MonoBehaviour
{
    public Item item;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        foreach(Collider hit in Physics.OverlapSphere(transform.position, 1f))
        {
            if(hit.tag == "Player")
            {
                GameController.gameController.EnviarMensagemRegra("Aperte E para coletar " + item.itemName);
                    if(Input.GetKeyDown(KeyCode.E))
                    {
                    // The inventory keeps its own instance or merged count, so this object can be
                    // destroyed right after.
                    Inventario.inventario.AdicionarItemInventarioPlayer(item, item.quantidade);
                    GameController.gameController.EnviarMensagemEvento(string.Format("Coletou {0} {1}",item.quantidade, item.itemName), Color.green);
                        Destroy(gameObject);
                    }
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, 1f);
    }
}
