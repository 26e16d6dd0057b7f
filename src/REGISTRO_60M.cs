/*
 * Produces the 60M summary lines for one ECF, one line per emission date that has a Redução Z.
 * Each line carries the serial number, ECF number, first and last coupon numbers of the day, the
 * counters, and the gross and grand totals. geraRegistros passes stcR60M's public fields to
 * criaTabelaDados and loads the table from getDataSet. For each row it fills R60M, running two
 * extra queries for the COO range of that row's date, and renders the result with the R60M.bin
 * template. A failing row adds error text in place of its line and makes the result false.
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
    /// Registro 60M é referente ao registro de mapa resumo
    /// </summary>
    public class REGISTRO_60M : REGISTRO
    {
        #region Enumeradores
        /// <summary>
        /// Tells getCOO whether to select the MIN or the MAX of C.COO.
        /// </summary>
        private enum enmTipoCOO
        {
            INICIAL,
            FINAL
        }
        #endregion

        #region Propriedades
        private DateTime dataInicial;
        private DateTime dataFinal;
        private Int32 numeroECF;
        #endregion
        #region Estrutura
        /// <summary>
        /// Passed as a whole to the template and read by reflection for criaTabelaDados. A change
        /// to its public fields changes what both receive.
        /// </summary>
        public struct stcR60M
        {
            public String Tipo;               //Tipo do registro
            public String SubTipo;            //Sub-Tipo do registro
            public DateTime DataEmissao;      //Número ISO 8601 da Data de Emissão da Reduçãi Z 
            public String NumeroSerie;        //Número de fabricação do ECF da Redução Z
            /// <summary>
            /// Filled from E.NUMECF, which the query aliases as NumeroSequencial.
            /// </summary>
            public Int32 NumeroSequencial;    //Número sequencial do ECF
            public String Modelo;             //Número de Fabricação do ECF - 2D = (Bematech MP 20 FI)
            public Int32 COOInicial;          //Primeiro COO do dia da Redução Z
            public Int32 COOFinal;            //Último COO do dia da Redução Z
            public Int32 CRZ;                 //Número do Contador de Reinício de Operação   (contador de Reducões Z)
            public Int32 CRO;                 //Número do Contador de Reducões Z
            public Decimal ValorBruto;        //Valor Bruto no dia posicionado na redução Z
            public Decimal ValorGT;           //Valor do grande total
            public String Branco;             //Brancos
        }
        #endregion
        #region Variáveis
        /// <summary>
        /// The record for the current row. getCOO reads its DataEmissao, so it must be filled
        /// before getCOO is called.
        /// </summary>
        private stcR60M R60M = new stcR60M();
        #endregion
        #region Construtores
        public REGISTRO_60M()
        { }

        public REGISTRO_60M(DateTime aDataInicial, DateTime aDataFinal, Int32 oNumeroECF)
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
                // A missing R60M.bin under SINTEGRA.PathBIN returns the not-found message as the
                // line and false. The template is reopened for each row.
                template.NomeArquivo = SINTEGRA.PathBIN + "R60M.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    linha = template.getLinha(this.R60M);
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
                linha = "Houve uma falha ao codificar o registro 60M!";
                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        //Preenche a estrutura (campos) para a codificação
        private Boolean preencheDados(DataRow linha)
        {
            try
            {
                // Starting from a new struct keeps no value from the previous row.
                this.R60M = new stcR60M();
                this.R60M.Tipo = "60";
                this.R60M.SubTipo = "M";
                this.R60M.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                this.R60M.NumeroSerie = ConvertValue.ToString(linha["NumeroSerie"]);
                this.R60M.NumeroSequencial = ConvertValue.ToInt(linha["NumeroSequencial"]);
                this.R60M.Modelo = "2D";
                // getCOO builds its date filter from this.R60M.DataEmissao, so these two calls
                // must stay after DataEmissao is set above; each call runs its own query. Example:
                // if the ECF has coupons with COO 0, 120, 121 and 135 that day, COO 0 is excluded,
                // giving COOInicial 120 and COOFinal 135.
                this.R60M.COOInicial = getCOO(enmTipoCOO.INICIAL);
                this.R60M.COOFinal = getCOO(enmTipoCOO.FINAL);
                // CRZ comes from the highest C.CONTADOR and CRO from the highest R.CRO of the day,
                // following the aliases in getDataSet.
                this.R60M.CRZ = ConvertValue.ToInt(linha["CRZ"]);
                this.R60M.CRO = ConvertValue.ToInt(linha["CRO"]);
                this.R60M.ValorBruto = ConvertValue.ToDecimal(linha["ValorBruto"]);
                this.R60M.ValorGT = ConvertValue.ToDecimal(linha["ValorGT"]);
                this.R60M.Branco = "";

                return true;
            }
            catch (Exception ex)
            {
                String msgErro = "Houve uma falha ao preencher o registro 60M!";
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
                var campos = typeof(stcR60M).GetFields(BindingFlags.Instance | BindingFlags.Public);
                // If criaTabelaDados returns false, nothing is queried and the method returns an
                // empty list and false.
                if (criaTabelaDados(campos, "R60M"))
                {
                    valRetorno = true;
                    //Carrega tabela de dados do registro
                    CarregarTabela();
                    // The row count is read into j once, before the loop starts.
                    for (int i = 0, j = tabelaDados.Rows.Count; i < j; i++)
                    {
                        DataRow linha = tabelaDados.Rows[i];
                        if (preencheDados(linha))
                        {
                            String valRegistro = "";
                            // The &= fixes the result at false after an encoding failure, but the
                            // loop continues. The failing row's error text is still added as its
                            // line.
                            valRetorno &= codificaLinha(out valRegistro);
                            registro.Add(valRegistro);
                        }
                        else
                        {
                            // Stands in for a row whose fields could not be read, keeping one
                            // entry per table row.
                            registro.Add("Ocorreu uma falha ao gerar o registro 60M!");
                            valRetorno = false;
                        }
                    }
                }
                return valRetorno;
            }
            catch (Exception ex)
            {
                // Lines already produced remain in registro, and this message follows them.
                String msgErro = "Houve uma falha ao gerar o registro 60M.";
                Global.log.Save(msgErro + "\nSrc:" + ex.Source, ex);
                registro.Add(msgErro);
                return false;
            }
        }

        private void CarregarTabela()
        {
            //Carrega os dados da tabela de mapoc de resumo (M)
            DataSet dsReducoesZ = this.getDataSet();
            preencheTabelaDados(dsReducoesZ);
        }

        //Busca os dados fiscais
        private DataSet getDataSet()
        {
            // Returns one row per emission date, ECF number and serial number. When several
            // Reduções Z or coupons share a date, the MAX aggregates reduce them to one value per
            // day.
            string sql = " SELECT C.DTEMISSAO AS DataEmissao, E.NUMSERIE AS NumeroSerie, "
                       + " E.NUMECF AS NumeroSequencial, MAX(R.CRO) AS CRO, MAX(C.CONTADOR) AS CRZ, "
                       + " MAX(R.VLRBD) AS ValorBruto, MAX(R.VLRGT) AS ValorGT "
                       + " FROM ECFREDUCAOZ R "
                       + " INNER JOIN ECFCUPOM C ON (C.IDECFCUPOM=R.IDECFCUPOM) "
                       + " INNER JOIN CDECFS E ON (C.IDECF=E.IDECF) "
                       + " WHERE C.DTEMISSAO "
                       + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, dataInicial)) + " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, dataFinal))
                       + " AND E.NUMECF=" + numeroECF.ToString()
                       + " GROUP BY C.DTEMISSAO, E.NUMECF, E.NUMSERIE "
                       + " ORDER BY C.DTEMISSAO ";


            return Global.db.AsDataset(sql);
        }

        /// <summary>
        /// Busca o conteúdo da tag COO(Inicial ou Final).
        /// </summary>
        /// <param name="tipoCOO"></param>
        /// <returns></returns>
        private int getCOO(enmTipoCOO tipoCOO)
        {
            try
            {
                Int32 valRetorno = 0;
                // INICIAL selects the lowest coupon number of the day and FINAL the highest.
                string campoCOO = tipoCOO == enmTipoCOO.INICIAL ? " MIN(C.COO) " : " MAX(C.COO) ";
                // Both BETWEEN bounds are the record's own DataEmissao, which limits the search to
                // that single date and the current numeroECF. Coupons with COO '0' are ignored.
                string sql = " SELECT " + campoCOO
                            + " FROM ECFCUPOM C "
                            + " INNER JOIN CDECFS E ON (C.IDECF=E.IDECF) "
                            + " WHERE C.DTEMISSAO "
                            + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, this.R60M.DataEmissao)) + " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Database.enmTypeDateField.Default, this.R60M.DataEmissao))
                            + " AND E.NUMECF=" + numeroECF.ToString()
                            + " AND C.COO<>'0' "
                            + " GROUP BY C.DTEMISSAO, E.NUMECF, E.NUMSERIE "
                            + " ORDER BY C.DTEMISSAO ";
                // Global.db.SQL(sql).ToInt() supplies the number returned.
                valRetorno = Global.db.SQL(sql).ToInt();
                return valRetorno;
            }
            catch
            {
                // Any exception, including a failed query, returns 0, and that 0 goes into
                // COOInicial or COOFinal as it is.
                return 0;
            }
        }
        #endregion
    }
}
