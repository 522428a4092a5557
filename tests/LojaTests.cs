/*
 * Drives the shopkeeper's shop: the greeting on approach, the plus and minus buttons, typed
 * quantities, a refused and an accepted purchase, and closing with Escape. Entrada gets the
 * BtnItemLoja of shop entry i.
 */
using UnityEngine;
using Xunit;

public class LojaTests : Jogo
{
    BtnItemLoja Entrada(int i) => cena.gameController.contentLojaTiozao.GetChild(i).GetComponent<BtnItemLoja>();

    [Fact]
    public void LojaVendeConfereQuantidadeEFecha()
    {
        Ir(-4, 0);
        Ir(-4, -3.75f);
        Assert.Contains(cena.lojista.falasDeAtendimento, f => Tela.Contains("CanvasUI/FalaNPC: " + f));
        Jogar("press E");
        Assert.True(cena.gameController.UILojaTiozao.activeSelf);
        Jogar("click mais 0", "click mais 0", "click menos 0");
        Assert.Equal(2, Entrada(0).quantidade);
        Assert.Equal("2", Entrada(0).inputField.text);
        // Typed text: 3a falls back to 1, 5000 is clamped to 1000, an overflowing number also
        // gives 1000 and an empty field gives 1.
        Jogar("type 1 3a", "type 2 5000");
        Assert.Equal(1, Entrada(1).quantidade);
        Assert.Equal("1", Entrada(1).inputField.text);
        Assert.Equal(1000, Entrada(2).quantidade);
        Assert.Equal("1000", Entrada(2).inputField.text);
        Jogar("type 3 99999999999");
        Assert.Equal(1000, Entrada(3).quantidade);
        Jogar("type 3");
        Assert.Equal(1, Entrada(3).quantidade);
        Assert.Equal("1", Entrada(3).inputField.text);
        // Entry 2 at 1000 costs more than the 100 in the wallet; entry 0 at 2 takes 10, leaving
        // 90, so Madeira costs 5 each.
        Jogar("click comprar 2", "wait 1");
        Assert.Contains("CanvasUI/MensagemEvento(Clone): Dinheiro insuficiente", Tela);
        Assert.Equal(100, cena.gameController.CarteiraPlayer);
        Assert.Empty(ItensPlayer);
        Jogar("click comprar 0", "wait 1");
        Assert.Contains("CanvasUI/MensagemEvento(Clone): Comprou 2 Madeira", Tela);
        Assert.Equal(90, cena.gameController.CarteiraPlayer);
        Assert.Equal(2, Qtd(ItensPlayer, GameController.Recurso.Madeira));
        Assert.True(host.Executar("press Escape"));
        Assert.False(cena.gameController.UILojaTiozao.activeSelf);
    }
}
