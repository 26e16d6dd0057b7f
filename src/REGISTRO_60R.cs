/*
 * Produces type-60 subtype R lines, one per product code and rate description in each
 * calendar-month slice, summarising coupon sales in the period. geraRegistros walks the period
 * month by month through verificaData. For each slice it asks the base class for a table shaped by
 * stcR60R. preencheRegistros then loads the slice's query into tabelaDados and turns each row into
 * a line through preencheDados and codificaLinha with the R60R.bin layout. Lines from all slices
 * are appended in month order.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using TextLayout;
using Draberix.Class;
using Draberix.Arquivos;
using Draberix.Database;
using System.Reflection;

namespace Draberix.Arquivos
{
    public class REGISTRO_60R : REGISTRO
    {
        #region Declarações
        /// <summary>
        /// Registro Tipo 60 – Subtipo R
        /// </summary>
        public struct stcR60R
        {
            /// <summary>
            /// Pos: 1-2. Constante 60
            /// </summary>
            public string Tipo;
            /// <summary>
            /// Pos: 3. Constante R
            /// </summary>
            public string SubTipo;
            /// <summary>
            /// Pos: 4-9. Data de Emissão
            /// </summary>
            public DateTime DataEmissao;
            /// <summary>
            /// Pos: 10-22. Código do Produto ou Serviço
            /// </summary>
            public string CodProduto;
            /// <summary>
            /// Pos: 23-32. Quantidade do Produto ou Serviço
            /// </summary>
            public decimal Quantidade;
            /// <summary>
            /// Pos: 33-42. Valor Total Líquido do Produto ou Serviço
            /// </summary>
            public decimal ValorLiquido;
            /// <summary>
            /// Pos: 43-54. Base do ICMS ou Valor Unitário do Serviço (2 casas decimais)
            /// </summary>
            public decimal BaseICMS;
            /// <summary>
            /// Pos: 55-57. Alíquota ICMS ou “F”, “I”, “N” ou “SN” quando for o
            /// caso, conforme itens 14 e 15 do convênio SINTEGRA
            /// </summary>
            public string AliqICMS;
            /// <summary>
            /// Pos: 58-60. Brancos
            /// </summary>
            public string Branco;
            public decimal PercICMS;
            public string NumeroSerie;
        }
        #endregion

        /// <summary>
        /// dataFinal is the overall end of the period and is also read by verificaData to cap each
        /// slice.
        /// </summary>
        DateTime dataInicial, dataFinal;
        /// <summary>
        /// Filled by preencheDados and read by codificaLinha, one row at a time.
        /// </summary>
        stcR60R R60R = new stcR60R();

        public REGISTRO_60R()
        {
        }

        public REGISTRO_60R(DateTime aDataInicial, DateTime aDataFinal)
        {
            dataInicial = aDataInicial;
            dataFinal = aDataFinal;
        }

        public DateTime DataInicial
        {
            get { return dataInicial; }
            set {  dataInicial = value; }
        }

        public DateTime DataFinal
        {
            get { return dataFinal; }
            set { dataFinal = value; }
        }
       

        /// <summary>
        /// Returns false, with an error text in linha, when R60R.bin is missing or formatting
        /// throws. The template is reopened for every row.
        /// </summary>
        bool codificaLinha(out string linha)
        {
            try
            {
                bool ret = false;
                TextLayout.Template Template = new Template();
                Template.NomeArquivo = SINTEGRA.PathBIN + "R60R.bin";

                if (File.Exists(Template.NomeArquivo))
                {        
                    Template.Open();
                    linha = Template.getLinha(R60R);
                    ret = true;
                }
                else
                {
                    linha = "Arquivo " + Template.NomeArquivo + " não encontrado!";
                }

                return ret;
            }
            catch (Exception ex)
            {
                linha = "Houve uma falha ao codificar o registro 60R!";

                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        bool preencheDados(DataRow linha)
        {
            try
            {
                R60R = new stcR60R();

                R60R.Tipo = "60";
                R60R.SubTipo = "R";
                R60R.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                R60R.CodProduto = ConvertValue.ToString(linha["CodProduto"]);
                R60R.Quantidade = ConvertValue.ToDecimal(linha["Quantidade"]);
                R60R.ValorLiquido = ConvertValue.ToDecimal(linha["ValorLiquido"]);
                R60R.BaseICMS = ConvertValue.ToDecimal(linha["BaseICMS"]);
                // The rate field is text: getAliquota receives the rate description and the
                // percent from the row, and its result goes into AliqICMS.
                R60R.AliqICMS = getAliquota(ConvertValue.ToString(linha["AliqICMS"]), ConvertValue.ToDecimal(linha["PercICMS"]));
                R60R.Branco = "";

                return true;
            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao preencher o registro 60R!";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();
                        
            try
            {
                // Starts as true, so a period with no slices (dataInicial after dataFinal) gives
                // true and an empty list.
                bool ret = true;
                FieldInfo[] stcFields = typeof(stcR60R).GetFields(BindingFlags.Instance | BindingFlags.Public);

                DateTime Inicial = dataInicial;
                // verificaData fills Final before it is used.
                DateTime Final = new DateTime();

                // Example: a period from the 15th of one month to the 10th of the month two months
                // later gives three slices. The first runs from the 15th to that month's last day,
                // the second covers the whole middle month, and the third runs from the 1st to the
                // 10th. After the third slice Inicial becomes the 11th, verificaData returns false
                // and the loop ends.
                while (verificaData(ref Inicial, ref Final))
                {
                    // A slice whose table cannot be created is skipped without changing the
                    // result.
                    if (criaTabelaDados(stcFields, "R60R"))
                    {
                        List<string> linhas;

                        // A failure in one slice makes the result false. The lines already
                        // produced for that slice are still appended, and later slices still run.
                        ret &= preencheRegistros(out linhas, Inicial, Final);

                        registro.AddRange(linhas);
                    }

                    // The next slice starts the day after the current one ends, which is the first
                    // of the next month until the last slice.
                    Inicial = Final.AddDays(1);
                }
                

                return ret;
            }
            catch(Exception ex)
            {
                string msg = "Houve uma falha ao gerar o registro 60R.";

                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                registro.Add(msg);

                return false;
            }                                    
        }

        private void CarregarTabela(DateTime xInicial, DateTime xFinal)
        {
            DataSet dsVendas = getDataSet(xInicial, xFinal);
            
            preencheTabelaDados(dsVendas);
        }

        private DataSet getDataSet(DateTime xInicial,DateTime xFinal)
        {
            string sql = "";

            // Cancelled items and cancelled sales are excluded. Quantities, net totals and ICMS
            // bases are summed per barcode and rate description, and each group keeps its highest
            // percent and its latest emission date. Rows come ordered by barcode, and the BETWEEN
            // limits are the slice bounds, inclusive.
            sql = @" SELECT max(C.DTEMISSAO) AS DataEmissao,  I.CODBARRA as CodProduto, sum(I.QTDE) AS Quantidade, sum(I.TOTALITEM) as ValorLiquido, sum(I.BASEICMS) as BaseICMS, max(I.PERCICMS) as PercICMS,  I.DESCRALIQ as AliqICMS  FROM ECFCUPOM C  INNER JOIN CDECFS E ON (E.IDECF=C.IDECF)  INNER JOIN VDAPDV V ON (C.IDREF=v.IDVDAPDV)  INNER JOIN VDAPDVITEM I ON (V.IDVDAPDV=I.IDVDAPDV)  WHERE C.DTEMISSAO  between " +
                    Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.enmDate, xInicial)) + " and " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.enmDate, xFinal)) +
                     " AND I.CANCELADO<>'S' AND V.CANCELADO<>'S' group by I.CODBARRA, I.DESCRALIQ order by I.CODBARRA";


            return Global.db.AsDataset(sql);

        }

        /// <summary>
        /// Loads the slice into tabelaDados and formats every row. A row that cannot be filled adds
        /// a fixed error text and sets the result to false. Any exception ends the method with
        /// false, and the list already built stays in registro.
        /// </summary>
        private bool preencheRegistros(out List<string> registro, DateTime xInicial, DateTime xFinal)
        {
            registro = new List<string>();

            try
            {
                bool ret = true;

                CarregarTabela(xInicial,xFinal);

                for (int i = 0; i < tabelaDados.Rows.Count; i++)
                {
                    DataRow linha = tabelaDados.Rows[i];

                    if (preencheDados(linha))
                    {
                        string novaLinha = "";

                        ret &= codificaLinha(out novaLinha);

                        registro.Add(novaLinha);
                    }
                    else
                    {
                        registro.Add("Ocorreu uma falha ao gerar o registro 60R!");
                        ret = false;
                    }
                }

                return ret;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Decides whether another slice remains and computes its end. When xInicial is on or
        /// before dataFinal, it sets xFinal to the last day of xInicial's month, capped at
        /// dataFinal, and returns true. Otherwise xFinal stays at DateTime.MinValue and it returns
        /// false. An exception also gives false, which stops the caller's loop.
        /// </summary>
        private bool verificaData(ref DateTime xInicial, ref DateTime xFinal)
        {
            try
            {
                bool ret = false;

                xFinal = new DateTime();

                if (xInicial <= dataFinal)
                {
                    int mesInicial = xInicial.Month;
                    int anoInicial = xInicial.Year;

                    // DaysInMonth gives the month's last day, for example 29 for a leap-year
                    // February and 28 otherwise. That day is joined with the month and year as
                    // day/month/year text, which ConvertValue.ToDateTime turns back into a date.
                    string diasDoMes = DateTime.DaysInMonth(anoInicial, mesInicial).ToString();

                    xFinal = ConvertValue.ToDateTime(diasDoMes + "/" + mesInicial.ToString() + "/" + anoInicial.ToString());

                    if (xFinal > dataFinal)
                        xFinal = dataFinal;

                    ret = true;
                }


                return ret;
            }
            catch
            {
                return false;
            }
        }
    }
}
