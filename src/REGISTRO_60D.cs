/*
 * Produces the 60D daily summary lines for one ECF. Quantity, net value, ICMS base and ICMS value
 * are summed per emission date, product code and rate description; cancelled items and items of
 * cancelled sales are left out. geraRegistros passes the public fields of stcR60D to
 * criaTabelaDados, fills the table from getDataSet, and for each row fills R60D and renders it
 * with the R60D.bin template. A failing row adds error text in its place and makes the overall
 * result false, but the loop continues.
 */
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Data;
using System;
using Draberix.Class;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro 60D é referente ao registro de resumo de venda diária
    /// </summary>
    public class REGISTRO_60D : REGISTRO
    {
        #region Propriedades
        private DateTime dataInicial;
        private DateTime dataFinal;
        private Int32 numeroECF;
        #endregion
        #region Estrutura
        /// <summary>
        /// geraRegistros reads these public fields by reflection for criaTabelaDados, and the
        /// template receives the whole struct. Any change to the fields alters what both of them
        /// get.
        /// </summary>
        public struct stcR60D
        {
            public String Tipo;               //Tipo do registro
            public String SubTipo;            //Sub-Tipo do registro
            public DateTime DataEmissao;      //Número ISO 8601 da Data de Emissão da Reduçãi Z 
            public String NumeroSerie;        //Número de fabricação do ECF da Redução Z
            public String CodProduto;         //Código do Produto (Barras ou Interno)
            public Decimal Quantidade;        //Soma da Quantidade acumulada por produto na Redução Z
            public Decimal ValorLiquido;      //Soma do Valor Líquido acumulado por produto na redução Z
            public Decimal BaseICMS;          //Base de Cálculo de ICMS
            public String AliqICMS;           //Aliquota de ICMS ex. (0700FF)
            public Decimal ValorICMS;         //Valor do Imposto Calculado
            public String Branco;             //Brancos
            public Decimal PercICMS;          //Percentual de ICMS para pesquisa no banco de dados
        }
        #endregion
        #region Variáveis
        /// <summary>
        /// Reused for every row: preencheDados overwrites it and codificaLinha reads it right
        /// after, so that order must hold for each row.
        /// </summary>
        private stcR60D R60D = new stcR60D();
        #endregion
        #region Construtores
        public REGISTRO_60D()
        { }

        public REGISTRO_60D(DateTime aDataInicial, DateTime aDataFinal, Int32 oNumeroECF)
        {
            this.dataInicial = aDataInicial;
            this.dataFinal = aDataFinal;
            this.numeroECF = oNumeroECF;
        }
        #endregion
        #region Propriedades
        public DateTime DataInicial
        {
            get { return this.dataInicial; }
            set { dataInicial = value; }
        }

        public DateTime DataFinal
        {
            get { return this.dataFinal; }
            set { dataFinal = value; }
        }

        public Int32 NumeroECF
        {
            get { return this.numeroECF; }
            set { numeroECF = value; }
        }
        #endregion
        #region Métodos
        //Codifica a linha de acordo com sua estrutura no arquivo .bin
        private Boolean codificaLinha(out String linha)
        {
            try
            {
                Boolean valRetorno = false;
                var template = new TextLayout.Template();
                template.NomeArquivo = SINTEGRA.PathBIN + "R60D.bin";
                // A missing R60D.bin under SINTEGRA.PathBIN returns the not-found message as the
                // line and false. The template is opened anew for every row.
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    linha = template.getLinha(this.R60D);
                    valRetorno = true;
                }
                else
                {
                    linha = "Arquivo " + template.NomeArquivo + " não encontrado!";
                }
                return valRetorno;
            }
            catch (Exception ex)
            {
                linha = "Houve uma falha ao codificar o registro 60D!";
                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        //Preenche a estrutura (campos) para a codificação
        private Boolean preencheDados(DataRow linha)
        {
            try
            {
                // Starting from a fresh struct keeps no value from the previous row. Any exception
                // while reading the columns is logged and returns false.
                this.R60D = new stcR60D();
                this.R60D.Tipo = "60";
                this.R60D.SubTipo = "D";
                this.R60D.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                this.R60D.NumeroSerie = ConvertValue.ToString(linha["NumeroSerie"]);
                this.R60D.CodProduto = ConvertValue.ToString(linha["CodProduto"]);
                this.R60D.Quantidade = ConvertValue.ToDecimal(linha["Quantidade"]);
                this.R60D.ValorLiquido = ConvertValue.ToDecimal(linha["ValorLiquido"]);
                this.R60D.BaseICMS = ConvertValue.ToDecimal(linha["BaseICMS"]);
                // getAliquota receives the rate description as text and the highest item ICMS
                // percentage of the group as a decimal, and builds the rate code from them.
                this.R60D.AliqICMS = getAliquota(ConvertValue.ToString(linha["AliqICMS"]), ConvertValue.ToDecimal(linha["PercICMS"]));
                this.R60D.ValorICMS = ConvertValue.ToDecimal(linha["ValorICMS"]);
                // Branco stays empty.
                this.R60D.Branco = "";
                return true;
            }
            catch (Exception ex)
            {
                String msgErro = "Houve uma falha ao preencher o registro 60D!";
                Global.log.Save(msgErro + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        //Gera os registros
        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                Boolean valRetorno = false;
                var campos = typeof(stcR60D).GetFields(BindingFlags.Instance | BindingFlags.Public);
                // If criaTabelaDados returns false, the result is false and the list is empty,
                // without querying.
                if (criaTabelaDados(campos, "R60D"))
                {
                    valRetorno = true;
                    //Carrega tabela de dados do registro
                    CarregarTabela();
                    for (int i = 0; i < tabelaDados.Rows.Count; i++)
                    {
                        DataRow linha = tabelaDados.Rows[i];
                        if (preencheDados(linha))
                        {
                            String valRegistro = "";
                            // Because of &=, one missing template or encoding failure makes the
                            // final result false. Its error text is still added as a line and the
                            // remaining rows are still processed.
                            valRetorno &= codificaLinha(out valRegistro);
                            registro.Add(valRegistro);
                        }
                        else
                        {
                            // A row that could not be filled is replaced by this fixed text,
                            // keeping one output entry per table row.
                            registro.Add("Ocorreu uma falha ao gerar o registro 60D!");
                            valRetorno = false;
                        }
                    }
                }
                return valRetorno;
            }
            catch (Exception ex)
            {
                // Lines produced before the exception stay in registro, and this message is
                // appended after them.
                String msgErro = "Houve uma falha ao gerar o registro 60D.";
                Global.log.Save(msgErro + "\nSrc:" + ex.Source, ex);
                registro.Add(msgErro);
                return false;
            }
        }

        private void CarregarTabela()
        {
            // Unlike 60I, only one query is loaded and the table is not reordered afterwards, so
            // the order comes from the SQL ORDER BY on emission date.
            DataSet dsItens = this.getDataSet();
            preencheTabelaDados(dsItens);
        }

        //Busca os dados
        private DataSet getDataSet()
        {
            String sql = "";
            // The coupon is joined to its sale through C.IDREF and the sale to its items. Items
            // whose CANCELADO is 'S' on either the item or the sale are excluded. Because
            // DESCRALIQ is in the GROUP BY, one product sold under two rate descriptions on the
            // same day gives two rows. Example: items of product X on one day with QTDE 1, 2 and 1
            // and the same description give one row with Quantidade 4.
            sql = " SELECT C.DTEMISSAO AS DataEmissao, E.NUMSERIE AS NumeroSerie, "
                + " I.CODBARRA AS CodProduto, SUM(I.QTDE) AS Quantidade, "
                + " SUM(I.TOTALITEM) AS ValorLiquido, SUM(I.BASEICMS) AS BaseICMS, MAX(I.PERCICMS) AS PercICMS, "
                + " SUM(I.VLRICMS) AS ValorICMS, I.DESCRALIQ AS AliqICMS"
                + " FROM ECFCUPOM C "
                + " INNER JOIN CDECFS E ON (E.IDECF=C.IDECF) "
                + " INNER JOIN VDAPDV V ON (C.IDREF=v.IDVDAPDV) "
                + " INNER JOIN VDAPDVITEM I ON (V.IDVDAPDV=I.IDVDAPDV) "
                + " WHERE C.DTEMISSAO "
                + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, dataInicial)) + " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, dataFinal))
                + " AND E.NUMECF=" + numeroECF.ToString()
                + " AND I.CANCELADO<>'S' AND V.CANCELADO<>'S' "
                + " GROUP BY C.DTEMISSAO, E.NUMECF, E.NUMSERIE, I.CODBARRA, I.DESCRALIQ "
                + " ORDER BY C.DTEMISSAO ";


            return Global.db.AsDataset(sql);
        }
        #endregion
    }
}
