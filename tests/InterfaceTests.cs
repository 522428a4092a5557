/*
 * Covers what happens on screen: the right-click menu over a structure and when it hides, the
 * camera following the player while the sign faces it and a pillar fades, and how long rule and
 * event messages stay. Campo reads the GameController's fields by reflection for the menu and the
 * rule text.
 */
using UnityEngine;
using Xunit;

public class InterfaceTests : Jogo
{
    GameObject Menu => Campo<RectTransform>(cena.gameController, "canvasMenuBotaoDireito").gameObject;

    [Fact]
    public void MenuDoBotaoDireitoSobreAMesa()
    {
        Jogar("rclick Bancada");
        Assert.True(Menu.activeSelf);
        Vector3 tela = Camera.main.WorldToScreenPoint(cena.bancada.transform.position);
        // The menu is placed at Bancada's screen position from Camera.main's projection, matched
        // on x to 2 places.
        Assert.Equal(tela.x, Menu.transform.position.x, 2);
        // The menu lasts between 470 and 485 after the right-click; moving the mouse onto the
        // terrain hides it at once, and right-clicking the terrain does not open it.
        Jogar("wait 470");
        Assert.True(Menu.activeSelf);
        Jogar("wait 15");
        Assert.False(Menu.activeSelf);
        Jogar("rclick Bancada", "mouse Terreno");
        Assert.False(Menu.activeSelf);
        Jogar("rclick Terreno");
        Assert.False(Menu.activeSelf);
    }

    [Fact]
    public void CameraSegueEObjetosOlhamEEsmaecem()
    {
        Jogar("wait 60");
        Material pilar = cena.pilar.GetComponent<MeshRenderer>().sharedMaterial;
        Assert.Equal(1f, pilar.color.a);
        Jogar("walk 1 0 40", "wait 60");
        Transform camera = Camera.main.transform;
        // The camera keeps an offset of (0, 10, -20) from the player, and the sign's forward
        // equals the direction from the camera to it.
        Assert.Equal(PosPlayer + new Vector3(0, 10, -20), camera.position);
        Vector3 olhar = (cena.placa.position - camera.position).normalized;
        Assert.True(Vector3.Distance(olhar, cena.placa.forward) < 0.001f);
        // After moving 2 units toward +x the pillar's alpha is 0.3; after 4 more the same way it
        // is back to 1.
        Assert.Equal(0.3f, pilar.color.a, 3);
        Jogar("walk -1 0 80", "wait 60");
        Assert.Equal(1f, pilar.color.a);
    }

    [Fact]
    public void AvisosDuramEnquantoValemEEventosSomem()
    {
        Ir(5, -3);
        Assert.True(Campo<GameObject>(cena.gameController, "textMensagemRegra").activeSelf);
        Jogar("press E", "wait 1");
        var evento = cena.gameController.CanvasUI.GetChild(cena.gameController.CanvasUI.childCount - 1);
        Assert.Equal("Coletou 3 Madeira", evento.GetComponent<UnityEngine.UI.Text>().text);
        // Moving 1 unit away hides the rule message, logged with (sumiu), while the event text has
        // risen above y 100; 160 later it is destroyed.
        Jogar("walk 0 -1 20", "wait 10");
        Assert.False(Campo<GameObject>(cena.gameController, "textMensagemRegra").activeSelf);
        Assert.Contains("CanvasUI/MensagemRegra: Aperte E para coletar Madeira (sumiu)", Tela);
        Assert.True(evento.localPosition.y > 100f);
        Jogar("wait 160");
        Assert.True(evento == null);
    }
}
