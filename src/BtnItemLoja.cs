/*
 * Shows one shop entry and lets the player choose how many to buy. At start it reads the Item
 * template under slotItem and fills the entry's name, price and icon. The +/- buttons and the
 * typed field keep quantidade in step with the input field. Comprar hands the item and quantity to
 * GameController and posts either a success message or an insufficient-funds message, depending on
 * the returned bool.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BtnItemLoja : MonoBehaviour
{
    public int quantidade;
    public int quantidadeLimite;

    public Transform slotItem;
    public TMP_InputField inputField;
    private Item item;

    private void Start()
    {
        // With an empty slot, item stays null and the labels keep their editor text.
        if (slotItem.childCount > 0)
        {
            item = slotItem.GetChild(0).GetComponent<Item>();
            transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>().text = item.itemName;
            // The price is shown as whole reais, for example precoCompra 25 becomes "R$ 25,00".
            transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Format("R$ {0},00", item.precoCompra);
            transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = item.sprite;
        }
    }

    public void Comprar()
    {
        if (GameController.gameController.ComprarItemPlayer(item, quantidade))
        {
            GameController.gameController.EnviarMensagemEvento($"Comprou {quantidade} {item.itemName}", Color.white);
        }
        else
        {
            GameController.gameController.EnviarMensagemEvento("Dinheiro insuficiente", Color.red);
        }
    }

    public void AumentarQtd()
    {
        // The upper bound here is quantidadeLimite. The typed path below caps at 1000 instead.
        if (quantidade < quantidadeLimite)
        {
            quantidade += 1;
            inputField.text = quantidade.ToString();
        }
    }

    public void DiminuirQtd()
    {
        // Stops at 1, so the buttons can never set zero.
        if (quantidade > 1)
        {

            quantidade -= 1;
            inputField.text = quantidade.ToString();
        }
    }

    public void valorDigitado()
    {
        string texto = inputField.text;

        // Any non-digit character, including a minus sign, resets the value to 1. Because of this,
        // only unsigned digit strings reach the conversion.
        foreach (var c in texto)
        {
            if (!char.IsDigit(c))
            {
                quantidade = 1;
                inputField.text = quantidade.ToString();
                return;
            }
        }
        // An emptied field counts as below the range, and digits past the int range as above it.
        if (!int.TryParse(texto, out int valor))
        {
            valor = texto.Length == 0 ? -1 : int.MaxValue;
        }
        // For example, typing 2500 is rewritten to 1000. A typed "0" passes through unchanged.
        if (valor > 1000)
        {
            quantidade = 1000;
            inputField.text = quantidade.ToString();
        }
        else
        if (valor < 0)
        {
            quantidade = 1;
            inputField.text = quantidade.ToString();
        }
        // Reads the field again so quantidade matches what the field now shows after any clamp.
        quantidade = System.Convert.ToInt32(inputField.text);
    }
}
