/*
 * Fades an object while the player is near it. Every frame a sphere overlap on the player's layer
 * decides playerProximo. A timer that serves as the alpha value goes down with deltaTime toward
 * valorMinimoEsmaecimento while the player is near. It climbs back toward 1 when the player is
 * away. The value is then written into the material's _BaseColor alpha.
 */
using UnityEngine;

public class EsmaecerObjeto : MonoBehaviour
{
    public bool playerProximo;
    public int raioDeteccao;
    public float valorMinimoEsmaecimento;

    public Material material;
    public Collider[] hitColliders;
    /// <summary>
    /// Starts at 0, so with no player near the object fades in from fully transparent over its
    /// first second.
    /// </summary>
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        // This is the shared material, so every renderer using it fades together.
        material = GetComponent<MeshRenderer>().sharedMaterial;
    }

    // Update is called once per frame
    void Update()
    {
        VerificaPlayerProximo();
        EsmaecerMaterial(timer);
    }
    private void VerificaPlayerProximo()
    {
        // The mask holds only the player's layer, so any collider on that layer within
        // raioDeteccao counts as the player being near.
        int camadaPlayer = 1 << Player.player.gameObject.layer;
        hitColliders = Physics.OverlapSphere(transform.position, raioDeteccao, layerMask: camadaPlayer);
        if (hitColliders.Length > 0)
        {
            playerProximo = true;
        }
        else
        {
            playerProximo = false;
        }

        if (playerProximo)
        {
            // For example, with a floor of 0.3 and a start of 1, the alpha reaches 0.3 after 0.7 s
            // and then stays there.
            timer -= Time.deltaTime;
            if (timer <= valorMinimoEsmaecimento)
            {
                timer = valorMinimoEsmaecimento;
            }
        }
        else
        {
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                timer = 1;
            }
        }
    }

    private void EsmaecerMaterial(float valorAlpha)
    {
        Color corAtual = material.color;
        // Only alpha changes. RGB is taken from the material's current color.
        corAtual = new Color(corAtual.r, corAtual.g, corAtual.b, valorAlpha);
        material.SetColor("_BaseColor", corAtual);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, raioDeteccao);
    }

}
