/*
 * Produces one type-50 line per invoice, CFOP and ICMS rate group found in the period, covering
 * both incoming notes and issued invoices. geraRegistros asks the base class for a data table
 * shaped by the public fields of stcR50. minerarDados then runs one query for entries and one for
 * exits, loads both results into tabelaDados and orders it. preencheDados copies each row into
 * _stcR50 and codificaLinha formats it with the R50.bin layout, while SINTEGRA's progress advances
 * once per row. _dataDe and _dataAte bound both queries and must be set first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using TextLayout;
using Draberix.Database;
using System.IO;
using Draberix.Class;

namespace Draberix.Arquivos
{
    public class REGISTRO_50 : REGISTRO
    {
        #region Módulo de declarações
        /// <summary>
        /// Registro Tipo 50
        /// </summary>
        private struct stcR50
        {
            /// <summary>
            /// Pos: 1-2. Constante 50 (2 posições)
            /// </summary>
            public string Tipo;
            /// <summary>
            /// Pos: 3-16. CNPJ do Estabelecimento(Informante do Arquivo) 
            /// (Conforme item 3 do convênio
            /// SINTEGRA)
            /// </summary>
            public string CNPJ;
            /// <summary>
            /// Pos: 17-30. Inscrição Estadual do Estabelecimento (Informante do 
            /// Arquivo)(Conforme item 4 do convênio SINTEGRA)
            /// </summary>
            public string IE;
            /// <summary>
            /// Pos: 31-38. Data da Emissão da Nota Fiscal (ddmmaaaa >19950201)
            /// </summary>
            public DateTime DataEmissao;
            /// <summary>
            /// Pos: 39-40. Unidade da Federação relativa ao CNPJ do destinatário na 
            /// nota fiscal (26 =
            /// constante para RF, Julho/1994 1ª versão)
            /// </summary>
            public string UF;
            /// <summary>
            /// Pos: 41-42. Modelo da Nota Fiscal
            /// 02 = NF, 
            /// 06 = NFF, 
            /// 18 = NFR, 
            /// 21 = NFST, 
            /// 22 = ECF, 
            /// 27 = CTR, 
            /// 28 = CTA
            /// </summary>
            public int Modelo;
            /// <summary>
            /// Pos: 43-45. Série da Nota Fiscal (somente quando alfabético)
            /// </summary>
            public string Serie;
            /// <summary>
            /// Pos: 46-51. Número da Nota Fiscal
            /// </summary>
            public int Numero;
            /// <summary>
            /// Pos: 52-55. CFOP
            /// </summary>
            public int CFOP;
            /// <summary>
            /// Pos: 56. Emitente da Nota Fiscal:
            /// “P” = Contribuinte Emitente do Estabelecimento informante;
            /// “T” = Contribuinte Emitente de Terceiros, notas com o
            /// estabelecimento destinatário
            /// </summary>
            public string Emitente;
            /// <summary>
            /// Pos: 57-70. Valor Total da Nota Fiscal
            /// </summary>
            public decimal ValorTotal;
            /// <summary>
            /// Pos: 71-82 Base de Cálculo do ICMS
            /// </summary>
            public decimal BaseICMS;
            /// <summary>
            /// Pos: 83-94. Valor do ICMS
            /// </summary>
            public decimal ValorICMS;
            /// <summary>
            /// Pos: 95-106. Isento ou não-tributada do ICMS
            /// </summary>
            public decimal IsentoICMS;
            /// <summary>
            /// Pos: 107-118. Outras do ICMS
            /// </summary>
            public decimal OutrosICMS;
            /// <summary>
            /// Pos: 119-121. Alíquota do ICMS ou “F” ou “I” ou “N” ou “SN” quando for
            /// o caso (1 e 2 caso)
            /// </summary>
            public decimal AliqICMS;
            /// <summary>
            /// Pos: 122. Situação da NF: 
            /// “N” = Normal; 
            /// “C” = Cancelada; 
            /// “S” = cupom Fiscal
            /// (Cotepe 57/95 vigente)
            /// </summary>
            public string Situacao;
        }
        #endregion
        /// <summary>
        /// Inclusive limits of the SQL BETWEEN on the entry date and on the emission date. With the
        /// parameterless constructor they stay at DateTime.MinValue until set through DataDe and
        /// DataAte.
        /// </summary>
        DateTime _dataDe, _dataAte;

        /// <summary>
        /// Holds the row currently being written: preencheDados fills it and codificaLinha reads it
        /// right after, once per row.
        /// </summary>
        stcR50 _stcR50 = new stcR50();

        public REGISTRO_50()
        {
        }

        public REGISTRO_50(DateTime aDataDe, DateTime aDataAte)
        {
            _dataDe = aDataDe;
            _dataAte = aDataAte;
        }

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

        /// <summary>
        /// Opens R50.bin anew on each call, so the layout file is read once per row. Returns false,
        /// with an error text in linha, when the file is missing or an exception occurs.
        /// </summary>
        bool codificaLinha(out string linha)
        {
            try
            {
                bool ret = false;
                TextLayout.Template Template = new Template();
                Template.NomeArquivo = SINTEGRA.PathBIN + "R50.bin";

                if (File.Exists(Template.NomeArquivo))
                {
                    Template.Open();
                    linha = Template.getLinha(_stcR50);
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
                linha = "Houve uma falha ao codificar o registro 50!";

                Global.log.Save(linha + "\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        bool preencheDados(DataRow linha)
        {
            try
            {
                // Resetting the struct ensures that no value from the previous row is kept.
                _stcR50 = new stcR50();

                _stcR50.Tipo="50";
                // Each name must match a column of tabelaDados. A missing column makes the DataRow
                // indexer throw, and the catch turns that into a false result for this row only.
                _stcR50.AliqICMS=ConvertValue.ToDecimal(linha["AliqICMS"]);
                _stcR50.BaseICMS=ConvertValue.ToDecimal(linha["BaseICMS"]);
                _stcR50.CFOP=ConvertValue.ToInt(linha["CFOP"]);
                // CNPJ and IE pass through FNC.removeMascara on their text form before they are
                // stored.
                _stcR50.CNPJ = ConvertValue.ToString(FNC.removeMascara(linha["CNPJ"].ToString()));
                _stcR50.DataEmissao=ConvertValue.ToDateTime(linha["DataEmissao"]);
                _stcR50.Emitente=ConvertValue.ToString(linha["Emitente"]);
                _stcR50.IE = ConvertValue.ToString(FNC.removeMascara(linha["IE"].ToString()));
                // The exempt and other ICMS amounts are not read from the row; both are written as
                // zero.
                _stcR50.IsentoICMS=0;
                _stcR50.Modelo=ConvertValue.ToInt(linha["Modelo"]);
                _stcR50.Numero=ConvertValue.ToInt(linha["Numero"]);
                _stcR50.OutrosICMS=0;
                _stcR50.Serie=ConvertValue.ToString(linha["Serie"]);
                // Every row is reported with situation "N"; no situation is read from the query.
                _stcR50.Situacao="N";
                _stcR50.UF=ConvertValue.ToString(linha["UF"]);
                _stcR50.ValorICMS=ConvertValue.ToDecimal(linha["ValorICMS"]);
                _stcR50.ValorTotal = ConvertValue.ToDecimal(linha["ValorTotal"]);
                                                                                                              
                return true;
            }
            catch (Exception ex)
            {
                Global.log.Save("Houve uma falha ao minerar os dados do registro 50!\nSrc:" + ex.Source, ex);

                return false;
            }
        }

        public override bool geraRegistros(out List<string> registro)
        {
            // The list is created before the try, so the caller always gets a list, even when an
            // exception is caught.
            registro = new List<string>();

            try
            {
                bool ret = false;
                // The public instance fields of stcR50, obtained by reflection, are passed to
                // criaTabelaDados together with the tag "R50".
                FieldInfo[] stcFields = typeof(stcR50).GetFields(BindingFlags.Instance | BindingFlags.Public);

                // If the table cannot be created, no query runs and the method returns false with
                // an empty list.
                if (criaTabelaDados(stcFields, "R50"))
                {
                    ret = true;

                    minerarDados();

                    // The count is taken once before the loop. SINTEGRA.setProgress first receives
                    // this total and is then called once per row.
                    int Registros = tabelaDados.Rows.Count;
                    SINTEGRA.setProgress(SINTEGRA.progressRegistro, Registros);

                    for (int i = 0; i < Registros; i++)
                    {
                        DataRow linha = tabelaDados.Rows[i];

                        // A row that fails to fill adds a fixed error text in place of its line
                        // and makes the result false, but the loop continues with the next row.
                        if (preencheDados(linha))
                        {
                            string novaLinha = "";

                            // A formatting failure also leaves its error text in novaLinha, which
                            // is added like a normal line.
                            ret &= codificaLinha(out novaLinha);

                            registro.Add(novaLinha);
                        }
                        else
                        {
                            registro.Add("Ocorreu uma falha ao gerar o registro 50!");
                            ret = false;
                        }

                        SINTEGRA.setProgress(SINTEGRA.progressRegistro);
                    }
                }

                // True only when the table was created and every row was filled and formatted. A
                // period with zero rows also gives true, with an empty list.
                return ret;
            }
            catch (Exception ex)
            {   
                string msg = "Houve uma falha ao gerar o registro 50.";

                Global.log.Save(msg + "\nSrc:" + ex.Source, ex);

                registro.Add(msg);

                return false;
            }
                        
        }

        /// <summary>
        /// Entry notes are loaded before exit notes, and OrdenarTabela then runs with R50 over the
        /// combined table.
        /// </summary>
        private void minerarDados()
        {
            DataSet dsEntrada = getDataSet(enmTipoNota.ENTRADA);
            DataSet dsSaida = getDataSet(enmTipoNota.SAIDA);

            preencheTabelaDados(dsEntrada);
            preencheTabelaDados(dsSaida);

            OrdenarTabela(enmTipoRegistro.R50);

        }

        /// <summary>
        /// Builds one of two SQL texts, inserting the period limits as values quoted through
        /// Global.db.getDbDateValue and Global.dbu.QuotedStr, and returns the result of
        /// Global.db.AsDataset. Both queries sum item values per invoice, CFOP and rate. An invoice
        /// whose items fall under two CFOPs therefore yields two rows and two type-50 lines.
        /// </summary>
        private DataSet getDataSet(enmTipoNota oTipoNota)
        {
            string sql = "";

            if (oTipoNota == enmTipoNota.ENTRADA)
            {
                // Incoming notes: Emitente is the constant 'T', the date is DTENTRADA, and the
                // counterpart's CNPJ, IE and UF come from the supplier columns of NFENTRADA. The
                // ICMS value is summed from VLRTOTICMS.
                sql = @" SELECT NE.CODNOTA AS NUMERO, 'T' AS Emitente, NE.DTENTRADA AS DataEmissao, NI.CFOP AS CFOP, NI.ALIQICMS AS AliqICMS, 
                NE.CNPJFORN AS CNPJ, 
                NE.IEFORN AS IE, 
                NE.UFFORN AS UF, 
                NE.NFMODELO AS MODELO, 
                NE.SERIE AS SERIE, 
                SUM(NI.BASEICMS) AS BaseICMS, 
                SUM(NI.VLRTOTICMS) AS ValorICMS,  
                SUM(NI.VLRTOTAL)AS ValorTOTAL 
                FROM NFENTRADA NE 
                INNER JOIN NFENTRADAITEM NI ON NI.IDENF = NE.IDENF
                WHERE NE.DTENTRADA " +
                " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.enmDate, _dataDe)) +
                " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.enmDate, _dataAte)) + 

                " group by  " + 
                " NE.CODNOTA, " +
                " NE.DTENTRADA, " +
                " NI.CFOP , " +
                " NI.ALIQICMS, " + 
                " NE.CNPJFORN, " +
                " NE.IEFORN, " +
                " NE.UFFORN, " +
                " NE.NFMODELO, " + 
                " NE.SERIE";
            }
            else
            {
                // Issued invoices: Emitente is 'P', the date is DTEMISSAO, and rows with PED equal
                // to 'S' are excluded. Grouping also includes CLI_CPF and CLI_RG, which are not
                // selected, so rows that differ only in those columns stay separate.
                sql = @" SELECT NFA.CODNOTA AS NUMERO, 'P' AS Emitente, NFA.DTEMISSAO AS DataEmissao, NFI.CODCFOP AS CFOP, NFI.ALIQICMS AS AliqICMS,
                NFA.CLI_CNPJ AS CNPJ, 
                NFA.CLI_IE AS IE,
                NFA.NFFATUF AS UF, 
                NFA.NFMODELO AS MODELO, 
                NFA.SERIE AS SERIE, 
                SUM(NFI.BASEICMS) AS BaseICMS, 
                SUM(NFI.VLRICMS) AS ValorICMS,  
                SUM(NFI.VLRTOTAL) AS ValorTOTAL 
                FROM NFFAT NFA 
                INNER JOIN NFFATITEM NFI ON NFA.IDNFFAT = NFI.IDNFFAT
                WHERE NFA.DTEMISSAO " +
                " BETWEEN " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.enmDate, _dataDe)) +
                " AND " + Global.dbu.QuotedStr(Global.db.getDbDateValue(enmTypeDateField.enmDate, _dataAte)) +
                " AND NFA.PED<>'S'" +
                " group by  " +
                " NFA.CODNOTA, " +
                " NFA.DTEMISSAO, " +
                " NFI.CODCFOP, " +
                " NFI.ALIQICMS, " +
                " NFA.CLI_CNPJ, " +
                " NFA.CLI_CPF, " +
                " NFA.CLI_IE, " +
                " NFA.CLI_RG, " +
                " NFA.NFFATUF, " +
                " NFA.NFMODELO, " +
                " NFA.SERIE";
            }

            return Global.db.AsDataset(sql);

        }
    }

}
