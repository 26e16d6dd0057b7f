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
    }
}
