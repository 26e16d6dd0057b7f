/*
 * Produces the 60I item lines for one ECF, one line per coupon item, grouped by date, coupon
 * number (COO), item number, product and rate description. Taxed items and cancelled items are
 * fetched by two separate queries. Both are loaded into the data table, which is then passed to
 * OrdenarTabela before encoding. Each row fills the R60I struct, with Modelo fixed to 2D, and is
 * rendered with the R60I.bin template; a failure leaves error text in place of the line and makes
 * the result false.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Data;
using Draberix.Class;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro 60I é referente ao registro de cada item do cupom fiscal
    /// </summary>
    public class REGISTRO_60I : REGISTRO
    {
        #region Propriedades
        private DateTime dataInicial;
        private DateTime dataFinal;
        private Int32 numeroECF;
        #endregion
        #region Estrutura
        /// <summary>
        /// geraRegistros reads these public fields by reflection and passes them to
        /// criaTabelaDados, and the template encodes the whole struct. Changing a field affects
        /// both.
        /// </summary>
        public struct stcR60I
        {
            public String Tipo;               //Tipo do registro
            public String SubTipo;            //Sub-Tipo do registro
            public DateTime DataEmissao;      //Número ISO 8601 da Data de Emissão da Reduçãi Z 
            public String NumeroSerie;        //Número de fabricação do ECF da Redução Z
            public String Modelo;             //Número de Fabricação do ECF do Documento ECF - 2D
            public Int32 COO;                 //Número do Cupom do Documento ECF
            public Int32 NumeroItem;          //Número Cronológico do Item no Cupom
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
        /// Holds the row being encoded. preencheDados rebuilds it and codificaLinha reads it
        /// immediately after, once per row.
        /// </summary>
        private stcR60I R60I = new stcR60I();
        #endregion
        #region Construtores
        public REGISTRO_60I()
        { }

        public REGISTRO_60I(DateTime aDataInicial, DateTime aDataFinal, Int32 oNumeroECF)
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
                // If R60I.bin is missing from SINTEGRA.PathBIN, the line becomes the not-found
                // message and the result is false. A new template is opened for each row.
                template.NomeArquivo = SINTEGRA.PathBIN + "R60I.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    linha = template.getLinha(this.R60I);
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
                linha = "Houve uma falha ao codificar o registro 60I!";
                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        //Preenche a estrutura (campos) para a codificação
        private Boolean preencheDados(DataRow linha)
        {
            try
            {
                // A fresh struct keeps no value from the previous row. Any exception while reading
                // a column is logged and returns false.
                this.R60I = new stcR60I();
                this.R60I.Tipo = "60";
                this.R60I.SubTipo = "I";
                this.R60I.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                this.R60I.NumeroSerie = ConvertValue.ToString(linha["NumeroSerie"]);
                // Modelo is the constant 2D for every row, whatever ECF is queried.
                this.R60I.Modelo = "2D";
                this.R60I.COO = ConvertValue.ToInt(linha["COO"]);
                this.R60I.NumeroItem = ConvertValue.ToInt(linha["NumeroItem"]);
                this.R60I.CodProduto = ConvertValue.ToString(linha["CodProduto"]);
                this.R60I.Quantidade = ConvertValue.ToDecimal(linha["Quantidade"]);
                this.R60I.ValorLiquido = ConvertValue.ToDecimal(linha["ValorLiquido"]);
                this.R60I.BaseICMS = ConvertValue.ToDecimal(linha["BaseICMS"]);
                // For rows from the cancelled query, AliqICMS holds the literal 'CANC'.
                // getAliquota then receives 'CANC' together with the highest PERCICMS of the
                // group.
                this.R60I.AliqICMS = getAliquota(ConvertValue.ToString(linha["AliqICMS"]), ConvertValue.ToDecimal(linha["PercICMS"]));
                this.R60I.ValorICMS = ConvertValue.ToDecimal(linha["ValorICMS"]);
                this.R60I.Branco = "";
                return true;
            }
            catch (Exception ex)
            {
                String msgErro = "Houve uma falha ao preencher o registro 60I!";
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
                var campos = typeof(stcR60I).GetFields(BindingFlags.Instance | BindingFlags.Public);
                // A false return from criaTabelaDados skips both queries and yields an empty list
                // and false.
                if (criaTabelaDados(campos, "R60I"))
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
                            // The &= lets the loop go on after an encoding failure while fixing
                            // the final result at false. The failing line's error text is still
                            // added.
                            valRetorno &= codificaLinha(out valRegistro);
                            registro.Add(valRegistro);
                        }
                        else
                        {
                            // A row that could not be filled adds this fixed text, so every table
                            // row still produces one entry.
                            registro.Add("Ocorreu uma falha ao gerar o registro 60I!");
                            valRetorno = false;
                        }
                    }
                }
                return valRetorno;
            }
            catch (Exception ex)
            {
                // An exception keeps the lines already added and appends this message after them.
                String msgErro = "Houve uma falha ao gerar o registro 60I.";
                Global.log.Save(msgErro + "\nSrc:" + ex.Source, ex);
                registro.Add(msgErro);
                return false;
            }
        }

        private void CarregarTabela()
        {
            // Taxed rows are loaded first and cancelled rows second, both through
            // preencheTabelaDados. OrdenarTabela(enmTipoRegistro.R60) runs only after both loads,
            // so whatever order it imposes covers both sets.
            DataSet dsItens = this.getDataSet(enmTipoAliquota.TRIB);
            preencheTabelaDados(dsItens);
            dsItens = this.getDataSet(enmTipoAliquota.CANC);
            preencheTabelaDados(dsItens);
            OrdenarTabela(enmTipoRegistro.R60);
        }

        //Busca os dados fiscais
        private DataSet getDataSet(enmTipoAliquota tipoAliquota)
        {
            String sql = "";
            String strCampo = "";
            String strCanceladoTributado = "";
            // TRIB keeps items where neither the item nor the sale is cancelled and takes the rate
            // description. CANC keeps items where either is cancelled and puts 'CANC' in place of
            // the description. For non-null CANCELADO values the two filters split the items
            // without overlap.
            if (tipoAliquota == enmTipoAliquota.TRIB)
            {
                strCampo = " I.DESCRALIQ AS AliqICMS";
                strCanceladoTributado = " AND I.CANCELADO<>'S' AND V.CANCELADO<>'S' ";
            }
            else if (tipoAliquota == enmTipoAliquota.CANC)
            {
                strCampo = " 'CANC' AS AliqICMS";
                strCanceladoTributado = " AND (I.CANCELADO='S' OR V.CANCELADO='S') ";
            }

            // Grouping includes COO and NUMITEM, so a row normally stands for one item of one
            // coupon; the SUMs only merge items that share every grouped column. In the CANC query
            // the GROUP BY still uses I.DESCRALIQ, so cancelled items with different descriptions
            // remain separate rows even though all of them show 'CANC'.
            sql = " SELECT C.DTEMISSAO AS DataEmissao, E.NUMSERIE AS NumeroSerie, "
                + " C.COO AS COO, I.NUMITEM AS NumeroItem, "
                + " I.CODBARRA AS CodProduto, SUM(I.QTDE) AS Quantidade, "
                + " SUM(I.TOTALITEM) AS ValorLiquido, SUM(I.BASEICMS) AS BaseICMS, MAX(I.PERCICMS) AS PercICMS, "
                + " SUM(I.VLRICMS) AS ValorICMS,"
                + strCampo
                + " FROM ECFCUPOM C "
                + " INNER JOIN CDECFS E ON (E.IDECF=C.IDECF) "
                + " INNER JOIN VDAPDV V ON (C.IDREF=v.IDVDAPDV) "
                + " INNER JOIN VDAPDVITEM I ON (V.IDVDAPDV=I.IDVDAPDV) "
                + " WHERE C.DTEMISSAO "
                + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, dataInicial)) + " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, dataFinal))
                + " AND E.NUMECF=" + numeroECF.ToString()
                + strCanceladoTributado
                + " GROUP BY C.DTEMISSAO, E.NUMECF, E.NUMSERIE, C.COO, I.NUMITEM, I.CODBARRA, I.DESCRALIQ "
                + " ORDER BY C.DTEMISSAO ";
            return Global.db.AsDataset(sql);
        }
        #endregion
    }
}
