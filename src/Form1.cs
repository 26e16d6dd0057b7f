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

        #region Arquivo Auxiliar

        /// <summary>Grava o ArquivoAux.aux cifrado na pasta, com o ECF e o GT informados.</summary>
        private void btnGeraArquivoAux_Click(object sender, EventArgs e)
        {
            ARQUIVOAUXILIAR aux = new ARQUIVOAUXILIAR();
            ARQUIVOAUXILIAR.informacoesECF[] ecfs = { new ARQUIVOAUXILIAR.informacoesECF(txtNrFabricacao.Text, valorGTInformado()) };
            mostraProgresso(0, 1, 0);
            // Com cargaCFG false o id do PDV não entra no nome do arquivo: um id basta.
            bool gravou = aux.geraArquivoAuxPadrao(ecfs, new int[] { 1 }, txtPasta.Text, false);
            mostraProgresso(0, 1, 1);
            // geraArquivoAuxiliar devolve true mesmo quando a gravação falha; vale o arquivo gravado.
            escreveLog(gravou && System.IO.File.Exists(arquivoAuxiliar()) ? "Arquivo auxiliar gravado: " + arquivoAuxiliar() : "Arquivo auxiliar não gravado.");
        }

        /// <summary>Confere o número de fabricação e o GT do ECF com o arquivo auxiliar da pasta.</summary>
        private void btnVerificaECF_Click(object sender, EventArgs e)
        {
            ARQUIVOAUXILIAR aux = new ARQUIVOAUXILIAR();
            mostraProgresso(0, 1, 0);
            if (aux.verificaInfoECF(txtNrFabricacao.Text, valorGTInformado(), txtPasta.Text))
                escreveLog("ECF " + txtNrFabricacao.Text + " confere com o arquivo auxiliar " + arquivoAuxiliar());
            else
                escreveLog("ECF " + txtNrFabricacao.Text + " não confere com o arquivo auxiliar. " + motivoArquivoAux(aux));
            mostraProgresso(0, 1, 1);
        }

        /// <summary>Troca o GT do ECF no arquivo auxiliar da pasta.</summary>
        private void btnAtualizaGT_Click(object sender, EventArgs e)
        {
            ARQUIVOAUXILIAR aux = new ARQUIVOAUXILIAR();
            mostraProgresso(0, 1, 0);
            if (aux.atualizaValorGT(txtNrFabricacao.Text, valorGTInformado(), txtPasta.Text))
                escreveLog("GT do ECF " + txtNrFabricacao.Text + " atualizado para " + valorGTInformado().ToString("#,##0.00") + " em " + arquivoAuxiliar());
            else
                escreveLog("GT do ECF " + txtNrFabricacao.Text + " não atualizado. " + motivoArquivoAux(aux));
            mostraProgresso(0, 1, 1);
        }

        private decimal valorGTInformado()
        {
            return Draberix.Class.ConvertValue.ToDecimal(txtValorGT.Text);
        }

        private string arquivoAuxiliar()
        {
            return System.IO.Path.Combine(txtPasta.Text, "ArquivoAux.aux");
        }

        /// <summary>Por que a leitura ou a conferência falhou, conforme as marcas do ARQUIVOAUXILIAR.</summary>
        private static string motivoArquivoAux(ARQUIVOAUXILIAR aux)
        {
            if (aux.ArquivoCorrompido)
                return "Arquivo auxiliar corrompido.";
            return aux.MsgErro != "" ? aux.MsgErro : "Número de fabricação não encontrado no arquivo auxiliar.";
        }

        #endregion

        #region PWS
        /// <summary>
        /// Exporta para o banco PWS a empresa da loja, os clientes (favorecidos) e os gêneros
        /// (categorias) do Solus, nesta ordem: as outras tabelas levam o id da empresa.
        /// </summary>
        private void btnExportarPWS_Click(object sender, EventArgs e)
        {
            PWS.PWS.SetaProgressoTotal = mostraProgressoTotalPWS;
            PWS.PWS.SetaProgressoEtapa = mostraProgressoEtapaPWS;
            int codLoja = (int)nudLoja.Value;
            escreveLog("Exportação para o PWS da loja " + codLoja + " iniciada");

            System.Data.DataTable tbEmpresa = PWS.Solus.SolusSQL.Consulta(Global.db,
                "SELECT E.RAZAOSOCIAL, E.FANTASIA, E.CNPJ, E.IE, E.IM, E.ENDERECO, E.NRCASA, E.COMPLEMENTO, E.BAIRRO, E.CEP, E.FONE, E.EMAIL,"
                + " M.COD_IBGE AS CODIBGE_MUNICIPIO FROM EMPRESA E LEFT OUTER JOIN CDMUNICIPIOS M ON M.DESCRICAO = E.CIDADE WHERE E.CODLOJA = @p0", codLoja);
            if (tbEmpresa.Rows.Count == 0)
            {
                escreveLog("A loja " + codLoja + " não está na tabela EMPRESA do Solus: nada foi exportado");
                return;
            }

            int erros = 0, errosTotal = 0;
            int idEmpresa = -1;
            new PWS.DADOS.DADOS_EMPRESA(dbPWS).GravarDadosEmpresa(tbEmpresa, ref erros, ref idEmpresa);
            errosTotal += erros;
            if (idEmpresa <= 0)
            {
                escreveLog("A empresa não foi gravada no PWS: exportação interrompida");
                return;
            }

            System.Data.DataTable tbFavorecidos = PWS.Solus.SolusSQL.Consulta(Global.db,
                "SELECT C.RAZAOSOCIAL, C.FANTASIA, C.CNPJ, C.IE, C.ENDERECO, C.NRCASA, C.COMPLEMENTO, C.BAIRRO, C.CEP, C.FONE, C.EMAIL,"
                + " M.COD_IBGE AS CODIBGE_MUNICIPIO FROM CDCLIENTES C LEFT OUTER JOIN CDMUNICIPIOS M ON M.DESCRICAO = C.CIDADE ORDER BY C.CODCLI");
            System.Collections.Generic.List<PWS.dadosFAVORECIDO> lstFavorecidos = new System.Collections.Generic.List<PWS.dadosFAVORECIDO>();
            new PWS.DADOS.DADOS_FAVORECIDOS(dbPWS, idEmpresa).GravarDadosFavorecidos(tbFavorecidos, ref erros, ref lstFavorecidos);
            errosTotal += erros;

            System.Data.DataTable tbGeneros = PWS.Solus.SolusSQL.Consulta(Global.db, "SELECT DESCRICAO FROM CDGENEROS ORDER BY CODGENERO");
            System.Collections.Generic.List<PWS.dadosCATEGORIA> lstCategorias = new System.Collections.Generic.List<PWS.dadosCATEGORIA>();
            new PWS.DADOS.DADOS_CATEGORIAS(dbPWS, idEmpresa).GravarDadosCategorias(tbGeneros, ref erros, ref lstCategorias);
            errosTotal += erros;

            escreveLog("Exportação para o PWS concluída (empresa " + idEmpresa + " no banco " + dbPWS.Database + "): "
                + errosTotal + " registro(s) não processado(s)");
        }

        /// <summary>Mensagens da exportação para o PWS no quadro de log.</summary>
        private void mostraProgressoTotalPWS(int valorAtual, int valorMaximo, bool executado, string processoAtual, int indexStatus)
        {
            if (valorAtual >= 0 && valorMaximo >= 0)
                mostraProgresso(0, valorMaximo, valorAtual);
            if (!string.IsNullOrEmpty(processoAtual))
                escreveLog(processoAtual.TrimStart('\n'));
        }

        /// <summary>Registros da etapa em processo na barra de progresso.</summary>
        private void mostraProgressoEtapaPWS(int valorAtual, int valorMaximo, string etapaProcesso)
        {
            mostraProgresso(0, valorMaximo, valorAtual);
        }
        #endregion
    }
}
