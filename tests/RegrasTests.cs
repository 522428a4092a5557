/*
 * Checks game rules through direct calls as well as input: how a repair reward comes from resource
 * costs, which tasks count toward the total, how a structure takes needed resources from its
 * stacks, stacking by resource type, the shop's button limits, when the shopkeeper speaks,
 * Serradeira with nothing to cut, and when a ghost turns red. RecompensaEsperada recomputes a
 * repair reward from a prefab's data to compare with what the game sets.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class RegrasTests : Jogo
{
    /// <summary>
    /// Sums the purchase cost of each needed resource, multiplies by porcentagemGanho, adds
    /// custoMinimo and rounds to the nearest int: 20 for the Cadeira, 14 for the Mesa.
    /// </summary>
    static int RecompensaEsperada(Item prefab)
    {
        var r = prefab.tarefas.tarefaReparo;
        return Mathf.RoundToInt(r.listaRecursosNecessarios.Sum(n => n.custoCompra) * r.porcentagemGanho + r.custoMinimo);
    }

    [Fact]
    public void RecompensaDoReparoVemDosCustosDosRecursos()
    {
        var cadeira = cena.gameController.listaItemCliente[0];
        var mesa = cena.gameController.listaItemCliente[1];
        // One step after Instantiate, the copy of the Mesa carries the same 14.
        var copiaMesa = Object.Instantiate(mesa.gameObject).GetComponent<Item>();
        Jogar("wait 1");
        Assert.Equal(20, RecompensaEsperada(cadeira));
        Assert.Equal(20, Clientes()[0].item.tarefas.tarefaReparo.recompensa);
        Assert.Equal(14, RecompensaEsperada(mesa));
        Assert.Equal(14, copiaMesa.tarefas.tarefaReparo.recompensa);
    }

    [Fact]
    public void RecompensaTotalSoContaTarefasConcluidas()
    {
        Jogar("wait 1");
        var tarefas = Clientes()[0].item.tarefas;
        // Called directly with no task done, the total and the panel text are both 0.
        tarefas.CalculaRecompensaTotal();
        Assert.Equal(0, tarefas.recompensaTotal);
        Assert.Equal("0", cena.inventario.textRecompensaTotal.text);

        // With repair and polish marked done by hand, the total is 20 plus 15, and
        // CalculaRecompensaTotal writes 35 to the inventory text too.
        tarefas.tarefaReparo.reparado = true;
        tarefas.tarefaPolimento.concluido = true;
        tarefas.CalculaRecompensaTotal();
        Assert.Equal(20 + 15, tarefas.recompensaTotal);
        Assert.Equal("35", cena.inventario.textRecompensaTotal.text);
    }

    [Fact]
    public void SubtrairRecursosRemovePilhaExataEReduzAMaior()
    {
        ColetarMadeira();
        Ir(8, -3);
        Jogar("press E");
        Ir(8, 0);
        Usar(cena.bancada);
        // Each T moves the stack then in slot 0, so two presses move both the 3 Madeira and the 3
        // Cimento to Bancada.
        Jogar("press F", "click slot 0", "press T", "click slot 0", "press T");
        var lista = cena.bancada.listaItens;
        Assert.Equal(3, Qtd(lista, GameController.Recurso.Madeira));
        Assert.Equal(3, Qtd(lista, GameController.Recurso.Cimento));
        var madeira = lista.Find(i => i.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.Madeira);
        var cimento = lista.Find(i => i.GetComponent<Recurso>().tipoRecurso == GameController.Recurso.Cimento);

        // Cadeira needs 3 Madeira; Mesa needs 2 Madeira (gone by then) and 1 Cimento.
        cena.bancada.SubtraiRecursosEstrutura(cena.gameController.listaItemCliente[0].tarefas.tarefaReparo.listaRecursosNecessarios);
        Jogar("wait 1");
        // The Madeira stack that matches the 3 exactly is removed from the list and destroyed.
        Assert.DoesNotContain(madeira, lista);
        Assert.True(madeira == null);
        cena.bancada.SubtraiRecursosEstrutura(cena.gameController.listaItemCliente[1].tarefas.tarefaReparo.listaRecursosNecessarios);
        Jogar("wait 1");
        // Only the Cimento entry remains, down from 3 to 2, and its slot text follows.
        Assert.Single(lista);
        Assert.Equal(2, cimento.quantidade);
        Assert.Equal("2", cimento.slotInventarioUI.textQtd.text);
    }

    [Fact]
    public void InventarioEmpilhaRecursoPorTipo()
    {
        var compra = cena.gameController.listaItensCompra;
        // Adding 2 and then 3 of the same prefab stacks into one entry of 5; a different type gets
        // its own entry.
        cena.inventario.AdicionarItemInventarioPlayer(compra[0].GetComponent<Item>(), 2);
        cena.inventario.AdicionarItemInventarioPlayer(compra[0].GetComponent<Item>(), 3);
        Assert.Single(ItensPlayer);
        Assert.Equal(5, Qtd(ItensPlayer, GameController.Recurso.Madeira));

        cena.inventario.AdicionarItemInventarioPlayer(compra[1].GetComponent<Item>(), 1);
        Assert.Equal(2, ItensPlayer.Count);
        Assert.Equal(1, Qtd(ItensPlayer, GameController.Recurso.Galho));
        Assert.Equal(5, Qtd(ItensPlayer, GameController.Recurso.Madeira));
    }

    [Fact]
    public void QuantidadeDaLojaFicaEntreUmEOLimite()
    {
        Ir(-4, -3.75f);
        Jogar("press E");
        Assert.True(cena.gameController.UILojaTiozao.activeSelf);
        var btn = cena.gameController.contentLojaTiozao.GetChild(0).GetComponent<BtnItemLoja>();
        // Twelve clicks each way: plus stops at 10 and minus at 1, with the field showing the
        // clamped value, though typing allows up to 1000.
        for (int i = 0; i < 12; i++) Jogar("click mais 0");
        Assert.Equal(10, btn.quantidade);
        Assert.Equal("10", btn.inputField.text);
        for (int i = 0; i < 12; i++) Jogar("click menos 0");
        Assert.Equal(1, btn.quantidade);
        Assert.Equal("1", btn.inputField.text);
    }

    [Fact]
    public void LojistaSoFalaComPlayerPerto()
    {
        var fala = Campo<RectTransform>(cena.gameController, "canvasFalaNPC");
        Jogar("wait 60");
        Assert.False(fala.gameObject.activeSelf);
        Ir(-4, -2.5f); // the player's box 2.2 from the shopkeeper
        Assert.False(fala.gameObject.activeSelf);
        Ir(-4, -2.9f); // 1.8
        // The speech appears between 2.2 and 1.8 from the shopkeeper and shows one of
        // falasDeAtendimento.
        Assert.True(fala.gameObject.activeSelf);
        Assert.Contains(fala.GetComponent<TextMeshProUGUI>().text, cena.lojista.falasDeAtendimento);
    }

    [Fact]
    public void SerradeiraNaoCortaSemGalho()
    {
        Usar(cena.serradeira);
        Jogar("press F");
        // F in front of Serradeira makes it the inventory's structure and flags its panel to open.
        Assert.Same(cena.serradeira, cena.inventario.estrutura);
        Assert.True(cena.inventario.abrirInventarioEstrutura);
        var serra = cena.serradeira.slotPrefabEstrutura.GetChild(0).GetComponent<Serradeira>();
        // With no Galho, E finishes Serradeira within 2, and 150 later it has produced nothing.
        Jogar("press E", "wait 2");
        Assert.True(serra.boolAnimacaoTerminou);
        Jogar("wait 150");
        Assert.Empty(cena.serradeira.listaItens);
        Assert.True(serra.boolAnimacaoTerminou);
    }

    [Fact]
    public void FantasmaFicaVermelhoSobreLugarOcupado()
    {
        var ancora = cena.posEstrutura.transform;
        // Pintura goes to the free anchor: the ghost is blue there and M places it.
        Usar(cena.pintura);
        Jogar("press M");
        Ir(18, 4.25f);
        Assert.True(cena.pintura.slotPrefabEstrutura.GetChild(0).GetComponent<Construcao>().espacoOK);
        Jogar("press M", "wait 2");
        Assert.Equal(ancora.position, cena.pintura.transform.position);

        // Polidora carried onto the same anchor, now holding the Pintura's box.
        Usar(cena.polidora);
        Jogar("press M");
        Ir(18, 4.5f);
        var fantasma = cena.polidora.slotPrefabEstrutura.GetChild(0).GetComponent<Construcao>();
        // The Polidora ghost finds the same anchor, but Pintura now occupies it, so espacoOK is
        // false and the ghost is half-transparent red.
        Assert.Same(ancora, fantasma.posEstrutura);
        Assert.False(fantasma.espacoOK);
        Assert.Equal(new Color(1, 0, 0, 0.5f), fantasma.materialFicticio.color);
        // M over the occupied spot places nothing: Polidora stays under the player's structure
        // holder, still being moved.
        Jogar("press M", "wait 2");
        Assert.Same(cena.player.estruturaPrefab, cena.polidora.transform.parent);
        Assert.True(cena.polidora.movendoEstrutura);
    }
}
