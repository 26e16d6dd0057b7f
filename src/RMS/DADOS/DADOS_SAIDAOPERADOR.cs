/*
 * Builds per-operator payment totals. carregarSaidaOper finds the movement rows with codes 101 and
 * 104 for a date and takes them in time order as consecutive open/close pairs. For each pair it
 * sums completed sales' payments per PDV, operator and payment form inside that time window.
 * DADOS_SAIDAOPERADOR.GravarDadosSaidaOper then clears AG1VIOPE on both connections and inserts
 * each resulting row through a fresh bsSAIDAOPERADOR, optionally saving a mirror copy first.
 * Errors are counted per row and reported through the static RMS progress methods, and a failure
 * outside the row loop stops the rest of the run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Draberix.Sql_Assistant;
using Draberix.Database;

using System.Data;
using Draberix.Class;

namespace Draberix.Arquivos.RMS.DADOS
{
    class DADOS_SAIDAOPERADOR
    {
        private DatabaseConnection db;
        private SqlAssistant sqlAss;
        /// <summary>
        /// Overwritten with a new record for each row, so the constructor's instance is not the one
        /// that gets saved.
        /// </summary>
        private bsSAIDAOPERADOR bsSaidaOper;

        public DADOS_SAIDAOPERADOR(DatabaseConnection aDatabaseRMS)
        {
            db = aDatabaseRMS;
            sqlAss = new SqlAssistant(db);
            bsSaidaOper = new bsSAIDAOPERADOR(db, sqlAss);
        }

        /// <summary>
        /// countErros starts at 0 and ends as the number of rows that failed conversion or whose
        /// insert returned false. A null or empty table leaves AG1VIOPE untouched.
        /// </summary>
        public void GravarDadosSaidaOper(DataTable dtSaidaOperador, ref int countErros, bool gravarEspelho)
        {
            countErros = 0;
            try
            {
                if (dtSaidaOperador != null && dtSaidaOperador.Rows.Count > 0)
                {
                    StringBuilder sErrosLinha = new StringBuilder();
                    RMS.MostrarCabecalhoProcesso("     SAÍDA DE OPERADOR", dtSaidaOperador.Rows.Count);

                    // Clearing happens before any insert, so both tables end up holding only this
                    // run's rows.
                    db.ToModify("DELETE FROM AG1VIOPE");
                    Global.db.ToModify("DELETE FROM AG1VIOPE");

                    int i = 0;
                    int countProcessados = 0;
                    while (i < dtSaidaOperador.Rows.Count)
                    {
                        sErrosLinha.Remove(0, sErrosLinha.Length);

                        // Registro para ser inserido no BD RMS ---------------------------
                        bsSaidaOper = new bsSAIDAOPERADOR(Global.db, sqlAss);

                        // Registro espelho para ser gravado no BD ESPELHO  ---------------
                        bsSAIDAOPERADOR bsSaidaOperEspelho = new bsSAIDAOPERADOR(Global.db, new SqlAssistant(Global.db));

                        // IOPE_VENDA and IOPE_TROCO are read as decimals and the other five
                        // columns as ints. A conversion exception skips the row without saving
                        // either copy.
                        try
                        {
                            bsSaidaOper.Tab.IOPE_LOJA = ConvertValue.ToInt(dtSaidaOperador.Rows[i]["IOPE_LOJA"]);
                            bsSaidaOper.Tab.IOPE_DATA = ConvertValue.ToInt(dtSaidaOperador.Rows[i]["IOPE_DATA"]);
                            bsSaidaOper.Tab.IOPE_CAIXA = ConvertValue.ToInt(dtSaidaOperador.Rows[i]["IOPE_CAIXA"]);
                            bsSaidaOper.Tab.IOPE_OPERADOR = ConvertValue.ToInt(dtSaidaOperador.Rows[i]["IOPE_OPERADOR"]);
                            bsSaidaOper.Tab.IOPE_FINALIZADORA = ConvertValue.ToInt(dtSaidaOperador.Rows[i]["IOPE_FINALIZADORA"]);
                            bsSaidaOper.Tab.IOPE_VENDA = ConvertValue.ToDecimal(dtSaidaOperador.Rows[i]["IOPE_VENDA"]);
                            bsSaidaOper.Tab.IOPE_TROCO = ConvertValue.ToDecimal(dtSaidaOperador.Rows[i]["IOPE_TROCO"]);

                            //Copiando os dados para o Objeto do ESPELHO ------------------
                            bsSaidaOperEspelho.Tab.Assign(bsSaidaOper.Tab);
                        }
                        catch (Exception ex)
                        {
                            sErrosLinha.Append(ex.Message);
                            Global.log.Save(ex);

                            countErros += 1;
                            // Advancing before continue keeps the loop from returning to the
                            // failing row.
                            i += 1;
                            RMS.MostrarRegistroAtual(true, countProcessados, sErrosLinha);
                            continue;
                        }

                        // Gravar Backup das informações no Banco Espelho
                        if (gravarEspelho)
                        {
                            // The mirror's return value is discarded and never counted.
                            bsSaidaOperEspelho.Save(enmCrud.INS);
                        }

                        //Gravar no BD RMS
                        if (bsSaidaOper.Save(enmCrud.INS))
                        {
                            countProcessados += 1;
                        }
                        else
                        {
                            countErros += 1;
                            sErrosLinha.Append("Houve uma falha ao exportar 'SAÍDA DE OPERADOR' idx " + i);
                        }

                        // The index advances on both success and insert failure, so each row is
                        // attempted once.
                        i += 1;

                        RMS.MostrarRegistroAtual(true, countProcessados, sErrosLinha);
                    }

                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the per-row try stops the loop. Rows already inserted stay
                // in the tables.
                String sErr = "Processo de exportação de 'SAÍDA DE OPERADOR' abortado pelo sistema!";
                Global.log.Save(sErr, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + sErr, -1);
            }
        }
    }

    /// <summary>
    /// CRUD record for AG1VIOPE. Tab holds the SAIDAOPERADOR values, and insert is the only write
    /// this class performs.
    /// </summary>
    class bsSAIDAOPERADOR : mdlCrud
    {
        public bsSAIDAOPERADOR(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa)
        {
            Tab = new SAIDAOPERADOR();
        }

        public SAIDAOPERADOR Tab { get; set; }

        public override void Open(int id)
        {
        }

        /// <summary>
        /// Clears the assistant before adding the seven fields, so a shared SqlAssistant carries
        /// nothing over from the previous record. Any tp other than INS returns true without
        /// writing.
        /// </summary>
        public override bool Save(enmCrud tp)
        {
            sa.Clear();
            sa.Table = "AG1VIOPE";
            sa.AddField("IOPE_LOJA", Tab.IOPE_LOJA);
            sa.AddField("IOPE_DATA", Tab.IOPE_DATA);
            sa.AddField("IOPE_CAIXA", Tab.IOPE_CAIXA);
            sa.AddField("IOPE_OPERADOR", Tab.IOPE_OPERADOR);
            sa.AddField("IOPE_FINALIZADORA", Tab.IOPE_FINALIZADORA);
            sa.AddField("IOPE_VENDA", Tab.IOPE_VENDA);
            sa.AddField("IOPE_TROCO", Tab.IOPE_TROCO);

            bool bRetorno = false;
            if (tp == enmCrud.INS)
            {
                bRetorno = sa.Insert();
            }
            else
            {
                bRetorno = true;
            }
            return bRetorno;
        }

        public void Assign(bsSAIDAOPERADOR bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// Returns an empty DataSet with no tables when there are fewer than two 101/104 rows or an
        /// error occurs; errors are logged. Otherwise it keeps the first window's result DataSet
        /// and appends later windows' rows to its first table. As a result, the same PDV, operator
        /// and payment form appearing in two windows yields two separate rows.
        /// </summary>
        public DataSet carregarSaidaOper(DateTime dataRefExportacao, String codLoja, String dataYYYMMDD)
        {
            DataSet dsDados = new DataSet();
            try
            {
                String dataDocDbDateTimeValue = Global.dbu.QuotedStr(Global.db.getDbDateValue(Draberix.Database.enmTypeDateField.year_month_day, dataRefExportacao));


                // Expression that joins DTEMISSAO and HREMISSAO into one date-time. It is used
                // both to order the boundary rows and to filter sales by window.
                string sDHEMISSAO = Global.db.getDateTimeConcatenado("DTEMISSAO", "HREMISSAO");

                // Boundary query: movement codes 101 and 104 on the date, in ascending emission
                // time. The description and IDVDAPDV are selected, but only DHEMISSAO is read
                // below.
                String sql = " SELECT MOV.DESCRICAO, VDA.IDVDAPDV, " + sDHEMISSAO + " AS DHEMISSAO FROM VDAPDV VDA " +
                                    " LEFT OUTER JOIN CDMOVIMENTO MOV " +
                                    " ON VDA.CODMOVIMENTO = MOV.CODMOVIMENTO " +

                                    " WHERE VDA.DTMOVTO =  " + dataDocDbDateTimeValue + " AND " +
                                    " VDA.CODMOVIMENTO in (101,104) " +

                                    " ORDER BY DHEMISSAO ASC";
                DataSet dsTratativa = Global.db.AsDataset(sql);
                if ((dsTratativa.Tables.Count > 0) && (dsTratativa.Tables[0].Rows.Count > 0))
                {
                    /// Se o número inicial de documentos for ímpar eu dropo 1 pra evitar que o algoritmo
                    /// abaixo dê problema processando uma posição desconhecida no arranjo
                    ///                    
                    int iDropUmaPosicao = (dsTratativa.Tables[0].Rows.Count % 2);

                    ///Guarda as datas de abertura e fechamento
                    List<DateTime> listDsDtAbrirFecharCupom = new List<DateTime>();



                    for (int i = 0; i < dsTratativa.Tables[0].Rows.Count; i++)
                    {
                        // Example of an odd count: with 5 rows, at i = 4 the value i + 1 = 5
                        // reaches the count and the loop breaks. That leaves 4 times, forming
                        // pairs (0,1) and (2,3). With 4 rows, iDropUmaPosicao is 0 and all rows
                        // are kept. With 1 row the list stays empty.
                        if (iDropUmaPosicao > 0 && ((i + 1) >= dsTratativa.Tables[0].Rows.Count))
                        {
                            break;
                        }

                        // Times are read in the query's ascending order, so each pair takes an
                        // earlier time as the start and a later one as the end.
                        DateTime dsDT_DHEMISSAO = ConvertValue.ToDateTime("DHEMISSAO", i, dsTratativa);

                        listDsDtAbrirFecharCupom.Add(dsDT_DHEMISSAO);
                    }


                    /// Para cada par de datas de abertura e fechamento
                    /// busca os pagamentos das vendas feitas no período
                    if (listDsDtAbrirFecharCupom.Count > 0)
                    {
                        // Steps by two, using entry x as the window start and x + 1 as its end.
                        // The list always has an even length here, so x + 1 exists.
                        for (int x = 0; x < listDsDtAbrirFecharCupom.Count; x = x + 2)
                        {
                            DateTime dsDtAbrir = listDsDtAbrirFecharCupom[x];
                            DateTime dsDtFechar = listDsDtAbrirFecharCupom[x + 1];

                            // Sums VLRFORMAPGTO per PDV, operator and payment form for
                            // non-cancelled code-100 sales whose emission time falls inside the
                            // window, with both bounds inclusive. IOPE_TROCO adds VLRTROCO only on
                            // payment rows with CODFORMA 1. codLoja is quoted and dataYYYMMDD is
                            // converted to int, so both appear as constants on every row.
                            sql = " SELECT " + Global.dbu.QuotedStr(codLoja) + " AS IOPE_LOJA, " + ConvertValue.ToInt(dataYYYMMDD) + " AS IOPE_DATA, VDA.CODPDV AS IOPE_CAIXA, VDA.CODOPER AS IOPE_OPERADOR,  PGTO.CODFORMA AS IOPE_FINALIZADORA, SUM(PGTO.VLRFORMAPGTO) AS IOPE_VENDA, SUM(CASE WHEN PGTO.CODFORMA = 1 THEN VDA.VLRTROCO ELSE 0 END) AS IOPE_TROCO " +
                                            " FROM VDAPDV VDA " +
                                            " LEFT OUTER JOIN VDAFORMAPGTO PGTO " +
                                            " ON VDA.IDVDAPDV = PGTO.IDVDAPDV " +

                                            " WHERE VDA.DTMOVTO =  " + dataDocDbDateTimeValue + " AND " +
                                            " VDA.CODMOVIMENTO = 100 AND " +
                                            " VDA.CANCELADO = 'N' AND " +
                                            " " + sDHEMISSAO + " >= " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Draberix.Database.enmTypeDateField.DateTime, dsDtAbrir)) + " AND " + sDHEMISSAO + " <= " + Global.dbu.QuotedStr(Global.db.getDbDateValue(Draberix.Database.enmTypeDateField.DateTime, dsDtFechar)) + " " +
                                            " GROUP BY VDA.CODPDV, VDA.CODOPER, PGTO.CODFORMA";

                            DataSet dsPeriodo = Global.db.AsDataset(sql);
                            // The first window's DataSet becomes the result. Later windows are
                            // copied in row by row through ItemArray, which lines up because every
                            // window runs the same query and so has the same column layout.
                            if (dsDados.Tables.Count == 0)
                            {
                                dsDados = dsPeriodo;
                            }
                            else
                            {
                                for (int iPeriodo = 0; iPeriodo < dsPeriodo.Tables[0].Rows.Count; iPeriodo++)
                                {
                                    dsDados.Tables[0].Rows.Add(dsPeriodo.Tables[0].Rows[iPeriodo].ItemArray);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After logging, the method returns whatever was gathered before the failure.
                String sErr = "Erro ao carregar o dataset de sáida de operador!";
                Global.log.Save(sErr, ex);
            }
            return dsDados;
        }
    }
}
