/*
 * Produces the 60A lines for one ECF: one line per totalizer of each Redução Z whose coupon falls
 * in the date range, skipping totalizer types 'O' and 'A'. geraRegistros passes the public fields
 * of stcR60A to criaTabelaDados, loads the table from the query, and then for each row fills R60A
 * and renders it through the R60A.bin layout template. A failure does not stop the loop; it puts
 * error text in place of the line and makes the result false. When REGISTRO_60 builds this class,
 * both dates are the same day.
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
    /// Registro 60A é referente ao registro de totalizador por cada Redução Z
    /// </summary>
    public class REGISTRO_60A : REGISTRO
    {

        #region Propriedades
        private DateTime dataInicial;
        private DateTime dataFinal;
        private Int32 numeroECF;
        #endregion
        #region Estrutura
        /// <summary>
        /// The public fields are read by reflection in geraRegistros and given to criaTabelaDados,
        /// and the whole struct is given to the template. Adding, removing or retyping a field
        /// therefore changes what both of them receive.
        /// </summary>
        public struct stcR60A
        {
            public String Tipo;               //Tipo do registro
            public String SubTipo;            //Sub-Tipo do registro
            public DateTime DataEmissao;      //Número ISO 8601 da Data de Emissão da Reduçãi Z
            public String NumeroSerie;        //Número de fabricação do ECF da Redução Z
            public String AliqICMS;           //Aliquota de ICMS ex. (0700FF)
            public Decimal ValorAcumulado;    //Valor Bruto Acumulado do totalizador de sua Aliquota
            public String Branco;             //Brancos
            public Decimal PercICMS;          //Percentual de ICMS para pesquisa no banco de dados
        }
        #endregion
        #region Variáveis
        /// <summary>
        /// A working record reused for every row. preencheDados replaces it and codificaLinha then
        /// reads it, so the two must run in that order for each row.
        /// </summary>
        private stcR60A R60A = new stcR60A();
        #endregion
        #region Construtores
        public REGISTRO_60A()
        { }

        public REGISTRO_60A(DateTime aDataInicial, DateTime aDataFinal, Int32 oNumeroECF)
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
                template.NomeArquivo = SINTEGRA.PathBIN + "R60A.bin";
                // When R60A.bin is missing under SINTEGRA.PathBIN, the returned line is the
                // not-found message and the result is false. The template is created and opened
                // again for each row.
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    linha = template.getLinha(this.R60A);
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
                linha = "Houve uma falha ao codificar o registro 60A!";
                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        //Preenche a estrutura (campos) para a codificação
        private Boolean preencheDados(DataRow linha)
        {
            try
            {
                // A new struct drops the values of the previous row before filling. A conversion
                // error or a missing column is logged and returns false, which geraRegistros turns
                // into a failure line.
                this.R60A = new stcR60A();
                this.R60A.Tipo = "60";
                this.R60A.SubTipo = "A";
                this.R60A.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                this.R60A.NumeroSerie = ConvertValue.ToString(linha["NumeroSerie"]);
                // The code written to the file comes from getTotalizador. It receives, as strings,
                // the totalizer type and the totalizer code, which the query aliases as AliqICMS
                // and PercICMS.
                this.R60A.AliqICMS = getTotalizador(ConvertValue.ToString(linha["AliqICMS"]), ConvertValue.ToString(linha["PercICMS"]));
                this.R60A.ValorAcumulado = ConvertValue.ToDecimal(linha["ValorAcumulado"]);
                this.R60A.Branco = "";
                return true;
            }
            catch (Exception ex)
            {
                String msgErro = "Houve uma falha ao preencher o registro 60A!";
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
                var campos = typeof(stcR60A).GetFields(BindingFlags.Instance | BindingFlags.Public);
                // If criaTabelaDados returns false, no query runs and the method returns an empty
                // list and false.
                if (criaTabelaDados(campos, "R60A"))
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
                            valRetorno &= codificaLinha(out valRegistro);
                            // The line is added even when codificaLinha failed, so the output then
                            // carries that error text in this position.
                            registro.Add(valRegistro);
                        }
                        else
                        {
                            registro.Add("Ocorreu uma falha ao gerar o registro 60A!");
                            valRetorno = false;
                        }
                    }
                }
                // Stays true only if every row was filled and encoded.
                return valRetorno;
            }
            catch (Exception ex)
            {
                // An exception ends the loop. Lines already added stay in registro and are
                // followed by this message.
                String msgErro = "Houve uma falha ao gerar o registro 60A.";
                Global.log.Save(msgErro + "\nSrc:" + ex.Source, ex);
                registro.Add(msgErro);
                return false;
            }
        }

        private void CarregarTabela()
        {
            DataSet dsTotalizadores = this.getDataSet();
            preencheTabelaDados(dsTotalizadores);
        }

        //Busca os dados fiscais
        private DataSet getDataSet()
        {
            // Grouping by Redução Z, totalizer code and type gives one row per totalizer of each
            // Z. MAX takes the value and the latest emission date within that group. numeroECF is
            // written into the SQL as its decimal text, so the rows belong to that ECF only.
            string sql = " SELECT T.CODIGO AS PercICMS, MAX(T.VALOR) AS ValorAcumulado, "
                       + " T.TIPO AS AliqICMS, E.NUMSERIE AS NumeroSerie, "
                       + " MAX(C.DTEMISSAO) AS DataEmissao "
                       + " FROM ECFTOTALIZADOR T "
                       + " INNER JOIN ECFREDUCAOZ R ON (R.IDECFREDUCAOZ=T.IDECFREDUCAOZ) "
                       + " INNER JOIN ECFCUPOM C ON (C.IDECFCUPOM=R.IDECFCUPOM) "
                       + " INNER JOIN CDECFS E ON (E.IDECF=C.IDECF) "
                       + " WHERE C.DTEMISSAO "
                       + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default,dataInicial)) + " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default,dataFinal))
                       + " AND E.NUMECF=" + numeroECF.ToString()
                       + " AND T.TIPO<>'O' AND T.TIPO<>'A' "
                       + " GROUP BY E.NUMECF, E.NUMSERIE, R.IDECFREDUCAOZ, T.CODIGO, T.TIPO "
                       + " ORDER BY E.NUMECF, E.NUMSERIE, R.IDECFREDUCAOZ, T.CODIGO, T.TIPO ";

            return Global.db.AsDataset(sql);
        }
        #endregion
    }
}
