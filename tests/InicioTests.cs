/*
 * Checks the starting state and timed spawning: the wallet line, the single first client with its
 * route, position and item, the shop's entries, a new client after an interval, and Escape
 * quitting only when no panel is open.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InicioTests : Jogo
{
    [Fact]
    public void InicioMostraCarteiraPrimeiroClienteELoja()
    {
        Assert.Contains("[1] CanvasUI/Carteira: Grana: 100", Tela);
        var cliente = Assert.Single(Clientes());
        Assert.Equal(cena.gameController.RotasCliente[0], cliente.TransfRota);
        Assert.Equal(-20f, cliente.transform.position.x);
        Assert.Equal("Cadeira", cliente.item.itemName);

        var conteudo = (RectTransform)cena.gameController.contentLojaTiozao;
        Assert.Equal(4, conteudo.childCount);
        Assert.Equal(600f, conteudo.sizeDelta.y);
        Ir(-4, 0);
        Ir(-4, -3.75f);
        Jogar("press E", "wait 1");
        var info = conteudo.GetChild(2).GetChild(0);
        Assert.Equal("Cimento", info.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("R$ 8,00", info.GetChild(1).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("IconeCimento", info.GetChild(2).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void NovoClienteACadaIntervalo()
    {
        // After 2380 there is still one client; within 30 more a second appears at the first point
        // of a route from RotasCliente, carrying one of the listed items.
        Jogar("wait 2380");
        Assert.Single(Clientes());
        Jogar("wait 30");
        var novo = Clientes()[1];
        Assert.Contains(novo.TransfRota, cena.gameController.RotasCliente);
        Assert.Equal(novo.TransfRota.GetChild(0).position.x, novo.transform.position.x);
        Assert.Contains(novo.item.itemName, cena.gameController.listaItemCliente.Select(i => i.itemName));
    }

    [Fact]
    public void EscapeSemPainelAbertoEncerra()
    {
        Jogar("press I");
        // With the inventory open, Escape returns true and only closes it; with it closed, Escape
        // returns false, sets Engine.saiu and prints fim de jogo.
        Assert.True(host.Executar("press Escape"));
        Jogar("press I");
        Assert.False(host.Executar("press Escape"));
        Assert.True(Engine.saiu);
        Assert.Contains("fim de jogo", Tela);
    }
}
