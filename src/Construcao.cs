/*
 * Acts as the placement ghost shown while a structure is being moved. Every frame it checks a
 * roughly unit box around itself and tints the shared ghost material red or blue. It also sets
 * espacoOK to say whether placement is allowed. A short forward ray looks for a "posEstrutura"
 * anchor. Without an anchor the ghost counts as blocked.
 */
using UnityEngine;

public class Construcao : MonoBehaviour
{
    public Material materialFicticio;
    public bool espacoOK;
    public Transform posEstrutura;

    private Collider[] hitColliders;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The area check runs before the anchor ray, so it uses the posEstrutura found on the
        // previous frame.
        VerificaConstrucaoEmArea();
        Identifica_PosEstrutura();
    }

    private void VerificaConstrucaoEmArea()
    {
        //Use the OverlapBox to detect if there are any other colliders within this box area.
        //Use the GameObject's centre and half the size. This creates an invisible box around your GameObject.
        hitColliders = Physics.OverlapBox(transform.position, new Vector3(0.49f, 0.49f, 0.49f));
        foreach (var hitCollider in hitColliders)
        {
            // A single blocking collider, or a missing anchor, ends the loop on red. Otherwise
            // each collider sets blue again. If the box overlaps nothing, the color and espacoOK
            // keep last frame's values.
            if (hitCollider.CompareTag("Descarregar_Carga") || posEstrutura == null)
            {
                // materialFicticio is an asset reference, so the change applies to every renderer
                // that uses this material.
                materialFicticio.color = new Color(1, 0, 0, 0.5f);
                materialFicticio.SetColor("_EmissionColor", Color.red);
                espacoOK = false;
                return;
            }
            materialFicticio.color = new Color(0.357f, 0.702f, 0.867f, 0.5f);
            Color cor = new Color(0.1480776f, 0.3499663f, 0.4433962f);
            materialFicticio.SetColor("_EmissionColor", cor);
            espacoOK = true;
        }
    }

    private void Identifica_PosEstrutura()
    {

        // A miss within 1 unit ahead clears the anchor, and so does hitting anything not tagged
        // posEstrutura.
        if (!Physics.Raycast(transform.position, transform.forward / 2, out RaycastHit hit, 1f))
        {
            posEstrutura = null;
            return;
        }

        if (hit.collider.CompareTag("posEstrutura"))
        {
            posEstrutura = hit.collider.transform;
        }
        else
        {
            posEstrutura = null;

        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Draw a red wire cube at the transform's position
        Gizmos.DrawWireCube(transform.position, new Vector3(1, 1, 1));
    }
}
