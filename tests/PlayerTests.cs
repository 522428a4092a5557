/*
 * Checks the player: walking and running speeds, turning, staying put with the inventory open,
 * handing the item to and from a table, E while a structure is carried, the inventory's slots and
 * collecting a pickup.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Jogo
{
    [Fact]
    public void AndaCorreViraENaoAndaComInventarioAberto()
    {
        // From x 0, walk -1 for 20 ends at x 1, so a negative first argument moves toward +x.
        Jogar("walk -1 0 20");
        Assert.Equal(1f, PosPlayer.x, 3);
        Assert.True(cena.player.animator.GetBool("isWalking"));
        // Running for 20 adds 2 more, twice the walking speed; after the wait the walk flag is off
        // and the yaw is about 90.
        Jogar("run -1 0 20", "wait 30");
        Assert.Equal(3f, PosPlayer.x, 3);
        Assert.False(cena.player.animator.GetBool("isWalking"));
        Assert.InRange(cena.player.transform.eulerAngles.y, 89f, 91f);
        // With the inventory open the same walk leaves x at 3.
        Jogar("press I", "walk -1 0 20");
        Assert.Equal(3f, PosPlayer.x, 3);
    }

    [Fact]
    public void MesaRecebeEDevolveOItem()
    {
        PegarItemDoCliente();
        Usar(cena.bancada);
        var mesa = cena.bancada.GetComponent<DescarregarCarga>();
        // E moves the Cadeira and its CadeiraQuebrada model from the player's hand to the table; E
        // again takes both back.
        Jogar("press E", "wait 1");
        Assert.Equal("Cadeira", mesa.item.itemName);
        Assert.Equal("CadeiraQuebrada(Clone)", mesa.itemPrefab3D.GetChild(0).name);
        Assert.Null(cena.player.itemNaMao);
        Assert.Equal(0, cena.player.itemPrefab3D.childCount);
        Jogar("press E", "wait 1");
        Assert.True(mesa.item == null);
        Assert.Equal(0, mesa.itemPrefab3D.childCount);
        Assert.Equal("Cadeira", cena.player.itemNaMao.itemName);
        Assert.True(cena.player.carryingObjects);

        // Carrying a structure, E gives nothing to a table or to the client.
        Jogar("press E", "press M");
        Usar(cena.serradeira);
        Jogar("press E", "wait 1");
        Assert.True(cena.serradeira.GetComponent<DescarregarCarga>().item == null);
        IrAoBalcao();
        Jogar("press E", "wait 1");
        Assert.True(Clientes()[0].item == null);
        Assert.Same(cena.bancada.transform.parent, cena.player.estruturaPrefab);
    }

    [Fact]
    public void InventarioAbreComUmSlotPorItemEFecha()
    {
        ColetarMadeira();
        Jogar("press I");
        Assert.True(cena.inventario.UIInventario.activeSelf);
        Assert.Equal(1, cena.inventario.contentTransform.childCount);
        var slot = cena.inventario.contentTransform.GetChild(0).GetComponent<SlotInventarioUI>();
        // One slot for the stack of 3 Madeira; closing the inventory removes its slots, and
        // reopening after fechar-player rebuilds one.
        Assert.Equal("3", slot.textQtd.text);
        Assert.Equal("IconeMadeira", slot.image.sprite.name);
        Jogar("press I", "wait 1");
        Assert.False(cena.inventario.UIInventario.activeSelf);
        Assert.Equal(0, cena.inventario.contentTransform.childCount);
        Jogar("press I", "click fechar-player", "press I", "wait 1");
        Assert.Equal(1, cena.inventario.contentTransform.childCount);
    }

    [Fact]
    public void ColetarAdicionaAoInventarioETiraDoChao()
    {
        Ir(5, -3);
        Assert.Contains("CanvasUI/MensagemRegra: Aperte E para coletar Madeira", Tela);
        Jogar("press E", "wait 1");
        Assert.Contains("CanvasUI/MensagemEvento(Clone): Coletou 3 Madeira", Tela);
        Assert.Equal(3, Qtd(ItensPlayer, GameController.Recurso.Madeira));
        // The Madeira pickup is gone while the Galho pickup is still active.
        Assert.DoesNotContain(Engine.objects, g => g.name == "ColetavelMadeira" && g.activeInHierarchy);
        Assert.Contains(Engine.objects, g => g.name == "ColetavelGalho" && g.activeInHierarchy);
    }
}
