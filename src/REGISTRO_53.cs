/*
 * Produces SINTEGRA record 53 lines, carrying BaseICMSST, ICMSRetido and DespesasAcessorias per
 * note and CFOP for incoming notes and sales within a date range. The flow matches the record 51
 * generator. The table is created from stcR53's public fields, and minerarDados fills it from two
 * grouped queries and sorts it. Each row is then copied into the shared _stcR53 and rendered
 * through the R53.bin template. Every row adds one output string, a record or a message, and any
 * failure makes geraRegistros return false.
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
    public class REGISTRO_53 : REGISTRO
    {
        /// <summary>
        /// Inclusive BETWEEN bounds for both queries, left at DateTime.MinValue by the
        /// parameterless constructor.
        /// </summary>
        DateTime _dataDe;
        DateTime _dataAte;
        /// <summary>
        /// Current row only; preencheDados replaces it before codificaLinha reads it.
        /// </summary>
        stcR53 _stcR53 = new stcR53();

        public REGISTRO_53() { }

        public REGISTRO_53(DateTime aDataDe, DateTime aDataAte)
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
        /// Opens R53.bin anew on each call. A missing file or an exception returns false with a
        /// message in linha instead of the record.
        /// </summary>
        private bool codificaLinha(out string linha)
        {
            try
            {
                bool retorno = false;

                Template template = new Template();
                template.NomeArquivo = SINTEGRA.PathBIN + "R53.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();

                    linha = template.getLinha(_stcR53);

                    retorno = true;
                }
                else
                    linha = "Arquivo " + template.NomeArquivo + " não encontrado!";

                return retorno;
            }
            catch (Exception ex)
            {
                linha = "Houve uma falha ao codificar o registro 53!";
                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        /// <summary>
        /// Fixed values: Tipo "53", Situacao "N", Branco empty and CodAntecipacao a single space
        /// rather than empty. Emitente is copied from the query's constant column, so it depends on
        /// which query produced the row. Any conversion exception is logged and gives false,
        /// leaving _stcR53 partly filled.
        /// </summary>
        private bool preencheDados(DataRow linha)
        {
            try
            {
                _stcR53 = new stcR53();
                _stcR53.Tipo = "53";
                _stcR53.BaseICMSST = ConvertValue.ToDecimal(linha["BaseICMSST"]);
                _stcR53.CFOP = ConvertValue.ToInt(linha["CFOP"]);
                _stcR53.CNPJ = ConvertValue.ToString(FNC.removeMascara(linha["CNPJ"].ToString()));
                _stcR53.CodAntecipacao = " ";
                _stcR53.DataEmissao = ConvertValue.ToDateTime(linha["DataEmissao"]);
                _stcR53.DespesasAcessorias = ConvertValue.ToDecimal(linha["DespesasAcessorias"]);
                _stcR53.Emitente = ConvertValue.ToString(linha["Emitente"]);
                _stcR53.ICMSRetido = ConvertValue.ToDecimal(linha["ICMSRetido"]);
                _stcR53.IE = ConvertValue.ToString(FNC.removeMascara(linha["IE"].ToString()));
                _stcR53.Modelo = ConvertValue.ToString(linha["Modelo"]);
                _stcR53.NumeroNota = ConvertValue.ToInt(linha["NumeroNota"]);
                _stcR53.Serie = ConvertValue.ToString(linha["Serie"]);
                _stcR53.Situacao = "N";
                _stcR53.UF = ConvertValue.ToString(linha["UF"]);
                _stcR53.Branco = "";

                return true;
            }
            catch (Exception ex)
            {
                Global.log.Save("Houve uma falha ao minerar os dados do registro 50!\nSrc:" + ex.Source, ex);
                return false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false with an empty list if the table cannot be created. Otherwise it adds one
        /// string per row and returns false if any row failed; a failed row does not stop the loop,
        /// so later rows are still encoded.
        /// </summary>
        public override bool geraRegistros(out List<string> registro)
        {
            registro = new List<string>();

            try
            {
                bool retorno = false;

                FieldInfo[] estruturaR53 = typeof(stcR53).GetFields(BindingFlags.Instance | BindingFlags.Public);

                if (criaTabelaDados(estruturaR53, "R53"))
                {
                    retorno = true;

                    // Sales rows are appended after entry rows and then reordered by OrdenarTabela
                    // inside minerarDados.
                    minerarDados();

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
                            registro.Add("Ocorreu uma falha ao gerar o registro 53!");
                            retorno = false;
                        }

                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                    }
                }


                return retorno;

            }
            catch (Exception ex)
            {
                string msg = "Houve uma falha ao gerar o registro 53.";
                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);
                registro.Add(msg);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Both datasets go into tabelaDados before OrdenarTabela with R53 reorders it.
        /// </summary>
        private void minerarDados()
        {
            DataSet dsEntrada = getDataSet(enmTipoNota.ENTRADA);
            DataSet dsSaida = getDataSet(enmTipoNota.SAIDA);

            preencheTabelaDados(dsEntrada);
            preencheTabelaDados(dsSaida);

            OrdenarTabela(enmTipoRegistro.R53);
        }

        /// <summary>
        /// Each query groups item rows per note, date, CFOP and partner, and quotes the range
        /// bounds through getDbDateValue and QuotedStr.
        /// </summary>
        private DataSet getDataSet(enmTipoNota oTipoNota)
        {
            string strSql = string.Empty;

            if (oTipoNota == enmTipoNota.ENTRADA)
            {
                // Incoming notes get the constant Emitente 'T'. Their DespesasAcessorias sums,
                // item by item, other expenses, insurance and freight.
                strSql = // Entradas
                         " SELECT NE.CODNOTA AS NumeroNota, 'T' AS Emitente, NE.DTENTRADA AS DataEmissao, NI.CFOP AS CFOP, "
                       + " NE.CNPJFORN AS CNPJ, NE.IEFORN AS IE, NE.UFFORN AS UF, NE.NFMODELO AS MODELO, "  
                       + " NE.SERIE AS SERIE, SUM(NI.BASESUBS) AS BaseICMSST, "
                       + " SUM(NI.VLRTOTSUBS)AS ICMSRetido,  SUM(NI.VLRDESPACES + NI.VLRSEGUR + NI.VLRFRETE) AS DespesasAcessorias "
                       + " FROM NFENTRADA NE  INNER JOIN NFENTRADAITEM NI  ON NI.IDENF = NE.IDENF "
                       + " WHERE NE.DTENTRADA BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, _dataDe)) + " AND "
                       + " " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, _dataAte)) + " "  
                       + " GROUP BY   NE.CODNOTA, NE.DTENTRADA, NI.CFOP, "
                       + " NE.CNPJFORN, NE.IEFORN, NE.UFFORN, NE.NFMODELO, NE.SERIE ";
            }

            else
            {
                // Sales get Emitente 'P' and exclude PED 'S'. Their expenses come from header
                // totals that the join repeats on every item row, so MAX takes them once per group
                // where SUM would multiply them. Example: a note with three items and header
                // totals of 10, 5 and 0 gives 15, not 45. Each CFOP group of the same note carries
                // that full 15.
                strSql = // Vendas
                         " SELECT NFA.CODNOTA AS NumeroNota, 'P' AS Emitente, NFA.DTEMISSAO AS DataEmissao, NFI.CODCFOP AS CFOP, "
                       + " NFA.CLI_CNPJ AS CNPJ, NFA.CLI_IE AS IE, NFA.NFFATUF AS UF, NFA.NFMODELO AS MODELO, "
                       + " NFA.SERIE AS SERIE, SUM(NFI.BASESUBST) AS BaseICMSST, "
                       + " SUM(NFI.VLRSUBST) AS ICMSRetido, "
                       + " MAX(NFA.TOTVLROUTRASDESP + NFA.TOTVLRFRETE + NFA.TOTVLRSEGURO) AS DespesasAcessorias "
                       + " FROM NFFAT NFA  INNER JOIN NFFATITEM NFI ON NFA.IDNFFAT = NFI.IDNFFAT "
                       + " WHERE NFA.DTEMISSAO "
                       + " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, _dataDe)) + " AND "
                       + " " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.DateInsertUpdate, _dataAte)) + " AND NFA.PED<>'S' "
                       + " GROUP BY  NFA.CODNOTA, NFA.DTEMISSAO , NFI.CODCFOP, "
                       + " NFA.CLI_CNPJ, NFA.CLI_CPF, NFA.CLI_IE, NFA.CLI_RG, "
                       + " NFA.NFFATUF, NFA.NFMODELO, NFA.SERIE ";
            }

            return Global.db.AsDataset(strSql);
        }

        /// <summary>
        /// Its public instance fields define the R53 table columns and the values the template
        /// renders.
        /// </summary>
        private struct stcR53
        {                     
            public string Tipo; // 53
            public string CNPJ;   
            public string IE;     
            public DateTime DataEmissao;
            public string UF;          
            public string Modelo;       
            public string Serie;        
            public int NumeroNota;   
            public int CFOP;      
            public string Emitente;  
            public decimal BaseICMSST; 
            public decimal ICMSRetido;
            public decimal DespesasAcessorias;
            public string Situacao;
            public string CodAntecipacao;
            public string Branco;
        }
    }
}
