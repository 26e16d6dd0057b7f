/*
 * Reads a sales spreadsheet through Excel interop into a DataSet, turns its rows into ProdutoExcel
 * objects, and writes their prices back to the product table. RetornaDataSetDePastaVendas finds
 * each column by header text and keeps only rows whose status reads PODE PEDIR, and optionally
 * FLUXO. For each kept row it picks the first non-zero of four sale prices. RetornaListaProdutos
 * maps that table to products marked Inexistente, and AtualizarListaProdutosNoDBSOLUS updates
 * products marked Existente or Associacao through their supplier link. The shared state is the
 * connection, the parameter sections opened in the constructor (which fix rounding and decimals),
 * and a lazily built list of column letters.
 */
namespace Draberix.Arquivos.OBLERA
{
        using System;
        using System.IO;
        using System.Reflection;
        using System.Collections.Generic;
        using System.Data;
        using Microsoft.Office.Interop.Excel;

        using Draberix.Database;
        using Draberix.Solus.Param;
        using Draberix.Sql_Assistant;
        using Draberix.Functions;
        using Draberix.Class;
        using Draberix.Framework.Core;
        using Draberix.Framework.IO;
        using Draberix.Solus.FindProd;

		public partial class ArquivoExcel
        {

            /// <summary>
            /// Connection used for every query, insert and update in this class; it is also handed
            /// to Parametros and ChangeBar.
            /// </summary>
            private Database.DatabaseConnection _db;
            /// <summary>
            /// Its Vendas and Geral sections are opened in the constructor; Truncar_Vlr_Prod and
            /// the digit settings decide rounding and decimals in both readers and in
            /// RetornaListaProdutos.
            /// </summary>
            public Parametros param;

            /// <summary>
            /// Cache of sheet column letters filled on first use by Colunas; index i holds the
            /// letter of sheet column i + 1.
            /// </summary>
            private List<string> _Colunas = new List<string>();
            private int qtdeDec = 4;

            /// <summary>
            /// User code passed to ChangeBar when a product's barcode has to be swapped.
            /// </summary>
            private int _userCode = 0;
            /// <summary>
            /// Opens the Vendas and Geral parameter sections up front because later methods read
            /// their values on every call without opening them again.
            /// </summary>
            public ArquivoExcel(Database.DatabaseConnection db, int userCode)
                : base()
            {
                this._db = db;
                this.param = new Parametros(this._db);
                this.param.Vendas.Open();
                this.param.Geral.Open();
                this._userCode = userCode;
            }

            /// <summary>
            /// Builds the seven-column table filled by RetornaDataSetDePastaVendasOLD. That reader
            /// writes values by position, so the order Artigo, Nome, Marca, Formato, SECO, Custo,
            /// EAN here must match the order of its assignments. Columns are added without a
            /// DataType, which ADO.NET defaults to string.
            /// </summary>
            private DataSet RetornaEsquemaDeDataSet()
            {
                DataSet ds = new DataSet();
                DataTable tbl = new DataTable();
                ds.Tables.Add(tbl);

                //Artigo
                DataColumn col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Artigo.ToString();

                //Nome
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Nome.ToString();

                //Marca
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Marca.ToString();

                //Formato
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Formato.ToString();

                //SECO
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.SECO.ToString();

                //Custo
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Custo.ToString();

                //EAN
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.EAN.ToString();

                return ds;
            }

            /// <summary>
            /// Builds the eighteen-column table filled by RetornaDataSetDePastaVendas. That reader
            /// finds each slot by column name through GetIndexOfColumn(DataTable, ...), so the
            /// order here only fixes the row layout. Any column the reader does not assign stays
            /// null in the row.
            /// </summary>
            private DataSet RetornaEsquemaDeDataSetPromocao()
            {
                DataSet ds = new DataSet();
                DataTable tbl = new DataTable();
                ds.Tables.Add(tbl);

                //Artigo
                DataColumn col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Artigo.ToString();

                //Nome
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Nome.ToString();

                //Marca
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Marca.ToString();

                //Formato
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Formato.ToString();

                //EAN
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.EAN.ToString();

                //SECO
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.SECO.ToString();

                //CMMD
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.CMMD.ToString();

                //FLV
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.FLV.ToString();

                //LIQUIDOS
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.LIQUIDOS.ToString();

                //Custo
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Custo.ToString();

                //Miolo
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Miolo.ToString();

                //Capa
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Capa.ToString();

                //Destaque
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Destaque.ToString();

                //Fluxo
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Fluxo.ToString();

                //Status
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Status.ToString();

                //Preco Venda
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.PrecoVenda.ToString();

                //Promocao - Campo de ligação das Promoções
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.Promocao.ToString();

                //Dias de Promoção
                col = tbl.Columns.Add();
                col.ColumnName = enmColunas.DiasPromocao.ToString();

                return ds;
            }

            /// <summary>
            /// Looks up the main barcode that CDALTERNATIVO links to an alternative one. The
            /// barcode enters the SQL text through ToQuoted, the result text goes to CodBarraPrinc,
            /// and true is returned only when that text is non-empty.
            /// </summary>
            private bool PesquisaAlternativo(string CodBarraAlter, out string CodBarraPrinc)
            {
                string sql = "SELECT CODBARRA FROM CDALTERNATIVO WHERE BARRA = " + CodBarraAlter.ToQuoted();
                CodBarraPrinc = this._db.SQL(sql).ToString();
                return CodBarraPrinc != "";
            }

            private void InserirHistoricoDescricao(DateTime dataHoraServer, string descricaoProduto, int codprod)
            {
                // Appends one CDALTERPRODUTOS row holding a description and the moment it became
                // valid; DTFINAL is not set here and is only filled by the update in
                // GravarHistoricoDescricao.
                SqlAssistant sqlInsert = new SqlAssistant(this._db, "CDALTERPRODUTOS");
                sqlInsert.Clear();
                sqlInsert.AddField("CODPROD", codprod);
                sqlInsert.AddField("DESCRICAOANT", descricaoProduto);
                sqlInsert.AddField("DTINICIAL", enmTypeDateField.DateTime, dataHoraServer);
                sqlInsert.Insert();
            }

            /// <summary>
            /// Keeps a dated history of product descriptions. When descricaoAnt differs from the
            /// description now stored, the newest history row is closed at server time and a new
            /// row opens with the current description.
            /// </summary>
            private void GravarHistoricoDescricao(ProdutoExcel prod, int codprod, string descricaoAnt)
            {
                // Any exception raised inside ends in the empty catch, so the method returns
                // normally whether or not history was written.
                try
                {
                    // Reads the stored description and the registration date; the date is used
                    // only when the product has no history row yet.
                    DataSet dsProduto = this._db.AsDataset("SELECT DESCRICAO, DTCADAST FROM CDPRODUTOS WHERE CODPROD = " + codprod);
                    if (dsProduto != null
                        && dsProduto.Tables.Count > 0
                        && dsProduto.Tables[0] != null)
                    {
                        string descricaoAtual = ConvertValue.ToString("DESCRICAO", dsProduto);
                        DateTime dtCadast = ConvertValue.ToDateTime("DTCADAST", dsProduto);
                        // No history is recorded without a previous description or a positive
                        // product code.
                        if (!string.IsNullOrEmpty(descricaoAnt) && codprod > 0)
                        {
                            SqlAssistant sqlUpdate = new SqlAssistant(this._db, "CDALTERPRODUTOS");
                            sqlUpdate.Clear();
                            DateTime dataHoraServer = this._db.DateTimeServer();
                            // The comparison is on trimmed text and is case-sensitive, so a change
                            // in surrounding spaces alone writes no history.
                            if (!descricaoAnt.Trim().Equals(descricaoAtual.Trim()))
                            {
                                // The row with the highest IDALTERPRODUTOS for the product is
                                // taken as the one to close.
                                string sql = " SELECT TOP(1) IDALTERPRODUTOS FROM CDALTERPRODUTOS WHERE CODPROD = " + codprod + " ORDER BY 1 DESC";
                                int idalterprod = this._db.SQL(sql).ToInt();
                                // With no history row yet, one is seeded with the old description
                                // dated from the product's registration. The query then runs again
                                // to get the new row's id so that row can be closed below.
                                if (!(idalterprod > 0))
                                {
                                    InserirHistoricoDescricao(dtCadast, descricaoAnt, codprod);
                                    idalterprod = this._db.SQL(sql).ToInt();
                                }
                                // The old row is closed before the new one is inserted, and the
                                // new row starts one second later. With server time 10:00:00, the
                                // old row ends at 10:00:00 and the new one begins at 10:00:01.
                                sqlUpdate.AddField("DTFINAL", enmTypeDateField.DateTime, dataHoraServer);
                                sqlUpdate.Update("WHERE IDALTERPRODUTOS = " + idalterprod);

                                //Inserir Novo Historico
                                InserirHistoricoDescricao(dataHoraServer.AddSeconds(1), descricaoAtual, codprod);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Derives two descriptions from name, brand and format joined by single spaces. The
            /// long one allows 60 characters and the PDV one 40; when the joined text is longer,
            /// only the name is kept, cut by GetLeft. Example: a 30-character name, 10-character
            /// brand and 8-character format join to 50 characters, so descr gets all 50 while
            /// descrPDV falls back to the 30-character name.
            /// </summary>
            private void ConfigurarDescricaoProduto(ProdutoExcel prod, out string descr, out string descrPDV)
            {
                descr = string.Empty;
                descrPDV = string.Empty;
                string descrAux = prod.Nome.Trim() + " " + prod.Marca.Trim() + " " + prod.Formato.Trim();
                if (descrAux.Length <= 60)
                    descr = descrAux;
                else
                    descr = prod.Nome.Trim().GetLeft(60);
                if (descrAux.Length <= 40)
                    descrPDV = descrAux;
                else
                    descrPDV = prod.Nome.Trim().GetLeft(40);
            }

            /// <summary>
            /// Reads a spreadsheet with a fixed layout. Data starts at row 12, column B decides
            /// whether a row has content, and each field comes from a fixed column of that row.
            /// Reading stops after five consecutive rows with an empty column B.
            /// </summary>
            public DataSet RetornaDataSetDePastaVendasOLD(string caminhoArquivo)
            {
                DataSet ds = this.RetornaEsquemaDeDataSet();
                DataTable tbl = ds.Tables[0];
                Microsoft.Office.Interop.Excel.Worksheet planilha = null;
                try
                {
                    // A missing file raises FileNotFoundException, which the catch below throws on
                    // to the caller.
                    if (!File.Exists(caminhoArquivo))
                        throw new System.IO.FileNotFoundException();

                    tbl.TableName = "Pasta de Vendas";
                    planilha = this.GetWorksheet(caminhoArquivo, true);
                    if (planilha != null)
                    {
                        // Counts consecutive rows whose column B is empty; any filled row resets
                        // it to zero.
                        int qtdeLinhasSemConteudo = 0;
                        int linhaAtual = 12;
                        int limiteColunaAtual = linhaAtual;
                        while (qtdeLinhasSemConteudo < 5)
                        {
                            int numberCol = 0;
                            object[] Dados = new object[tbl.Columns.Count];
                            // Uses the displayed Text of the cell, so a cell that shows nothing
                            // counts as empty.
                            object value = planilha.get_Range("B" + linhaAtual).Text;
                            if (!String.IsNullOrEmpty(Convert.ToString(value)))
                            {
                                qtdeLinhasSemConteudo = 0;
                                // EntireRow returns a 1-based [1, n] array whose n-th item is
                                // sheet column n counted from A. So index 2 is B, 3 is C, 11 is K,
                                // 15 to 18 are O to R, and 21 is U.
                                var valoresLinha = planilha.Range["C" + linhaAtual].EntireRow.get_Value(Type.Missing) as object[,];
                                string nomeProduto = null;
                                string nomeDescr = null;
                                RoundingRule roundingRule = param.Vendas.Truncar_Vlr_Prod
                                    ? RoundingRule.Truncar : RoundingRule.Arredondar;
                                // Digit settings outside 1 to 4 fall back to 2: a DigitsPrecoVenda
                                // of 3 gives 3 decimals, while 0 or 6 gives 2.
                                int decimalsVenda = param.Geral.DigitsPrecoVenda >= 1
                                    && param.Geral.DigitsPrecoVenda <= 4 ? param.Geral.DigitsPrecoVenda : 2;
                                int decimalsCusto = param.Geral.DigitsPrecoCusto >= 1
                                    && param.Geral.DigitsPrecoCusto <= 4 ? param.Geral.DigitsPrecoCusto : 2;
                                int decimalsQtde = param.Geral.DigitsQtde >= 1
                                    && param.Geral.DigitsQtde <= 4 ? param.Geral.DigitsQtde : 2;
                                int decimalsAT = param.Geral.DigitsQtde >= 1
                                    && param.Geral.DigitsQtde <= 4 ? param.Geral.DigitsQtde : 2;
                                // Assignments follow the schema's column order: Artigo from B,
                                // Nome from C, Marca from D and Formato from E.
                                Dados[numberCol++] = ConvertType.ToString(valoresLinha[1, 2]);
                                Dados[numberCol++] = nomeProduto = ConvertType.ToString(valoresLinha[1, 3]);
                                Dados[numberCol++] = ConvertType.ToString(valoresLinha[1, 4]);
                                Dados[numberCol++] = ConvertType.ToString(valoresLinha[1, 5]);

                                // The sale price is the first non-zero value among columns O, P, Q
                                // and R; if all four are zero it stays zero.
                                decimal precoSeco = ConvertType.ToDecimal(valoresLinha[1, 15], decimalsVenda, roundingRule);
                                if (precoSeco == 0)
                                {
                                    precoSeco = ConvertType.ToDecimal(valoresLinha[1, 16], decimalsVenda, roundingRule);
                                    if (precoSeco == 0)
                                    {
                                        precoSeco = ConvertType.ToDecimal(valoresLinha[1, 17], decimalsVenda, roundingRule);
                                        if (precoSeco == 0)
                                        {
                                            precoSeco = ConvertType.ToDecimal(valoresLinha[1, 18], decimalsVenda, roundingRule);
                                        }
                                    }
                                }
                                Dados[numberCol++] = precoSeco;

                                // Cost comes from column U with the cost decimals, then EAN from
                                // column K, filling the last two schema slots.
                                Dados[numberCol++] = ConvertType.ToDecimal(valoresLinha[1, 21], decimalsCusto, roundingRule);
                                Dados[numberCol++] = nomeDescr = ConvertType.ToString(valoresLinha[1, 11]);
                                tbl.Rows.Add(Dados);
                            }
                            else
                            {
                                qtdeLinhasSemConteudo++;
                            }
                            linhaAtual++;
                        }
                        // Closes the Excel application once the row loop has ended.
                        planilha.Application.Quit();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {

                }
                return ds;
            }

            /// <summary>
            /// Reads a spreadsheet whose columns are found by header text instead of fixed
            /// positions. When a required header is missing, it sets msgErro and returns the
            /// dataset with no rows. Exceptions go on to the caller, and the finally block closes
            /// Excel whenever a worksheet was obtained.
            /// </summary>
            public DataSet RetornaDataSetDePastaVendas(string caminhoArquivo, enmTipoEmpresa tipoEmpresa, bool somenteFluxo, out String msgErro)
            {
                msgErro = null;
                DataSet ds = this.RetornaEsquemaDeDataSetPromocao();
                DataTable tbl = ds.Tables[0];
                Microsoft.Office.Interop.Excel.Worksheet planilha = null;
                try
                {
                    if (!File.Exists(caminhoArquivo))
                        throw new System.IO.FileNotFoundException();

                    tbl.TableName = "Pasta de Vendas";
                    planilha = this.GetWorksheet(caminhoArquivo, true);
                    if (planilha != null)
                    {
                        int qtdeLinhasSemConteudo = 0;
                        int linhaCabecalho = -1;
                        // Used for the errors on the shared headers; {0} becomes the enum name of
                        // the missing header.
                        string formatoMsgErro = "Erro ao localizar o cabeçalho \"{0}\" no arquivo";

                        string colunaArtigo = null;
                        // Artigo is matched exactly anywhere in the used range, and its row
                        // becomes the header row. Every other header is then searched only in that
                        // row, by case-insensitive substring.
                        GetPositionOfValue(planilha, enmColunas.Artigo.ToString(), out colunaArtigo, out linhaCabecalho);
                        if (colunaArtigo == null || linhaCabecalho == -1)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.Artigo.ToString());
                            return ds;
                        }

                        string colunaNome = null;
                        GetColumnOfValue(planilha, enmColunas.Nome.ToString(), linhaCabecalho, out colunaNome);
                        if (colunaNome == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.Nome.ToString());
                            return ds;
                        }

                        string colunaMarca = null;
                        GetColumnOfValue(planilha, enmColunas.Marca.ToString(), linhaCabecalho, out colunaMarca);
                        if (colunaMarca == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.Marca.ToString());
                            return ds;
                        }

                        string colunaFormato = null;
                        GetColumnOfValue(planilha, enmColunas.Formato.ToString(), linhaCabecalho, out colunaFormato);
                        if (colunaFormato == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.Formato.ToString());
                            return ds;
                        }

                        string colunaEAN = null;
                        GetColumnOfValue(planilha, enmColunas.EAN.ToString(), linhaCabecalho, out colunaEAN);
                        if (colunaEAN == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.EAN.ToString());
                            return ds;
                        }

                        string colunaSeco = null;
                        GetColumnOfValue(planilha, enmColunas.SECO.ToString(), linhaCabecalho, out colunaSeco);
                        if (colunaSeco == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.SECO.ToString());
                            return ds;
                        }

                        string colunaCmmd = null;
                        GetColumnOfValue(planilha, enmColunas.CMMD.ToString(), linhaCabecalho, out colunaCmmd);
                        if (colunaCmmd == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.CMMD.ToString());
                            return ds;
                        }

                        string colunaFlv = null;
                        GetColumnOfValue(planilha, enmColunas.FLV.ToString(), linhaCabecalho, out colunaFlv);
                        if (colunaFlv == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.FLV.ToString());
                            return ds;
                        }

                        string colunaLiquidos = null;
                        GetColumnOfValue(planilha, enmColunas.LIQUIDOS.ToString().Replace("LI", ""), linhaCabecalho, out colunaLiquidos);
                        if (colunaLiquidos == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.LIQUIDOS.ToString());
                            return ds;
                        }

                        string colunaCusto = null;
                        GetColumnOfValue(planilha, enmColunas.Custo.ToString(), linhaCabecalho, out colunaCusto);
                        if (colunaCusto == null)
                        {
                            msgErro = String.Format(formatoMsgErro, enmColunas.Custo.ToString());
                            return ds;
                        }

                        // Holds the column for the chosen company size; its cells carry the status
                        // that must read PODE PEDIR for a row to be kept.
                        string colunaTipoEmpresa = null;

                        if (tipoEmpresa == enmTipoEmpresa.Pequena)
                        {
                            GetColumnOfValue(planilha, enmColunas.Pequena.ToString(), linhaCabecalho, out colunaTipoEmpresa);
                            if (colunaTipoEmpresa == null)
                            {
                                msgErro = "Erro ao localizar o cabeçalho " + enmColunas.Pequena.ToString() + " no arquivo";
                                return ds;
                            }
                        }
                        else if (tipoEmpresa == enmTipoEmpresa.Media)
                        {
                            // Media with e replaced by é is searched as Média, matching the
                            // accented header; the error text keeps the plain enum name.
                            GetColumnOfValue(planilha, enmColunas.Media.ToString().Replace("e", "é"), linhaCabecalho, out colunaTipoEmpresa);
                            if (colunaTipoEmpresa == null)
                            {
                                msgErro = "Erro ao localizar o cabeçalho " + enmColunas.Media.ToString() + " no arquivo";
                                return ds;
                            }
                        }
                        else if (tipoEmpresa == enmTipoEmpresa.Grande)
                        {
                            GetColumnOfValue(planilha, enmColunas.Grande.ToString(), linhaCabecalho, out colunaTipoEmpresa);
                            if (colunaTipoEmpresa == null)
                            {
                                msgErro = "Erro ao localizar o cabeçalho " + enmColunas.Grande.ToString() + " no arquivo";
                                return ds;
                            }
                        }

                        string colunaFluxo = null;
                        GetColumnOfValue(planilha, enmColunas.Fluxo.ToString(), linhaCabecalho, out colunaFluxo);
                        if (colunaFluxo == null)
                        {
                            msgErro = "Erro ao localizar o cabeçalho " + enmColunas.Fluxo.ToString() + " no arquivo";
                            return ds;
                        }

                        // Data rows start right under the header row, and reading stops after five
                        // consecutive rows whose Artigo cell shows no text.
                        int linhaAtual = linhaCabecalho + 1;
                        while (qtdeLinhasSemConteudo < 5)
                        {
                            object[] Dados = new object[tbl.Columns.Count];
                            object value = planilha.get_Range(colunaArtigo + linhaAtual).Text;
                            // A row with an Artigo resets the blank counter even when the filters
                            // below drop it.
                            if (!String.IsNullOrEmpty(Convert.ToString(value)))
                            {
                                qtdeLinhasSemConteudo = 0;
                                // The whole sheet row is read once; GetIndexOfColumn turns each
                                // found letter into the matching 1-based index of this array.
                                var valoresLinha = planilha.Range[colunaNome + linhaAtual].EntireRow.get_Value(Type.Missing) as object[,];
                                string nomeProduto = null;
                                RoundingRule roundingRule = param.Vendas.Truncar_Vlr_Prod
                                    ? RoundingRule.Truncar : RoundingRule.Arredondar;
                                int decimalsVenda = param.Geral.DigitsPrecoVenda >= 1
                                    && param.Geral.DigitsPrecoVenda <= 4 ? param.Geral.DigitsPrecoVenda : 2;
                                int decimalsCusto = param.Geral.DigitsPrecoCusto >= 1
                                    && param.Geral.DigitsPrecoCusto <= 4 ? param.Geral.DigitsPrecoCusto : 2;
                                int decimalsQtde = param.Geral.DigitsQtde >= 1
                                    && param.Geral.DigitsQtde <= 4 ? param.Geral.DigitsQtde : 2;
                                int decimalsAT = param.Geral.DigitsQtde >= 1
                                    && param.Geral.DigitsQtde <= 4 ? param.Geral.DigitsQtde : 2;

                                //pegar a coluna "Tipo por Empresa" para validar o "PODE PEDIR" 
                                string tipoPorEmpresaStr = ConvertType.ToString(valoresLinha[1, GetIndexOfColumn(colunaTipoEmpresa)]).ToUpper().TrimStart().TrimEnd();//pegar todos os valores conforme a coluna definida.
                                //pegar a coluna de fluxo para validar o fluxo
                                string fluxoStr = ConvertType.ToString(valoresLinha[1, GetIndexOfColumn(colunaFluxo)]).ToUpper().TrimStart().TrimEnd();//pegar todos os valores conforme a coluna definida.
                                //verificar se o produto pode ser pedido
                                bool podePedir = tipoPorEmpresaStr == "PODE PEDIR";

                                // A row is kept only when its status reads PODE PEDIR after
                                // uppercasing and trimming. With somenteFluxo set, its Fluxo cell
                                // must also read FLUXO; otherwise Fluxo is not checked.
                                if (podePedir && (somenteFluxo ? fluxoStr == "FLUXO" : true))
                                {
                                    // Each value goes to the slot GetIndexOfColumn finds by name,
                                    // so the schema's column order does not matter here.
                                    Dados[GetIndexOfColumn(tbl, enmColunas.Artigo)] = ConvertType.ToString(valoresLinha[1, GetIndexOfColumn(colunaArtigo)]);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.Nome)] = nomeProduto = ConvertType.ToString(valoresLinha[1, GetIndexOfColumn(colunaNome)]);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.Marca)] = ConvertType.ToString(valoresLinha[1, GetIndexOfColumn(colunaMarca)]);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.Formato)] = ConvertType.ToString(valoresLinha[1, GetIndexOfColumn(colunaFormato)]);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.EAN)] = ConvertType.ToString(valoresLinha[1, GetIndexOfColumn(colunaEAN)]);

                                    // The four sale prices use the sale decimals and the rounding
                                    // rule from the parameters; cost below uses the cost decimals.
                                    decimal precoSeco = ConvertType.ToDecimal(valoresLinha[1, GetIndexOfColumn(colunaSeco)], decimalsVenda, roundingRule);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.SECO)] = precoSeco;

                                    decimal precoCmmd = ConvertType.ToDecimal(valoresLinha[1, GetIndexOfColumn(colunaCmmd)], decimalsVenda, roundingRule);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.CMMD)] = precoCmmd;

                                    decimal precoFlv = ConvertType.ToDecimal(valoresLinha[1, GetIndexOfColumn(colunaFlv)], decimalsVenda, roundingRule);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.FLV)] = precoFlv;

                                    decimal precoLiq = ConvertType.ToDecimal(valoresLinha[1, GetIndexOfColumn(colunaLiquidos)], decimalsVenda, roundingRule);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.LIQUIDOS)] = precoLiq;

                                    decimal precoCusto = ConvertType.ToDecimal(valoresLinha[1, GetIndexOfColumn(colunaCusto)], decimalsCusto, roundingRule);
                                    Dados[GetIndexOfColumn(tbl, enmColunas.Custo)] = precoCusto;

                                    // Status and Fluxo keep the uppercase, trimmed text the filter
                                    // tested.
                                    Dados[GetIndexOfColumn(tbl, enmColunas.Status)] = tipoPorEmpresaStr;
                                    Dados[GetIndexOfColumn(tbl, enmColunas.Fluxo)] = fluxoStr;

                                    // PrecoVenda takes the first non-zero price in the order SECO,
                                    // CMMD, FLV, LIQUIDOS, or zero if none. With SECO 0, CMMD 0
                                    // and FLV 4.99 it becomes 4.99.
                                    decimal precoReal = precoSeco == 0 ? precoCmmd == 0 ? precoFlv == 0 ? precoLiq == 0 ? decimal.Zero : precoLiq : precoFlv : precoCmmd : precoSeco;
                                    Dados[GetIndexOfColumn(tbl, enmColunas.PrecoVenda)] = precoReal;

                                    tbl.Rows.Add(Dados);
                                }
                            }
                            else
                            {
                                qtdeLinhasSemConteudo++;
                            }
                            linhaAtual++;
                        }
                    }
                    else
                    {
                        // Set when no worksheet is obtained; the dataset then comes back with no
                        // rows.
                        msgErro = "Erro ao abrir o arquivo.";
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Runs on every exit, including the early returns for missing headers, so
                    // Excel is closed whenever a worksheet was opened.
                    if (planilha != null)
                        planilha.Application.Quit();
                }
                return ds;
            }

            /// <summary>
            /// Decides whether a highlight describes a timed promotion. A highlight containing
            /// LEVE, COMPRA, UNIDADE or PACK never counts. Otherwise miolo or capa must be exactly
            /// "X", and the day count comes from the first of "2 DIAS", "4 DIAS", "7 DIAS" found,
            /// matched case-sensitively. Example: capa "X" with destaque "OFERTA 4 DIAS" gives 4
            /// days and true; a null destaque throws and ends as false.
            /// </summary>
            private bool emPromocao(string miolo, string capa, string destaque, out int diasPromocao)
            {
                diasPromocao = 0;
                try
                {
                    if ((destaque.Contains("LEVE")
                        || destaque.Contains("COMPRA")
                        || destaque.Contains("UNIDADE"))
                        || destaque.Contains("PACK"))
                    {
                        return false;
                    }
                    else if (miolo == "X"
                        || capa == "X")
                    {
                        if (destaque.Contains("2 DIAS"))
                        {
                            diasPromocao = 2;
                        }
                        else if (destaque.Contains("4 DIAS"))
                        {
                            diasPromocao = 4;
                        }
                        else if (destaque.Contains("7 DIAS"))
                        {
                            diasPromocao = 7;
                        }
                    }
                    return diasPromocao > 0;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Scans the used range row by row, left to right, for the first cell whose value text
            /// equals value exactly, case included. column gets the sheet letter and line the
            /// absolute sheet row; they stay null and -1 when nothing matches, and the return value
            /// reports whether a match was found.
            /// </summary>
            private bool GetPositionOfValue(Microsoft.Office.Interop.Excel.Worksheet planilha, string value, out string column, out int line)
            {
                column = null;
                line = -1;
                var excelRange = planilha.UsedRange;
                foreach (Range rw in excelRange.Rows)
                {
                    foreach (Range cl in rw.Columns)
                    {
                        if ((cl.get_Value(Type.Missing) != null)
                            && (Convert.ToString(cl.get_Value(Type.Missing)) == value))
                        {
                            // cl.Column is the 1-based sheet column, so column 1 maps to
                            // Colunas[0], which is A.
                            column = Colunas[cl.Column - 1];
                            line = rw.Row;
                            break;
                        }
                    }
                    // The inner break leaves only the column loop; this check stops the row loop
                    // as well.
                    if (column != null && line != -1)
                    {
                        break;
                    }
                }
                return column != null && line != -1;
            }

            /// <summary>
            /// Returns the letter of the leftmost cell in the given sheet row whose text contains
            /// value, ignoring case. Because substrings count, an earlier cell that merely contains
            /// the word wins over a later exact header.
            /// </summary>
            private bool GetColumnOfValue(Microsoft.Office.Interop.Excel.Worksheet planilha, string value, int line, out string column)
            {
                column = null;
                var excelRange = planilha.UsedRange;
                // Rows of UsedRange are indexed from the range's first row, so the sheet row is
                // converted first. With the used range starting at row 3 and the header on row 5,
                // this reads Rows[3].
                Range r = excelRange.Rows[line - excelRange.Row + 1];
                foreach (Range cl in r.Columns)
                {
                    if ((cl.get_Value(Type.Missing) != null)
                        && (Convert.ToString(cl.get_Value(Type.Missing)) != null)
                        && (Convert.ToString(cl.get_Value(Type.Missing)).ToUpper().Contains(value.ToUpper())))
                    {
                        column = Colunas[cl.Column - 1];
                        break;
                    }
                }
                return column != null;
            }

            /// <summary>
            /// Turns a column letter into its 1-based sheet index, matching the indexes of the
            /// EntireRow array: C gives 3 and AA gives 27. A letter not in Colunas, null included,
            /// gives 0.
            /// </summary>
            private int GetIndexOfColumn(string column)
            {
                try
                {
                    return Colunas.IndexOf(column) + 1;
                }
                catch
                {
                    return -1;
                }
            }

            /// <summary>
            /// Returns the 0-based position of the named column in the table, which is also its
            /// slot in the array passed to Rows.Add. DataColumnCollection.IndexOf gives -1 when the
            /// name is absent.
            /// </summary>
            private int GetIndexOfColumn(DataTable table, enmColunas column)
            {
                try
                {
                    return table.Columns.IndexOf(column.ToString());
                }
                catch
                {
                    return -1;
                }
            }

            /// <summary>
            /// Builds the letter list on first use: 26 single letters, then 26 × 26 = 676 pairs
            /// from AA to ZZ, 702 entries in all. Only sheet columns 1 to 702 therefore have a
            /// letter.
            /// </summary>
            private List<string> Colunas
            {
                get
                {
                    if (_Colunas == null
                        || _Colunas.Count == 0)
                    {
                        _Colunas = new List<string>();
                        var alfabeto = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        //1 LETRA - ADICIONA AO ARRAY
                        foreach (char letra in alfabeto)
                        {
                            _Colunas.Add(letra + "");
                        }
                        //2 LETRA - Ex: AA AB AC ETC ADICIONA AO ARRAY
                        foreach (char letra in alfabeto)
                        {
                            // Pairs are added with the first letter outermost, giving AA, AB ...
                            // AZ, BA, so list position follows sheet column order.
                            for (int i = 0; i < alfabeto.Length; i++)
                            {
                                _Colunas.Add(letra + "" + alfabeto[i] + "");
                            }
                        }
                    }
                    return _Colunas;
                }
            }

            /// <summary>
            /// Maps each row of the first table to a ProdutoExcel; a null dataset or one with no
            /// tables gives an empty list. The sale value is read from a PrecoVenda column, as
            /// built by RetornaEsquemaDeDataSetPromocao. A table without that column makes the row
            /// indexer throw, and the catch passes the exception on.
            /// </summary>
            public List<ProdutoExcel> RetornaListaProdutos(DataSet dset)
            {
                List<ProdutoExcel> produtos = new List<ProdutoExcel>();
                try
                {
                    if (dset != null
                        && dset.Tables.Count > 0
                        && dset.Tables[0] != null)
                    {
                        DataTable tblProdutos = dset.Tables[0];
                        RoundingRule roundingRule = param.Vendas.Truncar_Vlr_Prod
                            ? RoundingRule.Truncar : RoundingRule.Arredondar;
                        int decimalsVenda = param.Geral.DigitsPrecoVenda >= 1
                            && param.Geral.DigitsPrecoVenda <= 4 ? param.Geral.DigitsPrecoVenda : 2;
                        int decimalsCusto = param.Geral.DigitsPrecoCusto >= 1
                            && param.Geral.DigitsPrecoCusto <= 4 ? param.Geral.DigitsPrecoCusto : 2;
                        int decimalsQtde = param.Geral.DigitsQtde >= 1
                            && param.Geral.DigitsQtde <= 4 ? param.Geral.DigitsQtde : 2;
                        int decimalsAT = param.Geral.DigitsQtde >= 1
                            && param.Geral.DigitsQtde <= 4 ? param.Geral.DigitsQtde : 2;
                        for (int i = 0; i < tblProdutos.Rows.Count; i++)
                        {
                            ProdutoExcel prod = new ProdutoExcel();
                            prod.Artigo = ConvertType.ToString(tblProdutos.Rows[i][enmColunas.Artigo.ToString()]);
                            prod.Nome = ConvertType.ToString(tblProdutos.Rows[i][enmColunas.Nome.ToString()]);
                            prod.Marca = ConvertType.ToString(tblProdutos.Rows[i][enmColunas.Marca.ToString()]);
                            prod.Formato = ConvertType.ToString(tblProdutos.Rows[i][enmColunas.Formato.ToString()]);
                            // VlrSeco receives the chosen sale price, not the SECO column, rounded
                            // again with the current sale decimals and rule.
                            prod.VlrSeco = ConvertType.ToDecimal(tblProdutos.Rows[i][enmColunas.PrecoVenda.ToString()], decimalsVenda, roundingRule);
                            prod.VlrCustoUnidade = ConvertType.ToDecimal(tblProdutos.Rows[i][enmColunas.Custo.ToString()], decimalsCusto, roundingRule);
                            prod.EAN = ConvertType.ToString(tblProdutos.Rows[i][enmColunas.EAN.ToString()]);
                            // AtualizarListaProdutosNoDBSOLUS handles only Existente or
                            // Associacao, so this status must change before a product can be
                            // updated.
                            prod.Stats = ProdutoExcelStats.Inexistente;
                            produtos.Add(prod);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return produtos;
            }

            /// <summary>
            /// Writes spreadsheet prices into CDPRODUTOS for products marked Existente or
            /// Associacao, finding each one through its supplier link in PRODFORN. Results are left
            /// on each product: Stats becomes Atualizado on success, and ErrorMessagesOnUpdate says
            /// why a product was not updated. Nothing runs when codFornecedor is zero or less.
            /// </summary>
            public void AtualizarListaProdutosNoDBSOLUS(List<ProdutoExcel> prodsExcel, int codFornecedor)
            {
                try
                {
                    // One server timestamp is read for the whole batch, so every product updated
                    // in this call gets the same date and hour values.
                    DateTime dataHoraServer = this._db.DateTimeServer();
                    bool atualizou = false;
                    List<ProdutoExcel> prodAtualizar = prodsExcel.FindAll(p => p.Stats == ProdutoExcelStats.Existente
                        || p.Stats == ProdutoExcelStats.Associacao);
                    if (prodAtualizar.Count > 0)
                    {
                        if (codFornecedor > 0)
                        {
                            for (int i = 0; i < prodAtualizar.Count; i++)
                            {
                                // Reset for each product so the outcome of one product does not
                                // carry over to the next.
                                atualizou = false;
                                ProdutoExcel prod = prodAtualizar[i];
                                // Messages from an earlier attempt are cleared, so the list
                                // reflects only this run.
                                prod.ErrorMessagesOnUpdate.Clear();
                                if (prod != null)
                                {
                                    string ean = prod.EAN.AsString().Trim();
                                    string artigo = prod.Artigo.AsString().Trim();
                                    string descricao = prod.Nome.AsString().Trim();
                                    // All three checks run, so a product can collect several
                                    // messages; any message skips the database work for that
                                    // product.
                                    if (string.IsNullOrEmpty(artigo))
                                    {
                                        prod.ErrorMessagesOnUpdate.Add("Codigo do artigo nulo ou vazio");
                                    }
                                    if (string.IsNullOrEmpty(ean))
                                    {
                                        prod.ErrorMessagesOnUpdate.Add("Codigo de barras vazio");
                                    }
                                    if (string.IsNullOrEmpty(descricao))
                                    {
                                        prod.ErrorMessagesOnUpdate.Add("Nome do produto nulo ou vazio");
                                    }
                                    if (!(prod.ErrorMessagesOnUpdate.Count > 0))
                                    {
                                        // Finds the product through PRODFORN by supplier code and
                                        // the Artigo read as an integer, joined on barcode to
                                        // CDPRODUTOS.
                                        DataSet dsProduto = this._db.AsDataset(" SELECT"
                                            + " P.CODBARRA,"
                                            + " P.DESCRICAO,"
                                            + " P.CODPROD,"
                                            + " PF.CODFORN,"
                                            + " PF.CODPRODFORN"
                                            + " FROM CDPRODUTOS P"
                                            + "  INNER JOIN PRODFORN PF ON"
                                            + "  P.CODBARRA = PF.CODBARRA"
                                            + "  WHERE"
                                            + "  PF.CODFORN = " + codFornecedor
                                            + " AND PF.CODPRODFORN = " + ConvertValue.ToInt(artigo)
                                            );
                                        if (dsProduto != null
                                            && dsProduto.Tables.Count > 0
                                            && dsProduto.Tables[0] != null)
                                        {
                                            //Encontrou o vinculo entre Fornecedor x Produto (PRODFORN)
                                            string eanSolus = ConvertValue.ToString("CODBARRA", dsProduto);
                                            int codprodSolus = ConvertValue.ToInt("CODPROD", dsProduto);
                                            string nomeSolus = ConvertValue.ToString("DESCRICAO", dsProduto);
                                            // An empty barcode or a non-positive product code from
                                            // the lookup is reported as a missing product-supplier
                                            // link, the same message given when no dataset comes
                                            // back.
                                            if (!string.IsNullOrEmpty(eanSolus)
                                                && codprodSolus > 0)
                                            {
                                                // Both prices must be above zero; otherwise nothing
                                                // is written and one message reports the zero-price
                                                // case.
                                                if (prod.VlrSeco > 0 && prod.VlrCustoUnidade > 0)
                                                {
                                                    List<string> msgErroOnvalidate = new List<string>();
                                                    List<string> sqlCommands = new List<string>();
                                                    SqlAssistant sqlUpdate = new SqlAssistant(this._db);
                                                    sqlUpdate.Clear();
                                                    sqlUpdate.Table = "CDPRODUTOS";

                                                    if (prod.VlrSeco > 0)
                                                    {
                                                        sqlUpdate.AddField("PRECOVEND", prod.VlrSeco);
                                                    }
                                                    if (prod.VlrCustoUnidade > 0)
                                                    {
                                                        sqlUpdate.AddField("PRECOCUSTO", prod.VlrCustoUnidade);
                                                    }
                                                    // Change date, price date and price validity take
                                                    // the server date, and the two hour fields take the
                                                    // server time.
                                                    sqlUpdate.AddField("DTALTER", enmTypeDateField.Date, dataHoraServer);
                                                    sqlUpdate.AddField("DTALTERPRECO", enmTypeDateField.Date, dataHoraServer);
                                                    sqlUpdate.AddField("DTVALIDPRECO", enmTypeDateField.Date, dataHoraServer);
                                                    sqlUpdate.AddField("HRALTER", enmTypeDateField.Hour, dataHoraServer);
                                                    sqlUpdate.AddField("HRALTERPRECO", enmTypeDateField.Hour, dataHoraServer);
                                                    // Update reports whether the row was written and
                                                    // fills msgErroOnvalidate with validation messages;
                                                    // those decide which error text is recorded below.
                                                    atualizou = sqlUpdate.Update(" WHERE CODPROD = " + codprodSolus,
                                                       sqlCommands,
                                                       out msgErroOnvalidate);
                                                    if (atualizou)
                                                    {
                                                        prod.Stats = ProdutoExcelStats.Atualizado;
                                                        // When the spreadsheet EAN differs from the stored
                                                        // barcode, ChangeBar is run with the stored and the
                                                        // spreadsheet barcode. If it fails, the price update
                                                        // already written stays, but the product goes back
                                                        // to Existente with a message.
                                                        if (!ean.Equals(eanSolus))
                                                        {
                                                            ChangeBar changeBar = new ChangeBar(this._db, this._userCode, eanSolus, ean);
                                                            if (!changeBar.RunChangeBar())
                                                            {
                                                                prod.ErrorMessagesOnUpdate.Add("Não é possivel realizar a troca de código de barras");
                                                                prod.Stats = ProdutoExcelStats.Existente;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Validation messages are reported as a barcode
                                                        // already in use; a failure without them gets the
                                                        // generic save error.
                                                        if (msgErroOnvalidate.Count > 0)
                                                        {
                                                            prod.ErrorMessagesOnUpdate.Add("Não foi possível atualizar o produto porque o código de barra já está sendo utilizado");
                                                        }
                                                        else
                                                        {
                                                            prod.ErrorMessagesOnUpdate.Add("Erro quando tentou-se gravar o produto");
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    prod.ErrorMessagesOnUpdate.Add("Preço de custo e/ou venda igual a 0");
                                                }
                                            }
                                            else
                                            {
                                                prod.ErrorMessagesOnUpdate.Add("Não possui associação produto-fornecedor");
                                            }
                                        }
                                        else
                                        {
                                            prod.ErrorMessagesOnUpdate.Add("Não possui associação produto-fornecedor");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
    }
