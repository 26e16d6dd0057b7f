/*
 * Summarises sales whose PED flag is 'S' into SINTEGRA record 61 lines, one per day, model,
 * series, subseries and ICMS rate. Each line holds the lowest and highest note number and the
 * summed values. geraRegistros creates the table from stcR61's public fields and CarregarTabela
 * fills it from a single query. Each row is then copied into the shared R61 and rendered through
 * R61.bin. Unlike the record 51 and 53 generators, nothing calls OrdenarTabela; the only ordering
 * is the query's ORDER BY on emission date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Reflection;
using Draberix.Database;
using Draberix.Class;
using TextLayout;

namespace Draberix.Arquivos
{
    public class REGISTRO_61 : REGISTRO
    {
        /// <summary>
        /// Bounds of the BETWEEN filter. They stay at DateTime.MinValue under the parameterless
        /// constructor until the properties are set.
        /// </summary>
        DateTime dataDe;
        DateTime dataAte;

        /// <summary>
        /// Its fields define the R61 table columns and the values the template renders. After
        /// preencheDados runs, Branco1, Branco2 and Branco3 are empty and Isento and Outros are 0.
        /// </summary>
        public struct stcR61
        {
            public string Tipo; //61
            public string Branco1;
            public string Branco2;
            public DateTime DataEmissao;
            public string Modelo;
            public string Serie;
            public string Subserie;
            public int  OrdemInicial;
            public int OrdemFinal;
            public decimal ValorTotal;
            public decimal BaseICMS;
            public decimal ValorICMS;
            public decimal Isento;
            public decimal Outros;
            public decimal AliqICMS;
            public string Branco3;
        }

        /// <summary>
        /// Current row, overwritten by preencheDados and read by codificaLinha.
        /// </summary>
        stcR61 R61 = new stcR61();

        public REGISTRO_61()
        { }

        public REGISTRO_61(DateTime aDataDe, DateTime aDataAte)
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

        #region Private Methods

        /// <summary>
        /// Opens R61.bin anew per call. A missing file or an exception returns false with a message
        /// in linha in place of the record.
        /// </summary>
        private bool codificaLinha(out string linha)
        {
            try
            {
                bool retorno = false;

                Template template = new Template();
                template.NomeArquivo = SINTEGRA.PathBIN + "R61.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    linha = template.getLinha(R61);

                    retorno = true;
                }
                else
                    linha = "Arquivo " + template.NomeArquivo + " não encontrado!";

                return retorno;
            }
            catch (Exception ex)
            {
                linha = "Houve uma falha ao codificar o registro 61!";
                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);
                return false;
            }

        }

        /// <summary>
        /// Reads columns by the query aliases. AliqICMS is the grouped item rate itself, not a sum,
        /// so each row has a single rate.
        /// </summary>
        private bool preencheDados(DataRow linha)
        {
            try
            {
                R61 = new stcR61();
                R61.Branco1 = "";
                R61.Branco2 = "";
                R61.Tipo = "61";
                R61.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                R61.Modelo = ConvertValue.ToString(linha["Modelo"]);
                R61.Serie = ConvertValue.ToString(linha["Serie"]);
                R61.Subserie = ConvertValue.ToString(linha["Subserie"]);
                R61.OrdemInicial = ConvertValue.ToInt(linha["OrdemInicial"]);
                R61.OrdemFinal = ConvertValue.ToInt(linha["OrdemFinal"]);
                R61.ValorTotal = ConvertValue.ToDecimal(linha["ValorTotal"]);
                R61.BaseICMS = ConvertValue.ToDecimal(linha["BaseICMS"]);
                R61.ValorICMS = ConvertValue.ToDecimal(linha["ValorICMS"]);
                R61.Isento = 0;
                R61.Outros = 0;
                R61.AliqICMS = ConvertValue.ToDecimal(linha["AliqICMS"]);
                R61.Branco3 = "";
                
                return true;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao preencher o registro 61!";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false with no lines when the table cannot be created. Otherwise it adds one
        /// string per row and returns false if any row failed, while still processing the remaining
        /// rows.
        /// </summary>
        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool retorno = false;

                FieldInfo[] estruturaR61 = typeof(stcR61).GetFields(BindingFlags.Instance | BindingFlags.Public);

                if (criaTabelaDados(estruturaR61, "R61"))
                {
                    retorno = true;

                    CarregarTabela();

                    int contaLinha;

                    int contaRegistro = tabelaDados.Rows.Count;

                    SINTEGRA.setProgress(SINTEGRA.progressRegistro, contaRegistro);

                    for (contaLinha = 0; contaLinha < contaRegistro; contaLinha++)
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
                            registro.Add("Ocorreu uma falha ao gerar o registro 61!");
                            retorno = false;
                        }

                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                    }
                }
                return retorno;

            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao gerar o registro 61.";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);
                registro.Add(msg);
                return false;
            }
        }

        /// <summary>
        /// Only sales are loaded, in the order the query returned them.
        /// </summary>
        private void CarregarTabela()
        {
            DataSet dataSetVenda = getDataSet();

            preencheTabelaDados(dataSetVenda);
        }

        /// <summary>
        /// Groups by date, model, series, subseries and rate, taking MIN and MAX of CODNOTA as the
        /// number range. Example: on one day, notes 501 to 507 with all items at 18% give one row
        /// 501–507. If note 504 also has items at 7%, a second row for 7% gets the range 504–504.
        /// </summary>
        private DataSet getDataSet()
        {
            string strSql = // Vendas
                            " SELECT  N.DTEMISSAO AS DataEmissao, N.NFMODELO AS Modelo, "
                          + " N.SERIE AS Serie, N.SUBSERIE AS Subserie, "
                          + " MIN(N.CODNOTA) AS OrdemInicial, MAX(N.CODNOTA) AS OrdemFinal, "  
                          + " SUM(I.VLRTOTAL) AS ValorTotal, SUM(I.BASEICMS) AS BaseICMS, "   
                          + " SUM(I.VLRICMS) AS ValorICMS, I.ALIQICMS AS AliqICMS "
                          + " FROM NFFAT N " 
                          + " INNER JOIN NFFATITEM I ON (N.IDNFFAT=I.IDNFFAT) "
                          + " WHERE N.DTEMISSAO "
                          + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, dataDe)) + " AND "
                          + " " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, dataAte)) + " AND N.PED='S' "
                          + "         GROUP BY N.DTEMISSAO, N.NFMODELO, N.SERIE, N.SUBSERIE, I.ALIQICMS "
                          + " ORDER BY N.DTEMISSAO ";
            
            return Global.db.AsDataset(strSql);
        }
        #endregion
    }
}
