// Plays the host's scene from tests: the same Anfitriao and commands the start command uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Jogo : IDisposable
{
    protected readonly StringWriter saida = new StringWriter();
    protected readonly Anfitriao host;

    protected Jogo()
    {
        host = new Anfitriao(saida);
    }

    // A script that throws fails the job, as Unity's console would show it.
    public void Dispose() => Assert.Empty(Engine.erros);

    protected Cena cena => host.cena;
    protected string Tela => saida.ToString();
    protected Vector3 PosPlayer => cena.player.transform.position;

    protected void Jogar(params string[] linhas)
    {
        foreach (var l in linhas) host.Executar(l);
    }

    // Walks along x, then along z (0.05 a frame), then lets the player finish turning.
    protected void Ir(float x, float z)
    {
        float dx = x - PosPlayer.x, dz = z - PosPlayer.z;
        if (Math.Abs(dx) > 0.01f) Jogar($"walk {-Math.Sign(dx)} 0 {(int)Math.Round(Math.Abs(dx) / 0.05f)}");
        if (Math.Abs(dz) > 0.01f) Jogar($"walk 0 {-Math.Sign(dz)} {(int)Math.Round(Math.Abs(dz) / 0.05f)}");
        Jogar("wait 30");
    }

    protected static T Campo<T>(object alvo, string nome) =>
        (T)alvo.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(alvo);

    protected List<Item> ItensPlayer => Campo<List<Item>>(cena.inventario, "listaItens");

    protected int Qtd(List<Item> itens, GameController.Recurso tipo)
    {
        var item = itens.Find(i => i.GetComponent<Recurso>().tipoRecurso == tipo);
        return item == null ? 0 : item.quantidade;
    }

    protected NPCController[] Clientes()
    {
        var lista = new List<NPCController>();
        foreach (var g in Engine.objects)
        {
            if (g.activeInHierarchy && g.GetComponent<NPCController>() is NPCController n && n.tipoNPC == GameController.tipoNPC.Cliente) lista.Add(n);
        }
        return lista.ToArray();
    }

    // The Madeira on the floor (3), carried back to the lane at x=5.
    protected void ColetarMadeira()
    {
        Ir(5, -3);
        Jogar("press E");
        Ir(5, 0);
    }

    // The first client waits at the counter; the player takes its item and stands at the lane.
    protected void IrAoBalcao()
    {
        Ir(-5, 0);
        Jogar("walk 0 -1 10", "wait 30");
    }

    protected NPCController PegarItemDoCliente()
    {
        IrAoBalcao();
        Jogar("wait 420", "press E");
        return Clientes()[0];
    }

    protected void Usar(Estrutura e)
    {
        Ir(e.transform.position.x, 0);
        Ir(e.transform.position.x, 1.5f);
    }

    protected void RepararNaBancada()
    {
        Usar(cena.bancada);
        Jogar("press E", "press F", "click slot 0", "press T", "hold R 210", "press F", "press E");
    }
}
