/*
 * Stand-in para Draberix.Report.Reports (gerador de relatórios do fornecedor, ausente): em vez de
 * carregar o módulo do relatório (a DLL da etiqueta), mostra numa janela as linhas que recebeu.
 * Quem define Exibicao (os testes) recebe o módulo e os dados no lugar da janela.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Draberix.Report
{
    public static class Reports
    {
        /// <summary>Quando definido, recebe o módulo e os dados no lugar da janela.</summary>
        public static Action<string, DataSet> Exibicao;

        public static void Exibir(string modulo, DataSet dados)
        {
            Action<string, DataSet> exibicao = Exibicao;
            if (exibicao != null)
            {
                exibicao(modulo, dados);
                return;
            }
            using (Form janela = new Form())
            {
                DataGridView grade = new DataGridView();
                grade.Dock = DockStyle.Fill;
                grade.ReadOnly = true;
                grade.AllowUserToAddRows = false;
                grade.DataSource = dados.Tables[0];
                janela.Text = modulo + " - " + dados.Tables[0].Rows.Count + " etiqueta(s)";
                janela.Size = new System.Drawing.Size(800, 400);
                janela.Controls.Add(grade);
                janela.ShowDialog();
            }
        }
    }
}
