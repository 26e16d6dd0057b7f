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

        #region Excel

        /// <summary>Abre a tela de importação da planilha do fornecedor (OBLERA).</summary>
        private void btnImportarExcel_Click(object sender, EventArgs e)
        {
            escreveLog("Excel: importação da planilha do fornecedor aberta.");
            using (OBLERA.Formularios.frmImportarExcel frm = new OBLERA.Formularios.frmImportarExcel(Global.CodUser, Global.db))
                frm.ShowDialog(this);
            string pasta = System.IO.Path.GetDirectoryName(typeof(OBLERA.ValidacaoExcel).Assembly.Location);
            escreveLog("Excel: importação fechada. Fornecedor em " + pasta + "\\CodForn.xml, etiqueta em " + pasta + "\\Etiqueta_Dia.xml.");
        }

        #endregion
    }
}
