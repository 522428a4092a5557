/*
 * Checks a client's time at the counter through the Jogo harness: one left waiting turns angry and
 * leaves, a second stops in line behind the first, and one given back its repaired item pays and
 * leaves.
 */
using UnityEngine;
using Xunit;

public class ClienteTests : Jogo
{
    [Fact]
    public void ClienteSemPacienciaFicaBravoEVai()
    {
        var cliente = Clientes()[0];
        // Child 2 of the client's route serves as the counter point, and the client must be within
        // 1 unit of it after 900.
        Transform balcao = cliente.TransfRota.GetChild(2);
        Jogar("wait 900");
        Assert.True(Vector3.Distance(cliente.transform.position, balcao.position) <= 1f);
        Assert.False(cliente.missaoCumprida);
        Jogar("wait 1600");
        Assert.True(cliente.missaoCumprida);
        Assert.Contains("CanvasUI/CaraBrava/Rosto: >:(", Tela);
        Jogar("wait 600");
        // Compared with == rather than Assert.Null, so a destroyed client counts as gone.
        Assert.True(cliente == null);
    }

    [Fact]
    public void SegundoClienteParaAtrasDoPrimeiro()
    {
        var primeiro = PegarItemDoCliente();
        Jogar("wait 2500");
        var segundo = Clientes()[1];
        Assert.Equal(primeiro.TransfRota, segundo.TransfRota);
        // A distance between 1.2 and 2.2 on the same route with isWalking false means the second
        // client queued and stopped behind the first.
        Assert.InRange(Vector3.Distance(segundo.transform.position, primeiro.transform.position), 1.2f, 2.2f);
        Assert.False(segundo.isWalking);
    }

    [Fact]
    public void ClienteComItemReparadoPagaEVai()
    {
        ColetarMadeira();
        var cliente = PegarItemDoCliente();
        Assert.True(cliente.emAtendimento);
        Assert.Equal("Cadeira", cena.player.itemNaMao.itemName);
        RepararNaBancada();
        IrAoBalcao();
        Jogar("press E", "wait 2");
        // The wallet starts at 100, so 120 is the Cadeira repair's reward of 20 and nothing more.
        Assert.Equal(120, cena.gameController.CarteiraPlayer);
        Assert.Contains("CanvasUI/Carteira: Grana: 120", Tela);
        Assert.Contains("Cliente(Clone)/Fala: Eba, obrigado!", Tela);
        Assert.Null(cena.player.itemNaMao);
        Jogar("wait 900");
        Assert.True(cliente == null);
    }
}
