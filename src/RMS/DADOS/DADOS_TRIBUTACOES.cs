/*
 * Exports tax rows from a DataTable into AG1PDVTB, following the same flow as the cash report
 * export. It deletes the table on the constructor's connection and on Global.db, then converts
 * each row into a fresh bsTRIBUTACOES and an identical copy. It inserts the main object and, when
 * gravarEspelho is set, the copy too. Counts and progress are reported through the RMS helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Draberix.Database;
using Draberix.Class;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos.RMS.DADOS
{
    class DADOS_TRIBUTACOES
    {
        /// <summary>
        /// Used only for the initial delete and for building sqlAss; every row is saved through
        /// Global.db.
        /// </summary>
        private DatabaseConnection db;
        private SqlAssistant sqlAss;
        private bsTRIBUTACOES bsTributacoes;

        public DADOS_TRIBUTACOES(DatabaseConnection aDatabaseRMS)
        {
            db = aDatabaseRMS;
            sqlAss = new SqlAssistant(db);
            bsTributacoes = new bsTRIBUTACOES(db, sqlAss);
        }

        /// <summary>
        /// countErros is reset to 0; a null or empty table leaves AG1PDVTB untouched.
        /// </summary>
        public void GravarDadosTributacao(DataTable dtTributacoes, ref Int32 countErros, Boolean gravarEspelho)
        {
            countErros = 0;

            try
            {
                if (dtTributacoes != null && dtTributacoes.Rows.Count > 0)
                {
                    StringBuilder registro = new StringBuilder();

                    //Show a header
                    RMS.MostrarCabecalhoProcesso("     Tributações", dtTributacoes.Rows.Count);

                    // The table is emptied on both connections first, so the export replaces
                    // earlier contents.
                    db.ToModify("DELETE FROM AG1PDVTB");
                    Global.db.ToModify("DELETE FROM AG1PDVTB");

                    Int32 linhasLidas = 0;
                    Int32 countSucess = 0;

                    while (linhasLidas < dtTributacoes.Rows.Count)
                    {
                        //Reset para cada linha lida
                        registro.Remove(0, registro.Length);

                        // New objects per row keep values from leaking between rows. The mirror's
                        // own SqlAssistant keeps its command separate from the main one.
                        bsTributacoes = new bsTRIBUTACOES(Global.db, sqlAss);
                        bsTRIBUTACOES bsTRIBUTACOESEspelho = new bsTRIBUTACOES(Global.db, new SqlAssistant(Global.db));

                        try
                        {
                            bsTributacoes.Tab.PDVTB_ALIQUOTA = ConvertValue.ToDecimal(dtTributacoes.Rows[linhasLidas]["PDVTB_ALIQUOTA"]);
                            bsTributacoes.Tab.PDVTB_BASE_CALC = ConvertValue.ToDecimal(dtTributacoes.Rows[linhasLidas]["PDVTB_BASE_CALC"]);
                            bsTributacoes.Tab.PDVTB_CAIXA = ConvertValue.ToInt(dtTributacoes.Rows[linhasLidas]["PDVTB_CAIXA"]);
                            bsTributacoes.Tab.PDVTB_COD_INT = ConvertValue.ToString(dtTributacoes.Rows[linhasLidas]["PDVTB_COD_INT"]);
                            bsTributacoes.Tab.PDVTB_COD_TRB = ConvertValue.ToString(dtTributacoes.Rows[linhasLidas]["PDVTB_COD_TRB"]);
                            bsTributacoes.Tab.PDVTB_DATA = ConvertValue.ToString(dtTributacoes.Rows[linhasLidas]["PDVTB_DATA"]);
                            bsTributacoes.Tab.PDVTB_FILIAL = ConvertValue.ToInt(dtTributacoes.Rows[linhasLidas]["PDVTB_FILIAL"]);
                            bsTributacoes.Tab.PDVTB_IMPOSTO = ConvertValue.ToDecimal(dtTributacoes.Rows[linhasLidas]["PDVTB_IMPOSTO"]);

                            // The copy is made only after all conversions succeed, so the mirror
                            // never holds a half-filled record.
                            bsTRIBUTACOESEspelho.Tab.Assign(bsTributacoes.Tab);
                        }
                        catch (Exception ex)
                        {
                            registro.Append(ex.Message);
                            Global.log.Save(ex);
                            countErros++;
                            linhasLidas++;
                            RMS.MostrarRegistroAtual(true, countSucess, registro);
                            continue;
                        }

                        // The mirror's save result is not checked and does not change the counts.
                        if (gravarEspelho)
                        {
                            bsTRIBUTACOESEspelho.Save(enmCrud.Inserter);
                        }

                        if (bsTributacoes.Save(enmCrud.Inserter))
                        {
                            #region SUCESSO!

                            countSucess++;

                            #endregion SUCESSO!
                        }
                        else
                        {
                            #region FALHA DESCONHECIDA AO ADICIONAR O CLIENTE NO BANCO DE DADOS!

                            countErros++;
                            registro.Append("Houve uma falha ao exportar 'Tributações'");

                            #endregion FALHA DESCONHECIDA AO ADICIONAR O CLIENTE NO BANCO DE DADOS!
                        }

                        linhasLidas++;
                        RMS.MostrarRegistroAtual(true, countSucess, registro);
                    }
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                    return;
                }
            }
            catch (Exception ex)
            {
                var msg = "Processo de exportação de 'Tributações' abortado pelo sistema!";
                Global.log.Save(msg, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msg);
            }
        }
    }
}
