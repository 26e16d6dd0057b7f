/*
 * Apoio dos testes: roda tudo em série (o estado fica em Global e nos bancos), na cultura pt-BR
 * do programa, e dá comandos diretos aos bancos do MariaDB local.
 */
using System.Globalization;
using System.Threading;
using Draberix.Arquivos;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Draberix.Arquivos.Tests
{
    public static class Banco
    {
        /// <summary>Abre o Form1 como o programa, na cultura do programa; descartado, sai do log como ao fechar.</summary>
        public static Form1 AbreForm1()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pt-BR");
            Form1 form = new Form1();
            form.Disposed += (s, e) => Draberix.Log_Events.LogEvents.Gravado -= form.escreveLog;
            return form;
        }

        /// <summary>Executa comandos no banco solus, parando no primeiro erro.</summary>
        public static void Solus(params string[] comandos)
        {
            foreach (string c in comandos)
                Assert.True(Global.db.ToModify(c), Global.db.LastError + " [" + c + "]");
        }
    }
}
