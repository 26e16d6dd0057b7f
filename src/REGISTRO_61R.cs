/*
 * Produces SINTEGRA record 61R lines giving, per product barcode and ICMS rate, the quantity,
 * gross value and ICMS base of sales with PED 'S'. Unlike the other generators, geraRegistros
 * walks the date range one calendar month at a time. verificaData yields each slice's end, the
 * table is recreated for that slice, and preencheRegistros loads, sorts and encodes it through
 * R61R.bin. Lines from all slices are concatenated in month order, so a product sold in three
 * months appears in three lines.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using Draberix.Database;
using Draberix.Class;
using TextLayout;

namespace Draberix.Arquivos
{
    public class REGISTRO_61R : REGISTRO
    {
        /// <summary>
        /// Overall range bounds. verificaData caps every slice at dataAte, and geraRegistros starts
        /// from dataDe.
        /// </summary>
        DateTime dataDe;
        DateTime dataAte;

        /// <summary>
        /// Its public fields define the R61R table columns and the values the template renders.
        /// </summary>
        public struct stcR61R
        {
            public string Tipo; //	61
            public string SubTipo; //	R
            public DateTime DataEmissao;
            public string CodProduto;
            public decimal Quantidade;
            public decimal ValorBruto;
            public decimal BaseICMS;
            public decimal AliqICMS;
            public string Branco;
        }

        /// <summary>
        /// Current row; preencheDados replaces it before codificaLinha renders it.
        /// </summary>
        stcR61R R61R = new stcR61R();

        public REGISTRO_61R()
        { }

        public REGISTRO_61R(DateTime aDataDe, DateTime aDataAte)
        {
            dataDe = aDataDe;
            dataAte = aDataAte;
        }

        #region Properties

        public DateTime DataDe
        {
            get { return dataDe; }
            set { dataDe = value; }
        }
        public DateTime DataAte
        {
            get { return dataAte; }
            set { dataAte = value; }
        }
        #endregion

        #region Private methods

        private bool codificaLinha(out string linha)
        {
            try
            {
                bool retorno = false;

                Template template = new Template();
                template.NomeArquivo = SINTEGRA.PathBIN + "R61R.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    linha = template.getLinha(R61R);

                    retorno = true;
                }
                else
                    linha = "Arquivo " + template.NomeArquivo + " não encontrado!";

                return retorno;
            }
            catch (Exception ex)
            {
                linha = "Houve uma falha ao codificar o registro 61R!";
                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);
                return false;
            }

        }

        /// <summary>
        /// Reads columns by the query aliases and fixes Tipo "61", SubTipo "R" and an empty Branco.
        /// </summary>
        private bool preencheDados(DataRow linha)
        {
            try
            {
                R61R = new stcR61R();
				
                R61R.Tipo = "61";
                R61R.SubTipo = "R";
                R61R.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                R61R.CodProduto = ConvertValue.ToString(linha["CodProduto"]);
                R61R.Quantidade = ConvertValue.ToDecimal(linha["Quantidade"]);
                R61R.ValorBruto = ConvertValue.ToDecimal(linha["ValorBruto"]);
                R61R.BaseICMS = ConvertValue.ToDecimal(linha["BaseICMS"]);
                R61R.AliqICMS = ConvertValue.ToDecimal(linha["AliqICMS"]);
                R61R.Branco = "";

                return true;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao preencher o registro 61R!";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// retorno starts true, so when dataDe is after dataAte no slice runs and the result is
        /// true with an empty list. Each slice's lines are appended in turn. A slice whose table
        /// cannot be created is skipped without changing the result.
        /// </summary>
        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();
            
            try
            {
                bool retorno = true;

                FieldInfo[] estruturaR61R = typeof(stcR61R).GetFields(BindingFlags.Instance | BindingFlags.Public);

                DateTime xInicial = dataDe;
                DateTime xFinal;
                
                // Example with dataDe 15 Mar and dataAte 10 May: the slices are 15–31 Mar, 1–30
                // Apr and 1–10 May. After that xInicial is 11 May, so verificaData returns false.
                while (verificaData(ref xInicial, out xFinal))
                {
                    if (criaTabelaDados(estruturaR61R, "R61R"))
                    {
                        List<string> lstDados;
                        retorno &= preencheRegistros(out lstDados, xInicial, xFinal);
                        registro.AddRange(lstDados);
                    }

                    // The next slice starts the day after the current end, so slices never
                    // overlap.
                    xInicial = xFinal.AddDays(1);
                }

                return retorno;
            }

            catch (Exception ex)
            {
                string msg = "Houve uma falha ao gerar o registro 60R.";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);
                registro.Add(msg);
                return false;
            }
        }

        /// <summary>
        /// Loads the slice's sales into tabelaDados, then sorts them with the R61 ordering.
        /// </summary>
        private void CarregarTabela(DateTime xInicial,  DateTime xFinal)
        {
            DataSet dsVendas = getDataSet(xInicial, xFinal);
            
            preencheTabelaDados(dsVendas);

            OrdenarTabela(enmTipoRegistro.R61);
        }

        /// <summary>
        /// Groups by barcode and rate within the slice. DataEmissao is the latest emission date in
        /// the group, and ValorBruto sums quantity times sale price per item. Example: 2 units at
        /// 5.00 on the 3rd and 1 unit at 5.00 on the 20th, both at 18%, give one row with
        /// Quantidade 3, ValorBruto 15.00 and the 20th as the date.
        /// </summary>
        private DataSet getDataSet(DateTime xInicial, DateTime xFinal)
        {
            string strSql = // Vendas
                            " SELECT  MAX(N.DTEMISSAO) AS DataEmissao, I.CODBARRA AS CodProduto, SUM(I.QTDE) AS Quantidade, SUM(I.QTDE * I.PRECOVEND) AS ValorBruto,  "
                          + " SUM(I.BASEICMS) AS BaseICMS, I.ALIQICMS AS AliqICMS "
                          + " FROM NFFAT N " 
                          + " INNER JOIN NFFATITEM I ON (N.IDNFFAT=I.IDNFFAT) "
                          + " WHERE N.DTEMISSAO "
                          + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, xInicial)) + " AND "
                          + " " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, xFinal)) + " AND N.PED='S' "
                          + " GROUP BY I.CODBARRA, I.ALIQICMS "
                          + " ORDER BY I.CODBARRA, I.ALIQICMS ";

            return Global.db.AsDataset(strSql);
        }

        /// <summary>
        /// Produces one string per row of the slice. It reports no progress, and an exception
        /// returns false without logging, leaving the lines already added in the list the caller
        /// receives.
        /// </summary>
        private bool preencheRegistros(out List<string> registro, DateTime xInicial, DateTime xFinal)
        {    
            registro = new List<string>();
            
            try
            {
                bool retorno = true;

                CarregarTabela(xInicial, xFinal);

                for (int contaLinha = 0; contaLinha < tabelaDados.Rows.Count; contaLinha++)
                {
                    DataRow linha = tabelaDados.Rows[contaLinha];

                    if (preencheDados(linha))
                    {
                        string strReg = "";

                        retorno &= codificaLinha(out strReg);

                        registro.Add(strReg);
                    }
                    else
                    {
                        registro.Add("Ocorreu uma falha ao gerar o registro 61R!");
                        retorno = false;
                    }
                }

                return retorno;

            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Gives the end of the slice starting at xInicial: the last day of xInicial's month,
        /// capped at dataAte. When xInicial equals dataAte the slice is that single day. When
        /// xInicial is past dataAte, or on an exception, the result is false and the loop ends.
        /// xInicial is passed by ref but not changed here.
        /// </summary>
        private bool verificaData(ref DateTime xInicial, out DateTime xFinal)
        {
            xFinal = new DateTime();

            try
            {
                bool retorno = false;

                // Verifica se um data é menor que a outra
                if (xInicial < dataAte)
                {
                    // Traba estruturar o mês em questão
                    int numMes = xInicial.Month;
                    int numAno =  xInicial.Year;
                    string numDias = DateTime.DaysInMonth(numAno,numMes).ToString();
                    // The last day is built as day/month/year text and parsed by
                    // ConvertValue.ToDateTime; for March 2024 the text is 31/3/2024.
                    xFinal = ConvertValue.ToDateTime(numDias + "/" + numMes.ToString() + "/" + numAno.ToString());            
                    
                    // Sem passar da data máxima
                    if (xFinal > dataAte)
                        xFinal = dataAte;
                    
                    // Retorno True 
                    retorno = true;
                }
                // Se for igual, compara com a data máxima
                else
                    if (xInicial == dataAte)
                    {
                        xFinal = dataAte;
                        retorno = true;
                    }
                    
                // Retorna falso caso não satisfaça os if de cima
                return retorno;
            }
            catch
            {
                return false;
            }
        }
        #endregion

    }
}
