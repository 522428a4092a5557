using Xunit;

public class ServirTests : Jogo
{
    [Fact]
    public void ClienteReparadoPagaEVai()
    {
        ColetarMadeira();
        var cliente = PegarItemDoCliente();
        Assert.NotNull(cena.player.itemNaMao);
        RepararNaBancada();
        IrAoBalcao();
        Jogar("press E", "wait 2");
        Assert.Equal(120, cena.gameController.CarteiraPlayer);
        Assert.Contains("Eba, obrigado!", Tela);
        Jogar("wait 900");
        Assert.True(cliente == null);
    }
}
