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

        #region SINTEGRA e EFD

        private void btnGerarEFD_Click(object sender, EventArgs e)
        {
            StructsEFD.stcRegEFD registro = new StructsEFD.stcRegEFD();
            registro.dataInicial = dtpDataDe.Value.Date;
            registro.dataFinal = dtpDataAte.Value.Date;
            registro.indicadorPerfil = cboPerfil.Text;
            registro.indicadorAtividade = cboAtividade.SelectedIndex;
            registro.informarInventario = chkInventario.Checked;

            EFD efd = new EFD(Global.db, Global.log);
            bool gerou = efd.geraArquivoEFD(registro, (int)nudLoja.Value, (int)nudContabilista.Value, (enmVersaoEFD)cboVersao.SelectedIndex);
            informaArquivo("EFD", gerou, gravaNaPasta(efd.gravarArquivo));
        }

        /// <summary>
        /// Grava o arquivo na pasta de txtPasta e devolve o nome do arquivo novo que apareceu nela
        /// (o nome é montado dentro de gravarArquivo), ou null se nada foi gravado.
        /// </summary>
        private string gravaNaPasta(Func<string, bool> gravarArquivo)
        {
            string pasta = txtPasta.Text;
            string[] antes = System.IO.Directory.Exists(pasta) ? System.IO.Directory.GetFiles(pasta) : new string[0];
            if (!gravarArquivo(pasta) || !System.IO.Directory.Exists(pasta))
                return null;
            foreach (string arquivo in System.IO.Directory.GetFiles(pasta))
                if (Array.IndexOf(antes, arquivo) < 0)
                    return arquivo;
            return null;
        }

        /// <summary>Mostra no quadro de log o resultado do trabalho e o arquivo gravado.</summary>
        private void informaArquivo(string trabalho, bool gerou, string arquivo)
        {
            if (arquivo == null)
                escreveLog(trabalho + ": nenhum arquivo gravado na pasta \"" + txtPasta.Text + "\".");
            else
                escreveLog(trabalho + (gerou ? " gerado sem falhas" : " gerado com falhas (veja as mensagens acima)") + "; arquivo gravado: " + arquivo);
        }

        #endregion
    }
}
