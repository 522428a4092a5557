/*
 * Exercises the structures through key and click commands: the structure panel with its task rows
 * and reward, moving stacks between player and structure, repairing, sawing, polishing, painting,
 * moving a structure and building a floor. Tarefas reads the text of every row in the
 * needed-resources list, and Mesa gets the DescarregarCarga that holds a structure's item. Most
 * tests start from ColetarMadeira and PegarItemDoCliente, so the player has 3 Madeira and the
 * first client's Cadeira before Usar walks them to a structure.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class EstruturaTests : Jogo
{
    /// <summary>
    /// Rows are read in child order, so the expected arrays follow the panel's order; with the
    /// panel closed it gives an empty array.
    /// </summary>
    string[] Tarefas() => Enumerable.Range(0, cena.inventario.contentRecursosNecessarios.childCount)
        .Select(i => cena.inventario.contentRecursosNecessarios.GetChild(i).GetComponent<TextMeshProUGUI>())
        .Select(t => t.text).ToArray();

    DescarregarCarga Mesa(Estrutura e) => e.GetComponent<DescarregarCarga>();

    [Fact]
    public void PainelMostraNomeTarefasERecompensa()
    {
        PegarItemDoCliente();
        Usar(cena.bancada);
        Assert.Contains("CanvasUI/MensagemRegraEstrutura: Aperte F para o inventario da estrutura", Tela);
        Jogar("press E", "press F", "wait 1");
        Assert.True(cena.inventario.UIInventarioEstrutura.activeSelf);
        Assert.True(cena.inventario.UIInventario.activeSelf);
        Assert.Equal("Bancada", cena.inventario.TextNomeEstrutura.text);
        // Each task row is followed by its resource lines; Madeira reads 0/3 because Bancada holds
        // none of the 3 the Cadeira's repair needs.
        Assert.Equal(new[] { " Reparo R$ 20", "   Madeira: 0/3", " Polimento R$ 15", " Pintura R$ 20" }, Tarefas());
        // No task is done yet, so the total is 0.
        Assert.Equal("0", cena.inventario.textRecompensaTotal.text);
        Jogar("press F", "wait 1");
        Assert.False(cena.inventario.UIInventarioEstrutura.activeSelf);
        Assert.False(cena.inventario.CanvasRecursosNecessarios.activeSelf);
    }

    [Fact]
    public void RecursoVaiParaEstruturaEVolta()
    {
        ColetarMadeira();
        PegarItemDoCliente();
        Usar(cena.bancada);
        Jogar("press E", "press I", "press F", "wait 1");
        Assert.Equal(1, cena.inventario.contentTransform.childCount);
        Jogar("click slot 0");
        Assert.Equal(0, cena.inventario.slotSelecionado);
        // T moves the selected slot's whole stack of 3 across, so Bancada gains one entry and the
        // player's slots empty.
        Jogar("press T", "wait 1");
        Assert.Equal(3, Qtd(cena.bancada.listaItens, GameController.Recurso.Madeira));
        Assert.Empty(ItensPlayer);
        Assert.Equal(1, cena.inventario.contentEstrutura.childCount);
        Assert.Equal(0, cena.inventario.contentTransform.childCount);
        // The reverse trip by clicks brings the full 3 back to the player.
        Jogar("click slot-estrutura 0", "click para-player", "wait 1");
        Assert.Empty(cena.bancada.listaItens);
        Assert.Equal(3, Qtd(ItensPlayer, GameController.Recurso.Madeira));
        Jogar("click slot 0", "click para-estrutura", "wait 1");
        Assert.Equal(3, Qtd(cena.bancada.listaItens, GameController.Recurso.Madeira));
        Assert.True(cena.inventario.CanvasRecursosNecessarios.activeSelf);
        Jogar("click fechar-estrutura", "wait 1");
        Assert.False(cena.inventario.UIInventarioEstrutura.activeSelf);
        Assert.False(cena.inventario.UIInventario.activeSelf);
        Assert.False(cena.inventario.CanvasRecursosNecessarios.activeSelf);
        // Closing the panel also clears the resource rows until F opens it again.
        Assert.Empty(Tarefas());
        Jogar("press F", "wait 1");
        Assert.Equal(1, cena.inventario.contentEstrutura.childCount);
        // Walked away with the structure panel open, its slots go with it.
        Jogar("press I", "walk 0 1 20", "walk 0 -1 20", "wait 30", "press F", "wait 1");
        Assert.True(cena.inventario.UIInventarioEstrutura.activeSelf);
        Assert.Equal(1, cena.inventario.contentEstrutura.childCount);
    }

    [Fact]
    public void ReparoEnchBarraGastaRecursosETrocaModelo()
    {
        ColetarMadeira();
        PegarItemDoCliente();
        Usar(cena.bancada);
        // Holding R for 100 of the 210 that RepararNaBancada uses puts the bar near half, with the
        // hammer bool set and two children in the right hand.
        Jogar("press E", "press F", "click slot 0", "press T", "hold R 100");
        Assert.True(cena.player.animator.GetBool("hit marreta"));
        Assert.Equal(2, cena.player.transfMaoDireita.childCount);
        // The bar is found by position: the second child of the panel's third child.
        var barra = cena.inventario.UIInventarioEstrutura.transform.GetChild(2).GetChild(1).GetComponent<UnityEngine.UI.Image>();
        Assert.InRange(barra.fillAmount, 0.45f, 0.55f);
        // The remaining 110 finish the 210: the item is repaired, the 3 Madeira are spent,
        // CadeiraInteira replaces the broken model and the total becomes the repair's 20.
        Jogar("hold R 110", "wait 1");
        var item = Mesa(cena.bancada).item;
        Assert.False(item.isBroken);
        Assert.True(item.tarefas.tarefaReparo.reparado);
        Assert.Empty(cena.bancada.listaItens);
        Assert.Equal("CadeiraInteira(Clone)", Mesa(cena.bancada).itemPrefab3D.GetChild(0).name);
        Assert.Contains("CanvasUI/MensagemEvento(Clone): Item reparado!", Tela);
        Assert.Equal("20", cena.inventario.textRecompensaTotal.text);
        Assert.False(cena.player.animator.GetBool("hit marreta"));
    }

    [Fact]
    public void ReparoRecusadoComRecursoAMenos()
    {
        // Buys the shop's first entry at its default quantity of 1, so Bancada later holds 1 of
        // the 3 Madeira needed.
        Ir(-4, 0);
        Ir(-4, -3.75f);
        Jogar("press E", "click comprar 0", "press Escape");
        PegarItemDoCliente();
        Usar(cena.bancada);
        Jogar("press E", "press F", "click slot 0", "press T", "wait 1");
        Assert.Contains("   Madeira: 1/3", Tarefas());
        // The Madeira line is third from the end, after it come the Polimento and Pintura rows,
        // and it shows red while short.
        var linha = cena.inventario.contentRecursosNecessarios.GetChild(cena.inventario.contentRecursosNecessarios.childCount - 3).GetComponent<TextMeshProUGUI>();
        Assert.Equal("   Madeira: 1/3", linha.text);
        Assert.Equal(Color.red, linha.color);
        // Short of Madeira, holding R does not repair: the item stays broken at 0 and the single
        // Madeira is not spent.
        Jogar("hold R 60");
        Assert.True(Mesa(cena.bancada).item.isBroken);
        Assert.Equal(0f, Mesa(cena.bancada).item.porcentagemReparo);
        Assert.Equal(1, Qtd(cena.bancada.listaItens, GameController.Recurso.Madeira));
    }

    [Fact]
    public void SerradeiraTransformaGalhoEmMadeira()
    {
        Ir(2, -3);
        Jogar("press E");
        Usar(cena.serradeira);
        // E in front of Serradeira starts it; 30 later the Animator on a fixed child path is
        // running and the cut is not finished.
        Jogar("press F", "click slot 0", "press T", "press E", "wait 30");
        var serra = cena.serradeira.slotPrefabEstrutura.GetChild(0);
        Assert.True(serra.GetChild(0).GetChild(4).GetComponent<Animator>().enabled);
        Assert.False(serra.GetComponent<Serradeira>().boolAnimacaoTerminou);
        // 95 more finish the cut: the structure lists 1 Galho and 1 Madeira, each slot showing 1,
        // and that Animator is off again.
        Jogar("wait 95");
        var lista = cena.serradeira.listaItens;
        Assert.Equal(1, Qtd(lista, GameController.Recurso.Galho));
        Assert.Equal(1, Qtd(lista, GameController.Recurso.Madeira));
        Assert.True(serra.GetComponent<Serradeira>().boolAnimacaoTerminou);
        Assert.False(serra.GetChild(0).GetComponent<Animator>().enabled);
        Assert.Equal(new[] { "1", "1" }, lista.Select(i => i.slotInventarioUI.textQtd.text));
        Assert.Equal(2, cena.inventario.contentEstrutura.childCount);
    }

    [Fact]
    public void PolidoraPoleItemInteiroERecusaQuebrado()
    {
        ColetarMadeira();
        PegarItemDoCliente();
        Usar(cena.polidora);
        // R at Polidora with the broken Cadeira only gives a rule message.
        Jogar("press E", "press R", "wait 200");
        Assert.Contains("CanvasUI/MensagemRegra: O objeto nao pode estar quebrado para polir", Tela);
        Assert.False(Mesa(cena.polidora).item.isPolished);
        Jogar("press E");
        // E takes the item back first; RepararNaBancada ends with E, so the player carries the
        // repaired Cadeira to Polidora.
        RepararNaBancada();
        Usar(cena.polidora);
        // Taken off while the polisher runs, the item is not polished.
        Jogar("press E", "press R", "wait 60", "press E", "wait 200");
        Assert.False(cena.player.itemNaMao.isPolished);
        // Polishing ends between 170 and 185: at 170 the item is not polished, 15 later it is,
        // with _Smoothness 0.8 and the total 20 repair plus 15 Polimento.
        Jogar("press E", "press R", "wait 170");
        var item = Mesa(cena.polidora).item;
        Assert.False(item.isPolished);
        Jogar("wait 15");
        Assert.True(item.isPolished);
        Assert.True(item.tarefas.tarefaPolimento.concluido);
        Assert.Equal(0.8f, item.GetComponent<MeshRenderer>().sharedMaterial.GetFloat("_Smoothness"));
        Assert.Equal("35", cena.inventario.textRecompensaTotal.text);

        // R in front of the polisher also runs the paint machine that holds a whole item.
        Jogar("press E");
        Usar(cena.pintura);
        Jogar("press E");
        Usar(cena.polidora);
        Jogar("press R", "wait 200");
        Assert.True(Mesa(cena.pintura).item.isPainted);
    }

    [Fact]
    public void PinturaPintaItemInteiro()
    {
        ColetarMadeira();
        PegarItemDoCliente();
        RepararNaBancada();
        Usar(cena.pintura);
        // R at Pintura paints the repaired item; the plate model on Pintura's slot child takes the
        // same colour.
        Jogar("press E", "press R", "wait 200");
        var item = Mesa(cena.pintura).item;
        Assert.True(item.isPainted);
        Assert.True(item.tarefas.tarefaPintura.concluido);
        Color cor = item.GetComponent<MeshRenderer>().sharedMaterial.color;
        Assert.Equal(0.547955f, cor.g, 4);
        var prato = cena.pintura.slotPrefabEstrutura.GetChild(0).GetChild(4).GetChild(0).GetChild(0);
        Assert.Equal(cor, prato.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color);
        // 40 is the repair's 20 plus Pintura's 20, as the panel lists them.
        Assert.Equal("40", cena.inventario.textRecompensaTotal.text);

        // Taken off as the painting ends; R in front of the paint machine also runs the polisher
        // that holds a whole item.
        Jogar("press E");
        Usar(cena.polidora);
        Jogar("press E");
        Usar(cena.pintura);
        Jogar("press R", "wait 200");
        Assert.True(Mesa(cena.polidora).item.isPolished);
    }

    [Fact]
    public void MoverEstruturaParaAncoraLivre()
    {
        Usar(cena.pintura);
        // M in front of Pintura turns it into a ghost carrying a Construcao; where it starts the
        // space is not free and the ghost's red channel is 1.
        Jogar("press M", "wait 2");
        var fantasma = cena.pintura.slotPrefabEstrutura.GetChild(0).GetComponent<Construcao>();
        Assert.NotNull(fantasma);
        Assert.False(fantasma.espacoOK);
        Assert.Equal(1f, fantasma.materialFicticio.color.r);
        // At (18, 4.5) the ghost is over the free anchor: espacoOK turns true and the red channel
        // drops to 0.357.
        Ir(18, 4.5f);
        Assert.True(fantasma.espacoOK);
        Assert.Equal(0.357f, fantasma.materialFicticio.color.r);
        // The second M places it: unparented, at the anchor's position, with MaquinaPintar back on
        // the slot child and the player no longer carrying.
        Jogar("press M", "wait 2");
        Assert.Null(cena.pintura.transform.parent);
        Assert.Equal(cena.posEstrutura.transform.position, cena.pintura.transform.position);
        Assert.NotNull(cena.pintura.slotPrefabEstrutura.GetChild(0).GetComponent<MaquinaPintar>());
        Assert.False(cena.player.carryingObjects);
    }

    [Fact]
    public void ChaoComTresCimentos()
    {
        // With no Cimento, E here only gives a message and nothing is added under posChao.
        Ir(13, 0);
        Ir(13, -2);
        Jogar("press E", "wait 1");
        Assert.Contains("CanvasUI/MensagemEvento(Clone): Voce não possui cimento para construir", Tela);
        Assert.Equal(0, cena.posChao.transform.childCount);
        // The pickup at (8, -3) gives Cimento; three E presses add three pieces under posChao and
        // use it all up.
        Ir(8, -3);
        Jogar("press E");
        Ir(13, 0);
        Ir(13, -2);
        Jogar("press E", "press E", "press E", "wait 2");
        Assert.Equal(3, cena.posChao.transform.childCount);
        Assert.Equal(0, Qtd(ItensPlayer, GameController.Recurso.Cimento));
        Assert.Contains("CanvasUI/MensagemRegra: pressione E para construir", Tela);
        // A fourth E replaces the three pieces with a single PisoConstruido and removes posChao's
        // BoxCollider.
        Jogar("press E", "wait 1");
        Assert.Equal("PisoConstruido(Clone)", Assert.Single(Enumerable.Range(0, cena.posChao.transform.childCount).Select(i => cena.posChao.transform.GetChild(i))).name);
        Assert.Null(cena.posChao.GetComponent<BoxCollider>());
    }
}
