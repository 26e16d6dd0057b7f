/*
 * Turns invoices dated between two bounds into text lines of SINTEGRA record 51, one per note and
 * CFOP. geraRegistros first has the base class build a table from the public fields of stcR51.
 * minerarDados then fills that table with grouped rows from incoming notes and from sales, and
 * sorts it. For each row, preencheDados copies the values into the shared _stcR51 and
 * codificaLinha renders that struct through the R51.bin template, so the two calls must stay
 * paired and in that order. Problems are not thrown to the caller: they appear as message lines in
 * the output and a false result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.IO;
using Draberix.Database;
using Draberix.Class;
using TextLayout;

namespace Draberix.Arquivos
{
    public class REGISTRO_51 : REGISTRO
    {
        /// <summary>
        /// Inclusive bounds for both queries' BETWEEN clauses. With the parameterless constructor
        /// they stay at DateTime.MinValue until the properties are set before geraRegistros.
        /// </summary>
        DateTime _dataDe;
        DateTime _dataAte;
        /// <summary>
        /// Holds only the row being processed: preencheDados replaces it and codificaLinha reads
        /// it.
        /// </summary>
        stcR51 _stcR51 = new stcR51();

        public REGISTRO_51() { }

        public REGISTRO_51(DateTime aDataDe, DateTime aDataAte)
        {
            _dataDe = aDataDe;
            _dataAte = aDataAte;
        }

        #region Propriedades

        public DateTime DataDe
        {
            get { return _dataDe; }
            set { _dataDe = value; }
        }

        public DateTime DataAte
        {
            get { return _dataAte; }
            set { _dataAte = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates and opens a new R51.bin template under SINTEGRA.PathBIN on every call. linha is
        /// assigned on every path: the rendered line, a not-found message when the file is absent,
        /// or a generic message after an exception is logged. Only the first of these returns true.
        /// </summary>
        private bool codificaLinha(out string linha)
        {
            try
            {
                bool retorno = false;

                Template template = new Template();
                template.NomeArquivo = SINTEGRA.PathBIN + "R51.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    linha = template.getLinha(_stcR51);

                    retorno = true;
                }
                else
                    linha = "Arquivo " + template.NomeArquivo + " não encontrado!";

                return retorno;
            }
            catch (Exception ex)
            {
                linha = "Houve uma falha ao codificar o registro 51!";
                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        /// <summary>
        /// Starts from a new struct so no value from the previous row survives, then reads columns
        /// by the aliases used in getDataSet. CNPJ and IE pass through FNC.removeMascara. IsentoIPI
        /// and OutrosIPI are fixed at 0, Situacao at "N" and Branco empty.
        /// </summary>
        private bool preencheDados(DataRow linha)
        {
            try
            {
                _stcR51 = new stcR51();
                _stcR51.Tipo = "51";
                _stcR51.CFOP = ConvertValue.ToInt(linha["CFOP"]);
                _stcR51.CNPJ = ConvertValue.ToString(FNC.removeMascara(linha["CNPJ"].ToString()));
                _stcR51.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                _stcR51.IE = ConvertValue.ToString(FNC.removeMascara(linha["IE"].ToString()));
                _stcR51.IsentoIPI = 0;
                _stcR51.NumeroNota = ConvertValue.ToInt(linha["NumeroNota"]);
                _stcR51.OutrosIPI = 0;
                _stcR51.Serie = ConvertValue.ToString(linha["Serie"]);
                _stcR51.Situacao = "N";
                _stcR51.UF = ConvertValue.ToString(linha["UF"]);
                _stcR51.ValorIPI = ConvertValue.ToDecimal(linha["ValorIPI"]);
                _stcR51.ValorTotal = ConvertValue.ToDecimal(linha["ValorTOTAL"]);
                _stcR51.Branco = "";

                return true;
            }
            catch (Exception ex)
            {
                Global.log.Save("Houve uma falha ao minerar os dados do registro 51!\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// retorno starts false, so a failed criaTabelaDados returns false with an empty list.
        /// Otherwise each table row adds exactly one string, either the record or a message, and a
        /// failed row sets the result to false without stopping the loop. Example: three rows where
        /// the second fails in preencheDados give [line, message, line] and false.
        /// </summary>
        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool retorno = false;

                FieldInfo[] estruturaR51 = typeof(stcR51).GetFields(BindingFlags.Instance | BindingFlags.Public);

                if (criaTabelaDados(estruturaR51, "R51"))
                {
                    retorno = true;

                    // Must follow criaTabelaDados, because it fills and sorts tabelaDados, which
                    // the loop then reads.
                    minerarDados();

                    int contaLinha;

                    int contaRegistro = tabelaDados.Rows.Count;

                    // Called once with the row count before the loop and once without it after
                    // each row.
                    SINTEGRA.setProgress(SINTEGRA.progressRegistro, contaRegistro);

                    for (contaLinha = 0; contaLinha < contaRegistro; contaLinha++)
                    {
                        DataRow linha = tabelaDados.Rows[contaLinha];

                        if (preencheDados(linha))
                        {
                            string strReg = "";

                            // &= keeps a single failure sticky. The string is added even on
                            // failure so its message reaches the output.
                            retorno &= codificaLinha(out strReg);

                            registro.Add(strReg);
                        }
                        else
                        {
                            registro.Add("Ocorreu uma falha ao gerar o registro 51!");
                            retorno = false;
                        }

                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                    }
                }
                return retorno;

            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao gerar o registro 51.";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);
                registro.Add(msg);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Appends incoming notes first and sales second to the same table, then leaves the final
        /// order to OrdenarTabela with R51.
        /// </summary>
        private void minerarDados()
        {
            DataSet dsEntrada = getDataSet(enmTipoNota.ENTRADA);
            DataSet dsSaida = getDataSet(enmTipoNota.SAIDA);

            preencheTabelaDados(dsEntrada);
            preencheTabelaDados(dsSaida);

            OrdenarTabela(enmTipoRegistro.R51);
        }

        /// <summary>
        /// Both queries quote the bounds through getDbDateValue and QuotedStr, and sum item values
        /// per note, date, CFOP and partner. Example: note 100 with items of CFOP 1102 worth 50 and
        /// 30 and one of CFOP 1403 worth 20 yields two rows: 1102 with ValorTOTAL 80 and 1403 with
        /// 20.
        /// </summary>
        private DataSet getDataSet(enmTipoNota oTipoNota)
        {
            string strSql = string.Empty;

            if (oTipoNota == enmTipoNota.ENTRADA)
            {
                // Incoming notes use the entry date DTENTRADA as DataEmissao, along with the
                // supplier's CNPJ, IE and UF.
                strSql = // Entradas
                         " SELECT NE.CODNOTA AS NumeroNota,  NE.DTENTRADA AS DataEmissao,  NI.CFOP AS CFOP,  "
                       + " NE.CNPJFORN AS CNPJ, NE.IEFORN AS IE, NE.UFFORN AS UF,  NE.SERIE AS SERIE, " 
                       + " SUM(NI.VLRTOTIPI) AS ValorIPI,  SUM(NI.VLRTOTAL)AS ValorTOTAL  FROM NFENTRADA NE "   
                       + " INNER JOIN NFENTRADAITEM NI  ON NI.IDENF = NE.IDENF "
                       + " WHERE NE.DTENTRADA BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, _dataDe)) + " AND "
                       + " " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, _dataAte)) + " " 
                       + " GROUP BY   NE.CODNOTA,  NE.DTENTRADA,  NI.CFOP, NE.CNPJFORN, NE.IEFORN, NE.UFFORN, NE.SERIE";
            }

            else
            {
                // Sales take only notes whose PED is not 'S', which is the complement of what
                // REGISTRO_61 and REGISTRO_61R read. The GROUP BY also lists header columns such
                // as CLI_CPF, CLI_RG and NFMODELO that the SELECT does not return.
                strSql = // Vendas
                         " SELECT NFA.CODNOTA AS NumeroNota, NFA.DTEMISSAO AS DataEmissao, NFI.CODCFOP AS CFOP,  "
                       + " NFA.CLI_CNPJ AS CNPJ, NFA.CLI_IE AS IE, NFA.NFFATUF AS UF,  NFA.SERIE AS SERIE, "
                       + " SUM(NFI.VLRIPI) AS ValorIPI,  SUM(NFI.VLRTOTAL) AS ValorTOTAL  "
                       + " FROM NFFAT NFA  INNER JOIN NFFATITEM NFI ON NFA.IDNFFAT = NFI.IDNFFAT  "
                       + " WHERE NFA.DTEMISSAO "
                       + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, _dataDe)) + " AND " 
                       + " " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, _dataAte)) + " AND NFA.PED<>'S' "
                       + " GROUP BY  NFA.CODNOTA, NFA.DTEMISSAO, NFI.CODCFOP,  NFA.CLI_CNPJ, NFA.CLI_CPF, "
                       + " NFA.CLI_IE, NFA.CLI_RG,  NFA.NFFATUF, NFA.NFMODELO, NFA.SERIE ";
            }

            return Global.db.AsDataset(strSql);
        }

        /// <summary>
        /// Its public fields are both the column list handed to criaTabelaDados and the object the
        /// template renders.
        /// </summary>
        private struct stcR51
        {
            public string Tipo;
            public string CNPJ;
            public string IE;
            public DateTime DataEmissao;
            public string UF;
            public string Serie;
            public int NumeroNota;
            public int CFOP;
            public decimal ValorTotal;
            public decimal ValorIPI;
            public decimal IsentoIPI;
            public decimal OutrosIPI;
            public string Branco;
            public string Situacao;
        }
    }
}
