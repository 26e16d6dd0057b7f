/*
 * Stand-in para Draberix.Solus.FindProd.AdvancedQuery (tela de pesquisa do fornecedor, ausente):
 * lista numa janela as linhas de Sql que atendem AditionalFilter, nas colunas de AddColumn, e
 * devolve em ID a primeira coluna da linha escolhida. Quem define Escolha (os testes) recebe as
 * linhas no lugar da janela e devolve a posição da escolhida (-1 para nenhuma).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Draberix.Database;

namespace Draberix.Solus.FindProd
{
    public class AdvancedQuery
    {
        /// <summary>Quando definido, escolhe a linha no lugar da janela.</summary>
        public static Func<DataTable, int> Escolha;

        private readonly DatabaseConnection db;
        private readonly string titulo;
        private readonly List<DataGridViewTextBoxColumn> colunas = new List<DataGridViewTextBoxColumn>();

        /// <param name="tela">Nome da tela que pesquisa.</param>
        /// <param name="pesquisa">Nome da pesquisa.</param>
        public AdvancedQuery(DatabaseConnection db, string tela, string pesquisa)
        {
            this.db = db;
            titulo = pesquisa;
        }

        public string Table { get; set; }
        public string Sql { get; set; }
        public string AditionalFilter { get; set; }

        /// <summary>Chave (primeira coluna) da linha escolhida.</summary>
        public SqlValue ID { get; private set; }

        public void AddColumn(string titulo, string campo, int largura, HorizontalAlignment alinhamento)
        {
            DataGridViewTextBoxColumn coluna = new DataGridViewTextBoxColumn();
            coluna.HeaderText = titulo;
            coluna.DataPropertyName = campo;
            coluna.Width = largura;
            coluna.DefaultCellStyle.Alignment = alinhamento == HorizontalAlignment.Right ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
            colunas.Add(coluna);
        }

        /// <summary>Mostra a pesquisa; true quando uma linha foi escolhida.</summary>
        public bool Confirmed()
        {
            string sql = Sql + (string.IsNullOrWhiteSpace(AditionalFilter) ? "" : " WHERE " + AditionalFilter);
            DataTable linhas = db.AsDataset(sql).Tables[0];
            ID = new SqlValue(null);
            int escolhida = Escolha != null ? Escolha(linhas) : mostra(linhas);
            if (escolhida < 0) return false;
            ID = new SqlValue(linhas.Rows[escolhida][colunas.Count > 0 ? colunas[0].DataPropertyName : linhas.Columns[0].ColumnName]);
            return true;
        }

        private int mostra(DataTable linhas)
        {
            using (Form janela = new Form())
            {
                DataGridView grade = new DataGridView();
                grade.Dock = DockStyle.Fill;
                grade.ReadOnly = true;
                grade.MultiSelect = false;
                grade.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                grade.AllowUserToAddRows = false;
                grade.AutoGenerateColumns = colunas.Count == 0;
                grade.Columns.AddRange(colunas.ToArray());
                grade.DataSource = linhas;
                grade.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) janela.DialogResult = DialogResult.OK; };
                Button ok = new Button();
                ok.Text = "OK";
                ok.Dock = DockStyle.Bottom;
                ok.DialogResult = DialogResult.OK;
                janela.Text = titulo;
                janela.Size = new System.Drawing.Size(800, 400);
                janela.Controls.Add(grade);
                janela.Controls.Add(ok);
                janela.AcceptButton = ok;
                if (janela.ShowDialog() != DialogResult.OK || grade.CurrentRow == null) return -1;
                return linhas.Rows.IndexOf(((DataRowView)grade.CurrentRow.DataBoundItem).Row);
            }
        }
    }
}
