/*
 * Início do programa: abre as três conexões do App.config (solus em Global.db, rms e pws aqui),
 * prepara Global como os construtores do SINTEGRA e da EFD fazem, e mostra no quadro de log as
 * entradas do LogEvents e o andamento dos trabalhos.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Draberix.Database;
using Draberix.Log_Events;

namespace Draberix.Arquivos
{
    public partial class Form1
    {
        /// <summary>Conexão com o banco do retaguarda RMS.</summary>
        public DatabaseConnection dbRMS;

        /// <summary>Conexão com o banco do PWS.</summary>
        public DatabaseConnection dbPWS;

        private void abrirConexoes()
        {
            Global.db = abrir("solus");
            Global.dbu = new dbUtils(Global.db);
            Global.log = new LogEvents();
            Global.AbrirParam();
            dbRMS = abrir("rms");
            dbPWS = abrir("pws");
            LogEvents.Gravado += escreveLog;
        }

        private static DatabaseConnection abrir(string nome)
        {
            return new DatabaseConnection(ConfigurationManager.ConnectionStrings[nome].ConnectionString);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            LogEvents.Gravado -= escreveLog;
            base.OnFormClosed(e);
        }

        /// <summary>Acrescenta uma linha ao quadro de log.</summary>
        public void escreveLog(string texto)
        {
            txtLog.AppendText(texto.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) + Environment.NewLine);
        }

        /// <summary>Mostra um passo de bsProgress na barra de progresso.</summary>
        public void mostraProgresso(int min, int max, int valor)
        {
            pbProgresso.Minimum = min;
            pbProgresso.Maximum = Math.Max(min, max);
            pbProgresso.Value = Math.Min(Math.Max(valor, pbProgresso.Minimum), pbProgresso.Maximum);
            Application.DoEvents();
        }

        #region RMS exportação

        private delegate void GravarEtapaExportacaoRMS(System.Data.DataTable dados, ref int countErros, bool gravarEspelho);

        /// <summary>
        /// Exporta o dia (dtpDataDe) da loja (nudLoja) do solus para as tabelas do RMS: cada par de
        /// carga (bs*.carregar*) e gravação (DADOS_*.Gravar*) é uma etapa no log e na barra.
        /// </summary>
        private void btnExportarRMS_Click(object sender, EventArgs e)
        {
            DateTime dia = dtpDataDe.Value.Date;
            string loja = nudLoja.Value.ToString("0");
            string dataAAAMMDD = new RMS.DADOS.RMS(Global.db).converteDataAAAMMDD(dia);
            bool espelho = chkGravarEspelho.Checked;
            var sa = new Draberix.Sql_Assistant.SqlAssistant(Global.db);

            RMS.DADOS.RMS.SetaProgressoTotal = (valorAtual, valorMaximo, executado, processoAtual, indexStatus) =>
            {
                if (valorAtual >= 0)
                    mostraProgresso(0, valorMaximo, valorAtual);
                if (!string.IsNullOrEmpty(processoAtual))
                    escreveLog(processoAtual);
            };

            escreveLog("Exportação para o RMS do dia " + dia.ToShortDateString() + ", loja " + loja + " (data RMS " + dataAAAMMDD + ")");
            int erros = 0;
            erros += exportaEtapaRMS("Relatório de caixa", new RMS.DADOS.bsRELATORIOCAIXA(Global.db, sa).carregarRelatorioCaixa(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_RELATORIOCAIXA(dbRMS).GravarDadosRelatorioCaixa, espelho);
            erros += exportaEtapaRMS("Tributações", new RMS.DADOS.bsTRIBUTACOES(Global.db, sa).carregarTributacoes(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_TRIBUTACOES(dbRMS).GravarDadosTributacao, espelho);
            erros += exportaEtapaRMS("Capa das vendas", new RMS.DADOS.bsCAPACUPOM(Global.db, sa).carregarCapaCupom(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_CAPACUPOM(dbRMS).GravarDadosCapaCupom, espelho);
            erros += exportaEtapaRMS("Detalhe das vendas", new RMS.DADOS.bsDETALHECUPOM(Global.db, sa).carregarDetalheCupom(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_DETALHECUPOM(dbRMS).GravarDadosDetalheCupom, espelho);
            erros += exportaEtapaRMS("Detalhe de pagamento das vendas", new RMS.DADOS.bsDETALHECUPOMP1(Global.db, sa).carregarDetalheCupomP1(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_DETALHECUPOMP1(dbRMS).GravarDadosDetalheCupomP1, espelho);
            erros += exportaEtapaRMS("Detalhe de troco das vendas", new RMS.DADOS.bsDETALHECUPOMT1(Global.db, sa).carregarDetalheCupomT1(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_DETALHECUPOMT1(dbRMS).GravarDadosDetalheCupomT1, espelho);
            erros += exportaEtapaRMS("SANGRIAS", new RMS.DADOS.bsSANGRIA(Global.db, sa).carregarSangriaCaixa(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_SANGRIA(dbRMS).GravarDadosSangriaCaixa, espelho);
            erros += exportaEtapaRMS("SAÍDA DE OPERADOR", new RMS.DADOS.bsSAIDAOPERADOR(Global.db, sa).carregarSaidaOper(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_SAIDAOPERADOR(dbRMS).GravarDadosSaidaOper, espelho);
            erros += exportaEtapaRMS("DOCUMENTOS DO COFRE", new RMS.DADOS.bsCOFRE(Global.db, sa).carregarCofre(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_COFRE(dbRMS).GravarDadosCofre, espelho);
            erros += exportaEtapaRMS("Operadores de caixa", new RMS.DADOS.bsOPERADORESCAIXA(Global.db, sa).carregarOperadoresCaixa(dia, loja, dataAAAMMDD), new RMS.DADOS.DADOS_OPERADORES(dbRMS).GravarDadosOperadoresCaixa, espelho);
            escreveLog("Exportação para o RMS concluída no banco " + dbRMS.Database + (espelho ? " (espelho no " + Global.db.Database + ")" : "") + ": " + erros + " registro(s) não exportado(s)");
        }

        /// <summary>Grava as linhas carregadas de uma etapa; devolve os registros não gravados.</summary>
        private int exportaEtapaRMS(string etapa, System.Data.DataSet carregado, GravarEtapaExportacaoRMS gravar, bool gravarEspelho)
        {
            int countErros = 0;
            if (carregado.Tables.Count == 0 || carregado.Tables[0].Rows.Count == 0)
                escreveLog("     " + etapa + ": 0 registro(s)");
            else
                gravar(carregado.Tables[0], ref countErros, gravarEspelho);
            return countErros;
        }

        #endregion
    }
}
