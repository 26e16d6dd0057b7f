/*
 * Imports catalogue data into the local database: genres, groups, subgroups, suppliers, products,
 * product-supplier links and promotions. Each batch is written as an upsert that first checks for
 * an existing key and then updates or inserts. Every public Gravar method resets its error
 * counter, prints a header and per-record progress through the RMS class, and on an unexpected
 * exception logs, signals the abort through RMS.SetaProgressoTotal and returns. The private nested
 * bs classes map each record's Tab onto one SqlAssistant created in the constructor and shared by
 * all of them, so every Save begins by clearing it. Promotions are compared with the open
 * promotion items for the same barcode, and an overlapping one is closed before the new one is
 * inserted.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Controls.Componentes;
using System.Linq;
using Draberix.Sql_Assistant;
using Draberix.Database;
using Draberix.Class;
using System.Windows.Forms;

namespace Draberix.Arquivos.RMS.DADOS
{
    /// <summary>
    /// Holds one writer per table kind. The genre, group, subgroup and supplier batches do not
    /// depend on each other. GravarDadosPromocoesEmbalagens selects packages whose DTALTER equals
    /// today's server date, and bsCDPRODUTOS.Save stamps that date. So it picks up packages written
    /// by GravarDadosProdutos only when it runs after it on the same day.
    /// </summary>
    internal class DADOS_PRODUTOS
    {
        /// <summary>
        /// Single SqlAssistant handed to every bs writer this class creates. Each Save and
        /// encerraPromocao clears and refills it, so two writers must never be part way through
        /// building a statement at the same time.
        /// </summary>
        private SqlAssistant sqlAss;
        /// <summary>
        /// Writer for the product row currently being processed. GravarDadosProdutos replaces it on
        /// every row, and GravarDadosVinculoProdutoForn reads its Tab. That method must therefore
        /// run while this field still holds the product that was just saved.
        /// </summary>
        private bsCDPRODUTOS bsProd;
        /// <summary>
        /// Writers for the other batches. Each is created once at the start of its batch and then
        /// reused, with Tab reloaded from the next list item on every pass of the loop.
        /// </summary>
        private bsCDFORNECEDOR bsForn;
        private bsCDGENEROS bsGeneros;
        private bsCDGRUPOS bsGrupos;
        private bsCDSUBGRUPOS bsSubGrupos;
        /// <summary>
        /// Shared by both promotion batches, each of which replaces it with a fresh instance before
        /// its loop starts.
        /// </summary>
        private bsCDPROMOCOESRMS bsPromocoes;
        private bsCOMPOSICOES bsComposicoes;
        private List<string> lstReceitas = new List<string>();

        public DADOS_PRODUTOS()
        {
            // Built over the global connection and passed to every writer, which is why all
            // writers share field state.
            this.sqlAss = new SqlAssistant(Global.db);
        }

        /// <summary>
        /// Counts the CDPRODUTOS rows with this CODPROD, and GravarDadosProdutos uses the answer to
        /// choose between update and insert. A failing query is logged with only the exception
        /// source and reads as false, which steers the caller to an insert.
        /// </summary>
        private bool ExisteProduto(int codProd)
        {
            bool ret = false;
            try
            {
                ret = (Global.db.SQL("SELECT COUNT(*) FROM CDPRODUTOS WHERE CODPROD = " + codProd.ToString()).ToInt() > 0);
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao verificar se o produto já existe no solus! Src: " + exp.Source);
            }
            return ret;
        }
        /// <summary>
        /// Same count-based check on CDFORNECEDOR by CODFORN. Errors are logged and read as false,
        /// so the record is then inserted.
        /// </summary>
        private bool ExisteFornecedor(int codForn)
        {
            bool ret = false;
            try
            {
                ret = (Global.db.SQL("SELECT COUNT(*) FROM CDFORNECEDOR WHERE CODFORN = " + codForn.ToString()).ToInt() > 0);
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao verificar se o Fornecedor já existe no solus! Src: " + exp.Source);
            }
            return ret;
        }

        /// <summary>
        /// Same count-based check on CDGENEROS by CODGENERO. It returns false on error.
        /// </summary>
        private bool ExisteGenero(int codGenero)
        {
            bool ret = false;
            try
            {
                ret = (Global.db.SQL("SELECT COUNT(*) FROM CDGENEROS WHERE CODGENERO = " + codGenero.ToString()).ToInt() > 0);
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao verificar se o Gênero já existe no solus! Src: " + exp.Source);
            }
            return ret;
        }
        /// <summary>
        /// Groups are keyed by the genre and group pair, so the same CODGRUPO under two genres
        /// counts as two separate rows. The bsCDGRUPOS update uses the same two columns in its
        /// WHERE.
        /// </summary>
        private bool ExisteGrupo(int codGenero, int codGrupo)
        {
            bool ret = false;
            try
            {
                ret = (Global.db.SQL("SELECT COUNT(*) FROM CDGRUPOS WHERE CODGENERO = " + codGenero.ToString() +
                                     " AND CODGRUPO = " + codGrupo.ToString()).ToInt() > 0);
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao verificar se o grupo já existe no solus! Src: " + exp.Source);
            }
            return ret;
        }
        /// <summary>
        /// Subgroups use the three-part key genre, group, subgroup, which matches the WHERE of the
        /// bsCDSUBGRUPOS update. A query error reads as false.
        /// </summary>
        private bool ExisteSubGrupo(int codGenero, int codGrupo, int codSubGrupo)
        {
            bool ret = false;
            try
            {
                ret = (Global.db.SQL("SELECT COUNT(*) FROM CDSUBGRUPOS WHERE CODGENERO = " + codGenero.ToString() +
                                                                     " AND CODGRUPO = " + codGrupo.ToString() +
                                                                     " AND CODSUBGRUPO = " + codSubGrupo.ToString()).ToInt() > 0);
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao verificar se o SubGrupo já existe no solus! Src: " + exp.Source);
            }
            return ret;
        }



        /// <summary>
        /// Decides how an incoming promotion relates to the open items for its barcode. It returns
        /// true with encerrarPromo false when an item has the same dates and both prices, so
        /// nothing needs writing. It returns true with encerrarPromo true and codPromocao set when
        /// the periods overlap, so the caller closes that promotion first. Otherwise it returns
        /// false. Rows are checked in the order the query returns them, and the first exact match
        /// or overlap wins. Any exception is logged and yields false, which makes the caller
        /// insert.
        /// </summary>
        public bool ExistePromocao(CDPROMOCOES promocao, ref int codPromocao, ref bool encerrarPromo)
        {

            // Both outputs are reset before any return, so a caller that reuses its variables
            // never sees values left from a previous record.
            codPromocao = 0;
            encerrarPromo = false;

            try
            {
                // Only items with STATUS AB or no status count as open. Items closed by
                // encerraPromocao carry BT and are not selected here.
                DataSet dsItensPromocao = Global.db.AsDataset(" SELECT * FROM CDPROMOCAOITEM " +
                                                     " WHERE CODBARRA = " + Global.dbu.QuotedStr(promocao.CODBARRA) +
                                                     " AND (STATUS = 'AB' OR STATUS IS NULL)");

                // No open item exists for this barcode, so the incoming promotion is treated as
                // new.
                if (dsItensPromocao.Tables.Count <= 0 || dsItensPromocao.Tables[0].Rows.Count <= 0) return false;
                var max = dsItensPromocao.Tables[0].Rows.Count;

                for (var i = 0; i < max; i++)
                {

                    // The stored prices and period of the current item are read for comparison
                    // with the incoming promotion.
                    decimal precovend = ConvertValue.ToDecimal("PRECOVEND", i, dsItensPromocao);
                    decimal pricepromo = ConvertValue.ToDecimal("PRECOPROMO", i, dsItensPromocao);
                    DateTime dataInicioBanco = ConvertValue.ToDateTime("DATADE", i, dsItensPromocao);
                    DateTime dataFimBanco = ConvertValue.ToDateTime("DATAATE", i, dsItensPromocao);

                    // A match on both dates and both prices means this promotion was already
                    // imported. codPromocao stays 0 because nothing needs closing.
                    if (promocao.DATAATE == dataFimBanco && promocao.DATADE == dataInicioBanco &&
                        promocao.PRECOPROMO == pricepromo &&
                        promocao.PRECOVEND == precovend)
                        return true;

                    // The no-expiry flag lives on the CDPROMOCAO header rather than on the item,
                    // so it is fetched for each row by that item's CODPROMO. When it is set, the
                    // overlap test treats the stored end as unbounded.
                    var promoSemVenc = Global.db.SQL("SELECT PROMO_SEM_VENC FROM CDPROMOCAO WHERE CODPROMO = " +
                                                       ConvertValue.ToString("CODPROMO", i, dsItensPromocao)).ToBool();

                    // A stored promotion whose period does not overlap the incoming one is left
                    // alone, and the loop moves on to the next item. Otherwise its CODPROMO is
                    // returned for closing.
                    if (!transformaDatasDias(ConvertValue.ToDateTime("DATADE", i, dsItensPromocao),
                                             ConvertValue.ToDateTime("DATAATE", i, dsItensPromocao), promoSemVenc, promocao.DATADE,
                                             promocao.DATAATE)) continue;

                    codPromocao = ConvertValue.ToInt("CODPROMO", i, dsItensPromocao);
                    encerrarPromo = true;
                    return true;

                }
                return false;
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao determinar se o produto está em promoção no solus! Src: " + ex.Source);
            }
            return false;
        }

        /// <summary>
        /// Tests whether the stored period (dtBancoInicio to dtBancoFim) overlaps the incoming one
        /// (dtRMSInicio to dtRMSFim). Each date becomes a day-like number: year × 365.242199 +
        /// month × 30.4368499 + day. The four branches accept four cases: stored starts inside and
        /// ends at or after the incoming end; stored covers the whole incoming period; stored
        /// starts before and ends inside; stored lies wholly inside. When each start is not after
        /// its end, these cover every overlap, and sharing a single day counts as one.
        /// </summary>
        private bool transformaDatasDias(DateTime dtBancoInicio, DateTime dtBancoFim, bool SemDataFinal, DateTime dtRMSInicio, DateTime dtRMSFim)
        {


            DateTime dtInicio = dtRMSInicio;
            DateTime dtFim = dtRMSFim;

            if (SemDataFinal)
            {

                // With no end date the stored period runs to DateTime.MaxValue, whose day number
                // exceeds any real incoming end. The overlap then holds whenever the stored start
                // is not after the incoming end.
                dtBancoFim = DateTime.MaxValue;
            }

            // considero ano bisexto para calcular a média
            double DtBancoInicioEmDias = dtBancoInicio.Year * 365.242199 + dtBancoInicio.Month * 30.4368499 + dtBancoInicio.Day;
            // For example, month 3 day 10 adds 3 × 30.4368499 + 10 ≈ 101.31 to the year term, and
            // month 4 day 1 adds about 122.75. Later days in the same year therefore give larger
            // numbers.
            double DtBancoFimEmDias = dtBancoFim.Year * 365.242199 + dtBancoFim.Month * 30.4368499 + dtBancoFim.Day;

            double DtRmsInicioEmDias = dtInicio.Year * 365.242199 + dtInicio.Month * 30.4368499 + dtInicio.Day;
            double DtRmsFimEmDias = dtFim.Year * 365.242199 + dtFim.Month * 30.4368499 + dtFim.Day;

            // Example in day numbers: stored 105 to 130 against incoming 100 to 120 starts inside
            // the incoming period and outlasts its end.
            if ((DtBancoInicioEmDias >= DtRmsInicioEmDias && DtBancoInicioEmDias <= DtRmsFimEmDias) &&
                (DtBancoFimEmDias >= DtRmsInicioEmDias && DtBancoFimEmDias >= DtRmsFimEmDias))
            {
                return true;
            }
            else if ((DtBancoInicioEmDias <= DtRmsInicioEmDias && DtBancoInicioEmDias <= DtRmsFimEmDias) &&
                            (DtBancoFimEmDias >= DtRmsInicioEmDias && DtBancoFimEmDias >= DtRmsFimEmDias))
            {
                // Example: stored 90 to 130 against incoming 100 to 120, where the stored period
                // covers the incoming one.
                return true;
            }
            else if ((DtBancoInicioEmDias <= DtRmsInicioEmDias && DtBancoInicioEmDias <= DtRmsFimEmDias) &&
                            (DtBancoFimEmDias >= DtRmsInicioEmDias && DtBancoFimEmDias <= DtRmsFimEmDias))
            {
                // Example: stored 90 to 110 against incoming 100 to 120, starting before and
                // ending inside. Stored 90 to 100 also lands here, because ending on the incoming
                // start day counts.
                return true;
            }
            else if ((DtBancoInicioEmDias >= DtRmsInicioEmDias && DtBancoInicioEmDias <= DtRmsFimEmDias) &&
                (DtBancoFimEmDias >= DtRmsInicioEmDias && DtBancoFimEmDias <= DtRmsFimEmDias))
            {
                // Example: stored 105 to 110, lying entirely inside incoming 100 to 120.
                return true;
            }

            // Disjoint periods land here, for example stored 90 to 95 against incoming 100 to 120,
            // or any stored start later than the incoming end.
            return false;
        }



        /// <summary>
        /// Upserts each genre by CODGENERO. countErros is reset and then counts the records whose
        /// Save returned false; a null or empty list does nothing and leaves it at 0. The loop
        /// iterator calls RMS.MostrarRegistroAtual after every record with the running success
        /// count and that record's message, which is why erroGravar is emptied at the top of each
        /// pass. An exception aborts the remaining records, and countErros then holds only what was
        /// counted before the failure.
        /// </summary>
        public void GravarDadosGeneros(List<CDGENEROS> lstGeneros, ref int countErros)
        {
            countErros = 0;

            try
            {
                if (lstGeneros != null && lstGeneros.Count > 0)
                {
                    RMS.MostrarCabecalhoProcesso("     Gêneros", lstGeneros.Count);
                    StringBuilder erroGravar = new StringBuilder();

                    // One writer serves the whole batch, and Assign reloads its Tab for each item.
                    bsGeneros = new bsCDGENEROS(Global.db, sqlAss);

                    for (int i = 0, countSucesso = 0; i < lstGeneros.Count; i++, RMS.MostrarRegistroAtual(true, countSucesso, erroGravar))
                    {
                        erroGravar.Remove(0, erroGravar.Length);
                        bsGeneros.Tab.Assign(lstGeneros[i]);

                        // A failed existence query reads as absent, so the record falls through to
                        // an insert, which may then fail on the existing key.
                        if (ExisteGenero(bsGeneros.Tab.CODGENERO))
                        {
                            if (bsGeneros.Save(enmCrud.cUpdate))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                erroGravar.Append("Houve uma falha ao atualizar dados do gênero : "
                                                    + bsGeneros.Tab.CODGENERO + " | "
                                                    + bsGeneros.Tab.DESCRICAO);
                            }
                        }
                        else
                        {
                            if (bsGeneros.Save(enmCrud.cInsert))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                erroGravar.Append("Houve uma falha ao inserir dados do gênero : "
                                                    + bsGeneros.Tab.CODGENERO + " | "
                                                    + bsGeneros.Tab.DESCRICAO);

                            }
                        }
                    }
                    // Printed once after the loop with the number of records that failed in this
                    // batch.
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception exp)
            {
                string msgErro = "Processo de gravação de gêneros abortado pelo sistema!";
                Global.log.Save(msgErro + " Src: " + exp.Source, exp);
                // The -1 arguments and the message go to the shared progress display. The method
                // then returns normally, so the caller learns of the abort only through that
                // display and the partial countErros.
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro, -1);
                return;
            }
        }

        /// <summary>
        /// Same upsert pattern as genres, keyed by the CODGENERO and CODGRUPO pair. A group number
        /// reused under another genre is a separate row, both for ExisteGrupo and for the update in
        /// bsCDGRUPOS.
        /// </summary>
        public void GravarDadosGrupos(List<CDGRUPOS> lstGrupos, ref int countErros)
        {
            countErros = 0;

            try
            {
                if (lstGrupos != null && lstGrupos.Count > 0)
                {
                    RMS.MostrarCabecalhoProcesso("     Grupos", lstGrupos.Count);
                    StringBuilder erroGravar = new StringBuilder();

                    bsGrupos = new bsCDGRUPOS(Global.db, sqlAss);

                    for (int i = 0, countSucesso = 0; i < lstGrupos.Count; i++, RMS.MostrarRegistroAtual(true, countSucesso, erroGravar))
                    {
                        erroGravar.Remove(0, erroGravar.Length);
                        bsGrupos.Tab.Assign(lstGrupos[i]);

                        // Both key parts come from the list item just assigned, so a record with a
                        // wrong genre is inserted as a new group.
                        if (ExisteGrupo(bsGrupos.Tab.CODGENERO, bsGrupos.Tab.CODGRUPO))
                        {
                            if (bsGrupos.Save(enmCrud.cUpdate))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                erroGravar.Append("Houve uma falha ao atualizar dados do grupo : "
                                                    + bsGrupos.Tab.CODGRUPO + " | "
                                                    + bsGrupos.Tab.GRUPO);
                            }
                        }
                        else
                        {
                            if (bsGrupos.Save(enmCrud.cInsert))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                erroGravar.Append("Houve uma falha ao inserir dados do grupo : "
                                                    + bsGrupos.Tab.CODGRUPO + " | "
                                                    + bsGrupos.Tab.GRUPO);
                            }
                        }
                    }
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception exp)
            {
                string msgErro = "Processo de gravação de grupos abortado pelo sistema!";
                Global.log.Save(msgErro + " Src: " + exp.Source, exp);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro, -1);
                return;
            }
        }

        /// <summary>
        /// Same upsert pattern with the three-part key genre, group, subgroup, matched by
        /// ExisteSubGrupo and by the update condition in bsCDSUBGRUPOS. Messages name the subgroup
        /// by CODSUBGRUPO and DESCRICAO.
        /// </summary>
        public void GravarDadosSubGrupos(List<CDSUBGRUPOS> lstSubGrupos, ref int countErros)
        {
            countErros = 0;

            try
            {
                if (lstSubGrupos != null && lstSubGrupos.Count > 0)
                {
                    RMS.MostrarCabecalhoProcesso("     SubGrupos", lstSubGrupos.Count);
                    StringBuilder erroGravar = new StringBuilder();

                    bsSubGrupos = new bsCDSUBGRUPOS(Global.db, sqlAss);

                    for (int i = 0, countSucesso = 0; i < lstSubGrupos.Count; i++, RMS.MostrarRegistroAtual(true, countSucesso, erroGravar))
                    {
                        erroGravar.Remove(0, erroGravar.Length);
                        bsSubGrupos.Tab.Assign(lstSubGrupos[i]);

                        if (ExisteSubGrupo(bsSubGrupos.Tab.CODGENERO, bsSubGrupos.Tab.CODGRUPO, bsSubGrupos.Tab.CODSUBGRUPO))
                        {
                            if (bsSubGrupos.Save(enmCrud.cUpdate))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                erroGravar.Append("Houve uma falha ao atualizar dados do SubGrupo : "
                                                    + bsSubGrupos.Tab.CODSUBGRUPO + " | "
                                                    + bsSubGrupos.Tab.DESCRICAO);
                            }
                        }
                        else
                        {
                            if (bsSubGrupos.Save(enmCrud.cInsert))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                erroGravar.Append("Houve uma falha ao inserir dados do SubGrupo : "
                                                    + bsSubGrupos.Tab.CODSUBGRUPO + " | "
                                                    + bsSubGrupos.Tab.DESCRICAO);
                            }
                        }
                    }
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception exp)
            {
                string msgErro = "Processo de gravação de SubGrupos abortado pelo sistema!";
                Global.log.Save(msgErro + " Src: " + exp.Source, exp);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro, -1);
                return;
            }
        }

        /// <summary>
        /// Same upsert pattern keyed by CODFORN. Failure messages identify the supplier by CODFORN
        /// and FANTASIA.
        /// </summary>
        public void GravarDadosFornecedores(List<CDFORNECEDOR> lstFornecedores, ref int countErros)
        {
            countErros = 0;

            try
            {
                if (lstFornecedores != null && lstFornecedores.Count > 0)
                {
                    RMS.MostrarCabecalhoProcesso("     Fornecedores", lstFornecedores.Count);
                    StringBuilder erroGravar = new StringBuilder();

                    bsForn = new bsCDFORNECEDOR(Global.db, sqlAss);

                    for (int i = 0, countSucesso = 0; i < lstFornecedores.Count; i++, RMS.MostrarRegistroAtual(true, countSucesso, erroGravar))
                    {
                        erroGravar.Remove(0, erroGravar.Length);
                        bsForn.Tab.Assign(lstFornecedores[i]);

                        if (ExisteFornecedor(bsForn.Tab.CODFORN))
                        {
                            if (bsForn.Save(enmCrud.cUpdate))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                erroGravar.Append("Houve uma falha ao atualizar dados do fornecedor : "
                                                    + bsForn.Tab.CODFORN + " | "
                                                    + bsForn.Tab.FANTASIA);
                            }
                        }
                        else
                        {
                            if (bsForn.Save(enmCrud.cInsert))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                erroGravar.Append("Houve uma falha ao inserir dados do fornecedor : "
                                                    + bsForn.Tab.CODFORN + " | "
                                                    + bsForn.Tab.FANTASIA);
                            }
                        }
                    }
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception exp)
            {
                string msgErro = "Processo de gravação de fornecedores abortado pelo sistema!";
                Global.log.Save(msgErro + " Src: " + exp.Source, exp);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro, -1);
                return;
            }
        }

        /// <summary>
        /// Maps each row of PDV_ columns onto a fresh product writer, checks the required fields,
        /// and resolves the tax, aliquot and type codes. It then upserts by CODPROD unless another
        /// product already uses the barcode. vlrMaxVarRedBcIcms is the tolerance handed to
        /// getCodAliquota when it matches a rate. After a successful save, weighed products get an
        /// alternative barcode and the supplier link is synced. A failed required-field check logs
        /// and counts the row, but the row still goes on to the duplicate check and save.
        /// </summary>
        public void GravarDadosProdutos(DataTable dtProdutos, decimal vlrMaxVarRedBcIcms, ref int countErros)
        {
            countErros = 0;

            try
            {
                if (dtProdutos != null && dtProdutos.Rows.Count > 0)
                {
                    // strAuxiliar is reused for every column. Each check reassigns it before
                    // reading it and may rewrite it into message text.
                    string strAuxiliar = "";
                    StringBuilder logErros = new StringBuilder();
                    RMS.MostrarCabecalhoProcesso("     Produtos", dtProdutos.Rows.Count);

                    int count = 0, countSucesso = 0;
                    // The iterator shows progress after every row, including rows left early with
                    // continue, and passes that row's messages along.
                    for (; count < dtProdutos.Rows.Count; count++, RMS.MostrarRegistroAtual(true, countSucesso, logErros))
                    {
                        logErros.Remove(0, logErros.Length);
                        // semErro lets a row add at most one to countErros across all its
                        // required-field checks, however many of them fail. Each failing check
                        // still appends its own message.
                        bool semErro = true;
                        bool validou = false;

                        // A new writer for each row, so no field of the previous product carries
                        // over into this one.
                        bsProd = new bsCDPRODUTOS(Global.db, sqlAss);

                        #region Código de Barras (obrigatório)
                        strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_CODIGO_EAN13"]);
                        // The barcode is assigned to Tab inside the call, so the value tested is
                        // exactly the one later saved. It is also the key for duplicates, supplier
                        // links and alternative codes.
                        if (!RMS.HasValidValue(bsProd.Tab.CODBARRA = strAuxiliar))
                        {
                            // Empty or null values are turned into the words used in the log
                            // message, and every check below repeats this substitution.
                            if (strAuxiliar == "") { strAuxiliar = "vazio"; }
                            else if (strAuxiliar == null) { strAuxiliar = "nulo"; }

                            if (semErro) { semErro = false; countErros++; }
                            logErros.Append("O valor de PDV_CODIGO_EAN13 do produto " + bsProd.Tab.CODBARRA
                                                        + " não pode ser " + strAuxiliar + "\n");
                            // Each log entry carries everything appended to logErros for this row
                            // so far, so a later failure on the same row repeats the earlier
                            // messages.
                            Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                        }
                        else
                        {
                            validou = true;
                            RMS rms = new RMS(Global.db);
                            // The update date is parsed from PDV_DTA_ALTERACAO by
                            // RMS.converteDataAAAMMDD and passed to atualizarProduto.
                            // bsCDPRODUTOS.Save writes DTALTER from the server clock rather than
                            // from this value.
                            bsProd.Tab.DTALTER = rms.converteDataAAAMMDD(Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_DTA_ALTERACAO"]));
                        }
                        #endregion

                        // Fields are mapped and saved only when the barcode passed validation and
                        // atualizarProduto returns true for it.
                        if (validou && atualizarProduto(bsProd.Tab.CODBARRA, bsProd.Tab.DTALTER))
                        {
                            // An exception while mapping fields ends only this row: it is logged
                            // and counted, and the row is skipped before any save.
                            try
                            {
                                #region Descrição NF (obrigatório)
                                strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_DESC_REDUZ"]);
                                if (!RMS.HasValidValue(bsProd.Tab.DESCRNF = strAuxiliar))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo"; }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_DESC_REDUZ do produto " + bsProd.Tab.CODBARRA
                                                                + " não pode ser " + strAuxiliar + "\n");
                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                #region Descrição(Obrigatório)
                                strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_DESCRICAO"]);
                                if (!RMS.HasValidValue(bsProd.Tab.DESCRICAO = strAuxiliar))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo"; }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_DESCRICAO do produto " + bsProd.Tab.CODBARRA
                                                                + " não pode ser " + strAuxiliar + "\n");
                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                #region Código do Gênero (Obrigatório)
                                strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_SECAO"]);
                                // Section and group codes are converted to int before validation.
                                // The check therefore sees the converted number, while the message
                                // shows the raw text.
                                int codAux = Draberix.Class.ConvertValue.ToInt(strAuxiliar);
                                if (!RMS.HasValidValue(bsProd.Tab.CODGENERO = codAux))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo"; }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_SECAO do produto " + bsProd.Tab.CODBARRA
                                                            + " não pode ser " + strAuxiliar + "\n");
                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                #region Código do Grupo (Obrigatório)
                                strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_GRUPO"]);
                                codAux = Draberix.Class.ConvertValue.ToInt(strAuxiliar);
                                if (!RMS.HasValidValue(bsProd.Tab.CODGRUPO = codAux))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo"; }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_GRUPO do produto " + bsProd.Tab.CODBARRA
                                                                + " não pode ser " + strAuxiliar + "\n");
                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                #region Código da Tributação (Obrigatório)
                                // The raw situation code is kept separately because getCodAliquota
                                // needs it twice below, after strAuxiliar has been overwritten by
                                // other columns.
                                string PDV_SIT_TRIBUT = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_SIT_TRIBUT"]);
                                strAuxiliar = PDV_SIT_TRIBUT;
                                // CODTRIB comes from the CDTRIBUTACAO row whose SITTRIB equals the
                                // raw code; see getCodTributacao.
                                if (!RMS.HasValidValue(bsProd.Tab.CODTRIB = getCodTributacao(strAuxiliar)))
                                {
                                    // Non-empty values are reformatted for the message by
                                    // ConvertValue.ToString with width 3, fill character '0' and
                                    // right alignment.
                                    if (strAuxiliar == "") { strAuxiliar = "vazio\n"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo\n"; }
                                    else { strAuxiliar = ConvertValue.ToString(strAuxiliar, 3, '0', HorizontalAlignment.Right); }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_SIT_TRIBUT do produto " + bsProd.Tab.CODBARRA
                                                            + " não pode ser " + strAuxiliar);
                                    if ((strAuxiliar != "vazio") && (strAuxiliar != "nulo"))
                                    {
                                        logErros.Append(" - CST " + strAuxiliar + " inexistente no SOLUS!\n");
                                    }

                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                #region Código da Alíquota (Obrigatório)
                                strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_TRIBUT"]);
                                // The rate text is converted once, and the result feeds both
                                // aliquot lookups below.
                                decimal AliqProduto = Draberix.Class.ConvertValue.ToDecimal(strAuxiliar, enmCalcType.cCalc, 3);
                                // CODALIQ is looked up with reduction 0, that is the nominal rate.
                                // For example, a rate of 18 with tolerance 0.5 searches BETWEEN
                                // 17.5 AND 18.5.
                                if (!RMS.HasValidValue(bsProd.Tab.CODALIQ = getCodAliquota(AliqProduto, 0, PDV_SIT_TRIBUT, vlrMaxVarRedBcIcms)))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio\n"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo\n"; }
                                    else { strAuxiliar = ConvertValue.ToString(strAuxiliar, 3, '0', HorizontalAlignment.Right); }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_TRIBUT do produto " + bsProd.Tab.CODBARRA
                                                        + " não pode ser " + strAuxiliar);
                                    if ((strAuxiliar != "vazio") && (strAuxiliar != "nulo"))
                                    {
                                        logErros.Append(" - Alíquota " + strAuxiliar + "% inexistente no SOLUS!\n");
                                    }

                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                else
                                {
                                    // CODALIQNF mirrors CODALIQ only when the lookup succeeded;
                                    // otherwise it keeps the value Tab started with.
                                    bsProd.Tab.CODALIQNF = bsProd.Tab.CODALIQ;
                                }

                                // CODALIQECF uses the effective rate after PDV_REDUCAO. For
                                // example, rate 18 with reduction 33.33 gives 18 × 0.6667 =
                                // 12.0006, rounded to 12.00, so a tolerance of 0.5 searches
                                // BETWEEN 11.50 AND 12.50.
                                if (!RMS.HasValidValue(bsProd.Tab.CODALIQECF = getCodAliquota(AliqProduto,
                                    Draberix.Class.ConvertValue.ToDecimal(dtProdutos.Rows[count]["PDV_REDUCAO"]),
                                        PDV_SIT_TRIBUT, vlrMaxVarRedBcIcms)))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio\n"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo\n"; }
                                    else { strAuxiliar = ConvertValue.ToString(strAuxiliar, 3, '0', HorizontalAlignment.Right); }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_TRIBUT do produto " + bsProd.Tab.CODBARRA
                                                        + " não pode ser " + strAuxiliar);
                                    if ((strAuxiliar != "vazio") && (strAuxiliar != "nulo"))
                                    {
                                        logErros.Append(" - Alíquota " + strAuxiliar + "% inexistente no SOLUS!\n");
                                    }

                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                #region Tipo do Produto (Obrigatório)
                                strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_TIPO_PROD"]);
                                codAux = Draberix.Class.ConvertValue.ToInt(strAuxiliar);
                                // The raw type code is kept because the package and composition
                                // flags below test it directly, not the mapped CODTIPOPRODUTO.
                                int PDV_TIPO_PROD = codAux;
                                // getCodTipoProduto turns raw 2 into 3 and every other value into
                                // 1.
                                if (!RMS.HasValidValue(bsProd.Tab.CODTIPOPRODUTO = getCodTipoProduto(codAux)))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo"; }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_TIPO_PROD do produto " + bsProd.Tab.CODBARRA
                                                            + " não pode ser " + strAuxiliar + "\n");
                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                #region Unidade da Venda (Obrigatório)
                                strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_TPO_EMB_VENDA"]);
                                if (!RMS.HasValidValue(bsProd.Tab.UNIDADE = strAuxiliar))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo"; }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_TPO_EMB_VENDA do produto " + bsProd.Tab.CODBARRA
                                                                + " não pode ser " + strAuxiliar + "\n");
                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                #region Quantidade Embalador (Obrigatório)
                                strAuxiliar = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_EMB_VENDA"]);
                                decimal dAux = Draberix.Class.ConvertValue.ToDecimal(strAuxiliar);
                                if (!RMS.HasValidValue(bsProd.Tab.QTDEMBAL = dAux))
                                {
                                    if (strAuxiliar == "") { strAuxiliar = "vazio"; }
                                    else if (strAuxiliar == null) { strAuxiliar = "nulo"; }

                                    if (semErro) { semErro = false; countErros++; }
                                    logErros.Append("O valor de PDV_EMB_VENDA do produto " + bsProd.Tab.CODBARRA
                                                            + " não pode ser " + strAuxiliar + "\n");
                                    Global.log.Save(logErros.ToString() + "\nSrc: GravarDadosProdutos();");
                                }
                                #endregion

                                // These remaining columns are copied into Tab without any
                                // validation, so empty values go to the database as ConvertValue
                                // returns them.
                                bsProd.Tab.CODPROD = Draberix.Class.ConvertValue.ToInt(dtProdutos.Rows[count]["PDV_ITEM"]);
                                bsProd.Tab.CODSUBGRUPO = Draberix.Class.ConvertValue.ToInt(dtProdutos.Rows[count]["PDV_SUBGRUPO"]);
                                bsProd.Tab.CODLOJA = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_FILIAL"]);
                                bsProd.Tab.PRECOCUSTO = Draberix.Class.ConvertValue.ToDecimal(dtProdutos.Rows[count]["PDV_CUSTO"]);
                                bsProd.Tab.PRECOVEND = Draberix.Class.ConvertValue.ToDecimal(dtProdutos.Rows[count]["PDV_PRECO_NORMAL"]);
                                bsProd.Tab.PERCALIQSUBTRIB = Draberix.Class.ConvertValue.ToDecimal(dtProdutos.Rows[count]["PDV_PERC_SUBST"]);
                                bsProd.Tab.IMPRIME = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_EMI_ETIQUETA"]);
                                bsProd.Tab.PEGAR_PESO = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_PESADO_PDV"]);
                                bsProd.Tab.PERCREDUC = Draberix.Class.ConvertValue.ToDecimal(dtProdutos.Rows[count]["PDV_REDUCAO"]);
                                bsProd.Tab.AG1PDVPD_PDV_T_PDV = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_T_PDV"]);
                                // Margin is computed from the cost and sale price that were just
                                // set; see getMargemBruta.
                                bsProd.Tab.MARGBRUT = getMargemBruta(bsProd.Tab.PRECOCUSTO, bsProd.Tab.PRECOVEND);
                                // The unit is uppercased before comparison, so both kg and KG mark
                                // the item as weighed.
                                string UnidadeAux = Draberix.Class.ConvertValue.ToString(dtProdutos.Rows[count]["PDV_TPO_EMB_VENDA"]).ToUpper();
                                bsProd.Tab.PESAVEL = (UnidadeAux == "KG") ? "S" : "N";
                                // A package needs both unit CJ and raw type 3. For example, cj
                                // with type 3 gives EMBALAGEM S, while CJ with type 6 gives N.
                                bsProd.Tab.EMBALAGEM = (UnidadeAux == "CJ" && PDV_TIPO_PROD == 3) ? "S" : "N";

                                // Composition follows from the package flag. A package is never a
                                // composition, and a non-package of raw type 3 or 6 is one; other
                                // non-packages keep COMPOSICAO as Tab started with it. So unit UN
                                // with type 3 gives EMBALAGEM N and COMPOSICAO S.
                                if (bsProd.Tab.EMBALAGEM == "N")
                                {
                                    if (PDV_TIPO_PROD == 3 || PDV_TIPO_PROD == 6)
                                    {
                                        bsProd.Tab.COMPOSICAO = "S";
                                    }
                                }
                                else
                                {
                                    bsProd.Tab.COMPOSICAO = "N";
                                }
                            }
                            catch (Exception exp)
                            {
                                logErros.Append(exp.Message);
                                Global.log.Save(exp);
                                // continue still runs the loop iterator, so this row's messages
                                // are shown before the next row starts.
                                countErros++;
                                continue;
                            }

                            // A barcode already held by a different CODPROD blocks the write
                            // entirely. A failing check reads as no duplicate and lets the save go
                            // ahead.
                            if (!duplicacaoCodBarra(bsProd.Tab.CODPROD, bsProd.Tab.CODBARRA))
                            {
                                // Existence is decided by CODPROD, so an existing product that
                                // arrives with a new barcode is updated and takes on that barcode.
                                if (ExisteProduto(bsProd.Tab.CODPROD))
                                {
                                    if (bsProd.Save(enmCrud.cUpdate))
                                    {
                                        countSucesso++;
                                    }
                                    else
                                    {
                                        countErros++;
                                        logErros.Append("Houve uma falha ao atualizar produto : " + bsProd.Tab.CODBARRA);
                                        // A failed save skips the alternative code and the
                                        // supplier link for this row.
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (bsProd.Save(enmCrud.cInsert))
                                    {
                                        countSucesso++;
                                    }
                                    else
                                    {
                                        countErros++;
                                        logErros.Append("Houve uma falha ao inserir produto : " + bsProd.Tab.CODBARRA);
                                        continue;
                                    }
                                }


                                #region Código Alternativo
                                // PARA INSERIR O CÓDIGO ALTERNATIVO DSE UM PRODUTO PESÁVEL
                                if (bsProd.Tab.PESAVEL == "S")
                                {
                                    // Weighed items whose trimmed barcode has at most 5 characters
                                    // get a 7-character alternative. Shorter codes are left-padded
                                    // to 4 with '0' and prefixed with 200, while a 5-character
                                    // code is prefixed with 20. For example, 123 becomes 0123 and
                                    // then 2000123, and 12345 becomes 2012345.
                                    string codalternativo = bsProd.Tab.CODBARRA.Trim();

                                    if (codalternativo.Length <= 5)
                                    {
                                        string barra = "200";
                                        codalternativo = codalternativo.PadLeft(4, '0');
                                        if (codalternativo.Length >= 5) barra = "20";
                                        if (codalternativo.Length <= 5)
                                        {
                                            SqlAssistant sq = new SqlAssistant(Global.db);
                                            sq.Table = "CDALTERNATIVO";
                                            // Existing alternative rows for the barcode are
                                            // deleted first, so repeated imports leave a single
                                            // row.
                                            Global.db.ToModify("DELETE FROM CDALTERNATIVO WHERE CODBARRA = " + Global.dbu.QuotedStr(bsProd.Tab.CODBARRA));
                                            sq.Clear();
                                            sq.AddField("BARRA", barra + codalternativo);
                                            sq.AddField("CODBARRA", bsProd.Tab.CODBARRA);
                                            sq.AddField("DTALTER", enmTypeDateField.cDate, DateTime.Now);
                                            sq.AddField("HRALTER", enmTypeDateField.cTime, DateTime.Now);

                                            // CODALTERNATIVO is passed to Insert along with the
                                            // fields. A false result is only logged and does not
                                            // count as an error or undo the product save.
                                            bool ALTERNATIVO = sq.Insert("CODALTERNATIVO");
                                            if (!ALTERNATIVO)
                                            {
                                                Global.log.Save("NÃO GRAVOU O CODALTERNATIVO.CODBARRA = " + bsProd.Tab.CODBARRA);
                                            }
                                        }
                                    }
                                }
                                #endregion

                                // Runs only after a successful save, while bsProd still holds this
                                // row's product.
                                GravarDadosVinculoProdutoForn(dtProdutos.Rows[count]);

                                // Produto Duplicado
                            }
                            else
                            {
                                // Duplicates count as errors and leave the product, its supplier
                                // link and its alternative code untouched.
                                countErros++;
                                logErros.Append("Duplicação de código de barra = " + bsProd.Tab.CODBARRA + " e codProd = " + bsProd.Tab.CODPROD);
                            }
                        }
                        else
                        {
                            countSucesso++;
                        }
                    }
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception exp)
            {
                string msgErro = "Processo de gravação de produtos abortado pelo sistema!";
                Global.log.Save(msgErro, exp);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro, -1);
                return;
            }
        }

        /// <summary>
        /// Keeps PRODFORN in step with the row's PDV_COD_FOR for the barcode held in bsProd. A
        /// positive supplier code with no link yet inserts one, with an ID from GeneratorID, and an
        /// existing link is left as it is. A non-positive code deletes link rows stored with that
        /// same code. Insert failures go to the progress display, and exceptions are only logged;
        /// neither counts as an error for the product.
        /// </summary>
        private void GravarDadosVinculoProdutoForn(DataRow linhaDado)
        {
            try
            {
                var codFornec = Draberix.Class.ConvertValue.ToInt(linhaDado["PDV_COD_FOR"]);

                // The FROM and WHERE tail is shared by the COUNT and the DELETE, so both address
                // exactly the same rows.
                var sql = " FROM PRODFORN WHERE CODBARRA = " + Global.dbu.QuotedStr(bsProd.Tab.CODBARRA) + " AND CODFORN = " + codFornec;

                var vinculoJaExiste = Global.db.SQL("SELECT COUNT(*) " + sql).ToInt() > 0;

                // For example, code 0 with a stored link under CODFORN 0 removes it, while code 0
                // with no such link does nothing.
                if (vinculoJaExiste && !(codFornec > 0))
                    Global.db.ToModify("DELETE " + sql);

                else if (codFornec > 0 && !vinculoJaExiste)
                {
                    var id = Global.dbu.GeneratorID("PRODFORN", "ID", enmTypeGenerator.cBoth);
                    var sql_insert = "INSERT INTO PRODFORN (ID,CODFORN,CODBARRA) VALUES (" + id + "," + codFornec + "," + Global.dbu.QuotedStr(bsProd.Tab.CODBARRA) + ")";

                    if (!Global.db.ToModify(sql_insert))
                        RMS.SetaProgressoTotal(-1, -1, true, "\n" + "Houve uma falha ao inserir vinculo do produto " + bsProd.Tab.CODBARRA + " ao fornecedor.", -1);
                }
            }
            catch (Exception exp)
            {
                var msgErro = "Houve uma falha ao processar vinculo do produto " + bsProd.Tab.CODBARRA + " ao fornecedor. ";
                Global.log.Save(msgErro + " \nSrc: " + exp.Source, exp);
            }
        }

        /// <summary>
        /// Imports promotions one by one. ExistePromocao decides whether to skip an identical one,
        /// close an overlapping one and then insert, or simply insert. A close that fails counts an
        /// error and leaves the new promotion unwritten. Progress is shown at the end of each pass
        /// rather than by the loop iterator, so an exception part way through a record aborts the
        /// batch without showing that record.
        /// </summary>
        public void GravarDadosPromocoes(List<CDPROMOCOES> lstPromocoes, ref int countErros)
        {
            countErros = 0;
            try
            {
                if (lstPromocoes != null && lstPromocoes.Count > 0)
                {

                    RMS.MostrarCabecalhoProcesso("     Promoções", lstPromocoes.Count);
                    StringBuilder erroGravar = new StringBuilder();

                    bsPromocoes = new bsCDPROMOCOESRMS(Global.db, sqlAss);

                    for (int i = 0, countSucesso = 0; i < lstPromocoes.Count; i++)
                    {
                        erroGravar.Remove(0, erroGravar.Length);
                        bsPromocoes.Tab.Assign(lstPromocoes[i]);



                        int codPromocao = 0;
                        bool encerrarPromo = false;

                        // codPromocao and encerrarPromo are fresh for each record and are filled
                        // in by ExistePromocao.
                        bool existePromocao = ExistePromocao(bsPromocoes.Tab, ref codPromocao, ref encerrarPromo);

                        if (existePromocao)
                        {
                            if (encerrarPromo)
                            {
                                // The overlapping promotion is closed first so that, once the new
                                // one is saved, only the new one remains open for this barcode.
                                if (bsPromocoes.encerraPromocao(codPromocao))
                                {
                                    if (bsPromocoes.Save(enmCrud.cInsert))
                                    {
                                        countSucesso++;
                                    }
                                    else
                                    {
                                        countErros++;
                                        string codItemPromo = bsPromocoes.Tab.CODBARRA + " | De "
                                                              + bsPromocoes.Tab.DATADE.ToShortDateString() + " até "
                                                              + bsPromocoes.Tab.DATAATE.ToShortDateString();
                                        erroGravar.Append("Houve uma falha ao inserir dados da promoção : " + codItemPromo);
                                    }
                                }
                                else
                                {
                                    countErros++;
                                    erroGravar.Append("Houve uma falha ao encerrar uma promoção do produto " + bsPromocoes.Tab.CODBARRA + " existente no solus!");
                                }
                            }
                            else
                            {
                                // An identical promotion is already stored, so the record counts
                                // as a success without any write.
                                countSucesso++;
                            }
                        }
                        else
                        {
                            if (bsPromocoes.Save(enmCrud.cInsert))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                countErros++;
                                string codItemPromo = bsPromocoes.Tab.CODBARRA + " | De "
                                                        + bsPromocoes.Tab.DATADE.ToShortDateString() + " até "
                                                        + bsPromocoes.Tab.DATAATE.ToShortDateString();
                                erroGravar.Append("Houve uma falha ao inserir dados da promoção : " + codItemPromo);
                            }
                        }
                        RMS.MostrarRegistroAtual(true, countSucesso, erroGravar);
                    }
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception exp)
            {
                string msgErro = "Processo de gravação de promoções abortado pelo sistema!";
                Global.log.Save(msgErro, exp);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro, -1);
                return;
            }
        }


        /// <summary>
        /// Reprices packages from their components and records the previous package price as a
        /// promotion. It reads active packages whose DTALTER is today's server date and sums
        /// quantity × current price over their components. When that sum differs from the package
        /// price by 0.05 or more, it writes the sum as the new PRECOVEND and queues a one-day,
        /// no-expiry promotion priced at the old package price. The queue then goes through the
        /// same logic as GravarDadosPromocoes, but failures are gathered into one log entry instead
        /// of an error count.
        /// </summary>
        public void GravarDadosPromocoesEmbalagens()
        {
            try
            {
                // The server date, not the local clock, selects the rows, matching the date that
                // bsCDPRODUTOS.Save stamps into DTALTER.
                DateTime dtHoje = Global.db.DateTimeServer();
                List<CDPROMOCOES> lstPromocoes = new List<CDPROMOCOES>();

                // promoções que os produtos pode ser um embalagem não possui tabela para loja, por isso a promoção ficara no CD e as lojas só receberam
                DataSet ds = Global.db.AsDataset("select * from cdprodutos where " +
                                                "EMBALAGEM = 'S' and " +
                                                "INATIVO = 'N' and " +
                                                "DTALTER = '" + Global.db.getDbDateValue(enmTypeDateField.cDate, dtHoje) + "'");

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        string CODBARRA = ConvertValue.ToString("CODBARRA", i, ds);

                        //ISSO É FEITO PARA INCLUIR UMA EMBALAGEM FORA DAS TABELAS DE PROMOÇÃO, POIS O PREÇO DEVE SER O MESMO DA EMBALAGEM
                        decimal precovend = ConvertValue.ToDecimal("PRECOVEND", i, ds);
                        decimal valor_embalagem = 0;

                        // Each component's price comes from the CDPRODUTOS row joined on its
                        // barcode, CODBARRA_PROD, for the package barcode CODBARRA_EMBAL.
                        DataSet dsComponentes = Global.db.AsDataset(" select E.*, P.PRECOVEND from CDEMBALAGEM E " +
                                                            " inner join CDPRODUTOS P on E.CODBARRA_PROD = P.CODBARRA " +
                                                            " where CODBARRA_EMBAL = " + Global.dbu.QuotedStr(CODBARRA));

                        if (dsComponentes.Tables.Count > 0 && dsComponentes.Tables[0].Rows.Count > 0)
                        {
                            for (int j = 0; j < dsComponentes.Tables[0].Rows.Count; j++)
                            {
                                //ESSE É O PRODUTO QUE COMPOE A EMBALAGEM
                                string codbarra_prod = ConvertValue.ToString("CODBARRA_PROD", j, dsComponentes);
                                decimal qtde = ConvertValue.ToDecimal("QTDE", j, dsComponentes);
                                decimal precovend_prod = ConvertValue.ToDecimal("PRECOVEND", j, dsComponentes);

                                // For example, components 2 × 3.50 and 1 × 4.00 give a package
                                // value of 11.00.
                                decimal valor_produto = (qtde * precovend_prod);
                                valor_embalagem += valor_produto;
                            }
                        }

                        // A package without components, or with only zero-priced ones, sums to 0
                        // and is left unchanged.
                        if (valor_embalagem > 0)
                        {
                            bool promocao = true;
                            // Both values are rounded to cents with banker's rounding before the
                            // comparison, so 2.345 becomes 2.34 and 2.355 becomes 2.36.
                            decimal arred_precovend = Decimal.Round(precovend, 2, MidpointRounding.ToEven);
                            decimal arred_valor_embalagem = Decimal.Round(valor_embalagem, 2, MidpointRounding.ToEven);

                            decimal margem = 0.05M;
                            var comparacao = arred_precovend > arred_valor_embalagem 
                                                       ? arred_precovend - arred_valor_embalagem
                                                       : arred_valor_embalagem - arred_precovend;

                            // A difference under 0.05 means the price already matches. Package
                            // 10.98 against 11.00 differs by 0.02 and is skipped, while 10.50
                            // against 11.00 differs by 0.50 and goes on.
                            if (comparacao < margem)
                            {
                                promocao = false;
                            }

                            if (promocao)
                            {
                                // The unrounded component sum is what gets stored, after
                                // conversion by ConvertValue.ToDecimal with cCalc and 4.
                                valor_embalagem = ConvertValue.ToDecimal(valor_embalagem, enmCalcType.cCalc, 4);

                                // UPDATE DO PREÇO
                                SqlAssistant sq = new SqlAssistant(Global.db);
                                sq.Table = "CDPRODUTOS";
                                sq.AddField("PRECOVEND", valor_embalagem);
                                // The package price is overwritten here, before its promotion is
                                // saved. The promotion queued next keeps the former price as
                                // PRECOPROMO and the new sum as PRECOVEND, for today only, with
                                // PROMO_SEM_VENC S and status AB.
                                sq.Update("WHERE CODBARRA = " + Global.dbu.QuotedStr(CODBARRA));

                                // ISSO É FEITO PARA INCLUIR UMA EMBALAGEM FORA DAS TABELAS DE PROMOÇÃO, POIS O PREÇO DEVE SER O MESMO DA EMBALAGEM
                                lstPromocoes.Add(new CDPROMOCOES()
                                {
                                    CODBARRA = CODBARRA,
                                    CODPROMO = 0,
                                    DATAATE = dtHoje.Date,
                                    DATADE = dtHoje.Date,
                                    PRECOPROMO = precovend,
                                    PRECOVEND = valor_embalagem,
                                    PROMO_SEM_VENC = "S",
                                    STATUS = "AB",
                                    DESCRICAO = ""
                                });
                            }
                        }
                    }
                }


                if (lstPromocoes != null && lstPromocoes.Count > 0)
                {

                    RMS.MostrarCabecalhoProcesso("     Analisando registro de produtos embalagem", lstPromocoes.Count);
                    StringBuilder erroGravar = new StringBuilder();

                    bsPromocoes = new bsCDPROMOCOESRMS(Global.db, sqlAss);

                    for (int i = 0, countSucesso = 0; i < lstPromocoes.Count; i++)
                    {
                        // Unlike GravarDadosPromocoes, erroGravar is not cleared for each record,
                        // so failures accumulate for the single log entry below and no error count
                        // is kept.
                        bsPromocoes.Tab.Assign(lstPromocoes[i]);

                        int codPromocao = 0;
                        bool encerrarPromo = false;

                        bool existePromocao = ExistePromocao(bsPromocoes.Tab, ref codPromocao, ref encerrarPromo);

                        if (existePromocao)
                        {
                            if (encerrarPromo)
                            {
                                if (bsPromocoes.encerraPromocao(codPromocao))
                                {
                                    if (bsPromocoes.Save(enmCrud.cInsert))
                                    {
                                        countSucesso++;
                                    }
                                    else
                                    {
                                        string codItemPromo = bsPromocoes.Tab.CODBARRA + " | De "
                                                              + bsPromocoes.Tab.DATADE.ToShortDateString() + " até "
                                                              + bsPromocoes.Tab.DATAATE.ToShortDateString();
                                        erroGravar.Append("Houve uma falha ao inserir dados da promoção : " + codItemPromo);
                                    }
                                }
                                else
                                {
                                    erroGravar.Append("Houve uma falha ao encerrar uma promoção do produto " + bsPromocoes.Tab.CODBARRA + " existente no solus!");
                                }
                            }
                            else
                            {
                                countSucesso++;
                            }
                        }
                        else
                        {
                            if (bsPromocoes.Save(enmCrud.cInsert))
                            {
                                countSucesso++;
                            }
                            else
                            {
                                string codItemPromo = bsPromocoes.Tab.CODBARRA + " | De "
                                                        + bsPromocoes.Tab.DATADE.ToShortDateString() + " até "
                                                        + bsPromocoes.Tab.DATAATE.ToShortDateString();
                                erroGravar.Append("Houve uma falha ao inserir dados da promoção : " + codItemPromo);
                            }
                        }
                    }

                    string msg = erroGravar.ToString();
                    // The gathered text is logged only when it is longer than 5 characters.
                    if (!String.IsNullOrEmpty(msg) && msg.Length > 5) 
                        Global.log.Save(msg);
                }
            }
            catch (Exception exp)
            {
                string msgErro = "Processo de gravação de promoções abortado pelo sistema!";
                Global.log.Save(msgErro, exp);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msgErro, -1);
                return;
            }
        }

        private bool atualizarProduto(string codbarra, DateTime dtAtuRMS)
        {
            return true;
        }

        /// <summary>
        /// Maps the raw product type to a CODTIPOPRODUTO: 2 gives 3, and every other value,
        /// including 0, gives 1.
        /// </summary>
        private int getCodTipoProduto(int PDV_TIPO_PROD)
        {
            int codTipo;
            try
            {
                if (PDV_TIPO_PROD == 2)
                    codTipo = 3;
                else
                    codTipo = 1;
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao determinar o código do tipo de produto no solus! Src: " + exp.Source);
                codTipo = 0;
            }
            return codTipo;
        }

        /// <summary>
        /// Finds the CDALIQUOTA code for a rate. CST 10 or 60 always gives code 7 without a query.
        /// Otherwise the rate is reduced by AliqReducao percent, rounded to 2 places, widened by
        /// plus or minus vlrMaxVarRedBcIcms, and matched against PERCENTUAL with BETWEEN. A failing
        /// query is logged and yields 0.
        /// </summary>
        private int getCodAliquota(decimal AliqProduto, decimal AliqReducao, string sitTributaria, decimal vlrMaxVarRedBcIcms)
        {
            int codAliq = 0;
            try
            {
                //Essa é tributada por MVA então essa informação virá errada do arquivo. 
                //Para alimentar campos tributários virá alíquota 0 (zero). A tributação será salva no cadastro de tributação.
                if ((sitTributaria == "10") || (sitTributaria == "60"))
                {
                    codAliq = 7;
                }
                else
                {
                    // Examples: 12 with reduction 0 stays 12, and 7 with reduction 50 gives 3.5. A
                    // zero tolerance turns the range into a single value.
                    decimal AliqRed = Math.Round(AliqProduto * ((1) - (AliqReducao / 100)), 2);
                    decimal porcentagemMin = (AliqRed - vlrMaxVarRedBcIcms);
                    decimal porcentagemMax = (AliqRed + vlrMaxVarRedBcIcms);
                    string faixa = "BETWEEN " + porcentagemMin + " AND " + porcentagemMax;

                    // Decimal text follows the current culture, which may use a comma. Replacing
                    // commas with dots keeps the SQL numeric, so 11,50 becomes 11.50.
                    string sqlSelect = "SELECT CODALIQ FROM CDALIQUOTA WHERE PERCENTUAL " + faixa.Replace(',', '.');

                    codAliq = Global.db.SQL(sqlSelect).ToInt();
                }
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao determinar o código da alíquota do ECF do produto no solus! Src: " + exp.Source);
                codAliq = 0;
            }
            return codAliq;
        }

        /// <summary>
        /// Returns CODTRIB of the CDTRIBUTACAO row whose SITTRIB equals the raw code, compared as
        /// quoted text, so 040 and 40 are different keys. Errors are logged and give 0.
        /// </summary>
        private int getCodTributacao(string PDV_SIT_TRIBUT)
        {
            int codTrib = 0;
            try
            {
                string sqlSelect = "SELECT CODTRIB FROM CDTRIBUTACAO WHERE SITTRIB = " + Global.dbu.QuotedStr(PDV_SIT_TRIBUT);

                codTrib = Global.db.SQL(sqlSelect).ToInt();
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao determinar o código da tributação do produto no solus! Src: " + exp.Source);
                codTrib = 0;
            }
            return codTrib;
        }

        /// <summary>
        /// Markup over cost in percent, rounded to 4 places. Cost 8 and price 10 give 25; cost 10
        /// and price 8 give -20. Zero cost gives 0 instead of dividing by zero.
        /// </summary>
        private decimal getMargemBruta(decimal precoCusto, decimal precoVenda)
        {
            decimal margBruta = 0;
            if (precoCusto != 0)
            {
                margBruta = ((precoVenda - precoCusto) * 100) / (precoCusto);
            }
            else
            {
                margBruta = 0;
            }

            return Math.Round(margBruta, 4);
        }

        /// <summary>
        /// True when some product other than codProd already has this barcode. The product code is
        /// compared as a quoted string, and a failing query is logged and reads as false.
        /// </summary>
        private bool duplicacaoCodBarra(int codProd, string codBarra)
        {
            bool ret = false;
            try
            {
                ret = (Global.db.SQL("SELECT COUNT(*) FROM CDPRODUTOS WHERE CODPROD <> " + Global.dbu.QuotedStr(codProd.ToString()) +
                                     " AND CODBARRA = " + Global.dbu.QuotedStr(codBarra)).ToInt() > 0);
            }
            catch (Exception exp)
            {
                Global.log.Save("Erro ao verificar a duplicação de código de barra no solus! Src: " + exp.Source);
            }

            return ret;
        }

        /// <summary>
        /// Builds a BETWEEN min AND max clause around a percentage; 12 and 0.5 give BETWEEN 11.5
        /// AND 12.5. The numbers are formatted with the current culture.
        /// </summary>
        private string getRangeAliquotaICMS(decimal porcentagem, decimal varPermitida)
        {
            decimal porcentagemMin = porcentagem - varPermitida;
            decimal porcentagemMax = porcentagem + varPermitida;
            return "BETWEEN " + porcentagemMin + " AND " + porcentagemMax;
        }

        #region Classes usadas para insert, update e select no Banco

        /// <summary>
        /// Writes a supplier from Tab into CDFORNECEDOR through the shared SqlAssistant.
        /// </summary>
        private class bsCDFORNECEDOR : mdlCrud
        {
            public bsCDFORNECEDOR(DatabaseConnection adb, SqlAssistant asa)
                : base(adb, asa)
            {
                this.Tab = new CDFORNECEDOR();
            }
            public CDFORNECEDOR Tab { get; set; }
            public override void Open(int id)
            {

            }
            /// <summary>
            /// Loads another writer's record into this one through Tab.Assign. The other writers
            /// use the same pattern.
            /// </summary>
            public void Assign(bsCDFORNECEDOR bs)
            {
                this.Tab.Assign(bs.Tab);
            }
            /// <summary>
            /// Clears the shared assistant first, then lists every column; RAZAOSOCIAL receives the
            /// same FANTASIA value as FANTASIA. Insert adds DTCADAST and the key CODFORN and runs
            /// the SQL text built by BuildInsert through the connection. Update targets CODFORN
            /// without rewriting it.
            /// </summary>
            public override bool Save(enmCrud tp)
            {
                this.sa.Clear();
                this.sa.Table = "CDFORNECEDOR";
                this.sa.AddField("TIPOJURFIS", Tab.TIPOJURFIS);
                this.sa.AddField("RAZAOSOCIAL", Tab.FANTASIA);
                this.sa.AddField("FANTASIA", Tab.FANTASIA);
                this.sa.AddField("CNPJ", Tab.CNPJ);
                this.sa.AddField("IE", Tab.IE);
                this.sa.AddField("CPF", Tab.CPF);
                this.sa.AddField("RG", Tab.RG);
                this.sa.AddField("ENDERECO", Tab.ENDERECO);
                this.sa.AddField("BAIRRO", Tab.BAIRRO);
                this.sa.AddField("CEP", Tab.CEP);
                this.sa.AddField("CIDADE", Tab.CIDADE);
                this.sa.AddField("ESTADO", Tab.ESTADO);
                this.sa.AddField("CXPOSTAL", Tab.CXPOSTAL);
                this.sa.AddField("EMAIL", Tab.EMAIL);
                this.sa.AddField("WEBSITE", Tab.WEBSITE);
                this.sa.AddField("FONE", Tab.FONE);
                this.sa.AddField("FAX", Tab.FAX);
                this.sa.AddField("OBS", Tab.OBS);
                this.sa.AddField("CONTATO", Tab.CONTATO);
                this.sa.AddField("LIMITECMP", Tab.LIMITECMP);
                this.sa.AddField("SENHA", Tab.SENHA);
                this.sa.AddField("CODCOND", Tab.CODCOND);
                this.sa.AddField("INATIVO", Tab.INATIVO);
                this.sa.AddField("NRCASA", Tab.NRCASA);
                // Each of these three stamps reads the server clock separately.
                this.sa.AddField("DTALTERACAO", enmTypeDateField.cDate, Global.db.DateTimeServer());
                this.sa.AddField("DTALTER", enmTypeDateField.cDate, Global.db.DateTimeServer());
                this.sa.AddField("HRALTER", enmTypeDateField.cTime, Global.db.DateTimeServer());

                bool ret = false;
                if (tp == enmCrud.cInsert)
                {
                    this.sa.AddField("DTCADAST", enmTypeDateField.cDate, Global.db.DateTimeServer());
                    this.sa.AddField("CODFORN", Tab.CODFORN);
                    string COMANDO = this.sa.BuildInsert();
                    ret = this.db.ToModify(COMANDO);
                }
                else
                {
                    ret = (this.sa.Update(" where CODFORN = " + Tab.CODFORN.ToString()));
                }
                return ret;
            }


        }

        /// <summary>
        /// Writes a product from Tab into CDPRODUTOS. The import fills only part of Tab, and every
        /// other column is saved as Tab holds it.
        /// </summary>
        private class bsCDPRODUTOS : mdlCrud
        {
            public bsCDPRODUTOS(DatabaseConnection adb, SqlAssistant asa)
                : base(adb, asa)
            {
                this.Tab = new CDPRODUTOS();
            }
            public CDPRODUTOS Tab { get; set; }

            public void Assign(bsCDPRODUTOS bs)
            {
                this.Tab.Assign(bs.Tab);
            }

            public override void Open(int id)
            {

            }

            /// <summary>
            /// PROMOCAO is always written as S. Insert adds CODPROD, CODBARRA and DTCADAST. Update
            /// keeps the row keyed by CODPROD and rewrites CODBARRA.
            /// </summary>
            public override bool Save(enmCrud tp)
            {
                this.sa.Clear();
                this.sa.Table = "CDPRODUTOS";
                this.sa.AddField("DESCRICAO", Tab.DESCRICAO);
                this.sa.AddField("DESCRNF", Tab.DESCRNF);
                this.sa.AddField("UNIDADE", Tab.UNIDADE);
                this.sa.AddField("UNDCOMPRA", Tab.UNDCOMPRA);
                this.sa.AddField("QTDEMBAL", Tab.QTDEMBAL);
                this.sa.AddField("QTDEMBALCPR", Tab.QTDEMBALCPR);
                this.sa.AddField("CODFABRIC", Tab.CODFABRIC);
                this.sa.AddField("REFERENCIA", Tab.REFERENCIA);
                this.sa.AddField("CODGENERO", Tab.CODGENERO);
                this.sa.AddField("CODGRUPO", Tab.CODGRUPO);
                this.sa.AddField("CODSUBGRUPO", Tab.CODSUBGRUPO);
                this.sa.AddField("CODFAMILIA", Tab.CODFAMILIA);
                this.sa.AddField("ESTOATU", Tab.ESTOATU);
                this.sa.AddField("ESTOMIN", Tab.ESTOMIN);
                this.sa.AddField("PRECOENTR", Tab.PRECOENTR);
                this.sa.AddField("PRECOCUSTO", Tab.PRECOCUSTO);
                this.sa.AddField("PRECOMED", Tab.PRECOMED);
                this.sa.AddField("PRECOVEND", Tab.PRECOVEND);
                this.sa.AddField("CODTRIB", Tab.CODTRIB);
                this.sa.AddField("CODALIQ", Tab.CODALIQ);
                this.sa.AddField("CODALIQNF", Tab.CODALIQNF);
                this.sa.AddField("CODCLASIPI", Tab.CODCLASIPI);
                this.sa.AddField("PERCICMSCR", Tab.PERCICMSCR);
                this.sa.AddField("PERC_CREDICMS", Tab.PERC_CREDICMS);
                this.sa.AddField("PERCREDUC", Tab.PERCREDUC);
                this.sa.AddField("OBS", Tab.OBS);
                this.sa.AddField("MARGBRUT", Tab.MARGBRUT);
                this.sa.AddField("MARGPARAM", Tab.MARGPARAM);
                this.sa.AddField("CORREDOR", Tab.CORREDOR);
                this.sa.AddField("CODSETOR", Tab.CODSETOR);
                this.sa.AddField("INFOBAL", Tab.INFOBAL);
                this.sa.AddField("DESCRBAL", Tab.DESCRBAL);
                this.sa.AddField("VALBALANCA", Tab.VALBALANCA);
                this.sa.AddField("COMISSAO", Tab.COMISSAO);
                this.sa.AddField("CODRECEITA", Tab.CODRECEITA);
                this.sa.AddField("PESAVEL", Tab.PESAVEL);
                this.sa.AddField("PROMOCAO", "S");
                this.sa.AddField("EMBALAGEM", Tab.EMBALAGEM);
                this.sa.AddField("COMPOSICAO", Tab.COMPOSICAO);
                this.sa.AddField("PEGAR_PESO", Tab.PEGAR_PESO);
                this.sa.AddField("ISS", Tab.ISS);
                this.sa.AddField("COMBUSTIVEL", Tab.COMBUSTIVEL);
                this.sa.AddField("TERMINAL", Tab.TERMINAL);
                this.sa.AddField("IMPRIME", Tab.IMPRIME);
                this.sa.AddField("INATIVO", Tab.INATIVO);
                this.sa.AddField("QTDEETIQ", Tab.QTDEETIQ);
                this.sa.AddField("ESTOIDEAL", Tab.ESTOIDEAL);
                this.sa.AddField("CODIMP_REMOTA", Tab.CODIMP_REMOTA);
                this.sa.AddField("LIMITECRED", Tab.LIMITECRED);
                this.sa.AddField("CHECALIMITE", Tab.CHECALIMITE);
                this.sa.AddField("PRODAUX", Tab.PRODAUX);
                this.sa.AddField("PRODGERAAUX", Tab.PRODGERAAUX);
                this.sa.AddField("GARANTIA_QTDE", Tab.GARANTIA_QTDE);
                this.sa.AddField("GARANTIA_PERIODO", Tab.GARANTIA_PERIODO);
                this.sa.AddField("PESO_LIQUIDO", Tab.PESO_LIQUIDO);
                this.sa.AddField("PESO_BRUTO", Tab.PESO_BRUTO);
                this.sa.AddField("DIMENSAO_LARGURA", Tab.DIMENSAO_LARGURA);
                this.sa.AddField("DIMENSAO_ALTURA", Tab.DIMENSAO_ALTURA);
                this.sa.AddField("DIMENSAO_PROFUND", Tab.DIMENSAO_PROFUND);
                this.sa.AddField("DIMENSAO_TIPOMEDIDA", Tab.DIMENSAO_TIPOMEDIDA);
                this.sa.AddField("DESCRICAO_TECNICA", Tab.DESCRICAO_TECNICA);
                this.sa.AddField("CELULAR", Tab.CELULAR);
                this.sa.AddField("RECEITA", Tab.RECEITA);
                this.sa.AddField("CODTIPOPRODUTO", Tab.CODTIPOPRODUTO);
                this.sa.AddField("PERCTAXA_SERV", Tab.PERCTAXA_SERV);
                this.sa.AddField("USAPDA", Tab.USAPDA);
                this.sa.AddField("PUBLICAWEB", Tab.PUBLICAWEB);
                this.sa.AddField("DESTAQUEVITRINE", Tab.DESTAQUEVITRINE);
                this.sa.AddField("VALORWEB", Tab.VALORWEB);
                this.sa.AddField("IDCDTIPOCOFINS", Tab.IDCDTIPOCOFINS);
                this.sa.AddField("IDCDTIPOPIS", Tab.IDCDTIPOPIS);
                this.sa.AddField("MARGBRUTWEB", Tab.MARGBRUTWEB);
                this.sa.AddField("CODLOJA", Tab.CODLOJA);
                this.sa.AddField("GRADE", Tab.GRADE);
                this.sa.AddField("CODCFOP", Tab.CODCFOP);
                this.sa.AddField("CODSIMILAR", Tab.CODSIMILAR);
                this.sa.AddField("CODGRUPOFISCAL", Tab.CODGRUPOFISCAL);
                this.sa.AddField("PERCALIQSUBTRIB", Tab.PERCALIQSUBTRIB);
                this.sa.AddField("TIPOSUBTRIB", Tab.TIPOSUBTRIB);
                this.sa.AddField("PEDE_NRSERIE", Tab.PEDE_NRSERIE);
                this.sa.AddField("PEDE_RECEITA", Tab.PEDE_RECEITA);
                this.sa.AddField("CODALIQECF", Tab.CODALIQECF);
                this.sa.AddField("PERCALIQSUBTRIBNF", Tab.PERCALIQSUBTRIBNF);
                this.sa.AddField("IDNCM", Tab.IDNCM);
                this.sa.AddField("SEPARA_UNIDADES", Tab.SEPARA_UNIDADES);
                this.sa.AddField("INFORMA_QTDE_FEC_CEGO", Tab.INFORMA_QTDE_FEC_CEGO);
                this.sa.AddField("PONTOS", Tab.PONTOS);
                // The server time is read once, so DTALTER, DTALTERPRECO, DTVALIDPRECO and both
                // time columns agree. DTALTER takes this value, not Tab.DTALTER.
                DateTime dtServer = Global.db.DateTimeServer();
                this.sa.AddField("HRALTERPRECO", enmTypeDateField.cTime, dtServer);
                this.sa.AddField("HRALTER", enmTypeDateField.cTime, dtServer);
                this.sa.AddField("DTALTER", enmTypeDateField.cDate, dtServer);
                this.sa.AddField("DTALTERPRECO", enmTypeDateField.cDate, dtServer);
                this.sa.AddField("DTVALIDPRECO", enmTypeDateField.cDate, dtServer);
                this.sa.AddField("EXIGE_IDENTIFICACAOCLI", Tab.EXIGE_IDENTIFICACAOCLI);
                this.sa.AddField("AG1PDVPD_PDV_T_PDV", Tab.AG1PDVPD_PDV_T_PDV);

                bool ret = false;
                if (tp == enmCrud.cInsert)
                {
                    this.sa.AddField("CODPROD", Tab.CODPROD);
                    this.sa.AddField("CODBARRA", Tab.CODBARRA);
                    this.sa.AddField("DTCADAST", enmTypeDateField.cDate, dtServer);
                    ret = (this.sa.Insert());
                }
                else
                {
                    this.sa.AddField("CODBARRA", Tab.CODBARRA);
                    ret = (this.sa.Update(" where CODPROD = " + Tab.CODPROD.ToString()));
                }
                return ret;
            }

        }

        /// <summary>
        /// Writes a genre into CDGENEROS. Insert adds the key CODGENERO and runs BuildInsert
        /// through the connection; update matches CODGENERO. Dates come from the server clock.
        /// </summary>
        private class bsCDGENEROS : mdlCrud
        {
            public bsCDGENEROS(DatabaseConnection adb, SqlAssistant asa)
                : base(adb, asa)
            {
                this.Tab = new CDGENEROS();
            }
            public CDGENEROS Tab { get; set; }


            public override void Open(int id)
            {

            }
            public void Assign(bsCDGENEROS bs)
            {
                this.Tab.Assign(bs.Tab);
            }
            public override bool Save(enmCrud tp)
            {
                this.sa.Clear();
                this.sa.Table = "CDGENEROS";
                this.sa.AddField("DESCRICAO", Tab.DESCRICAO);
                this.sa.AddField("IMAGEM", Tab.IMAGEM);
                this.sa.AddField("INATIVO", Tab.INATIVO);
                this.sa.AddField("DTALTER", enmTypeDateField.cDate, Global.db.DateTimeServer());
                this.sa.AddField("HRALTER", enmTypeDateField.cTime, Global.db.DateTimeServer());
                this.sa.AddField("USA_NO_TSO", Tab.USA_NO_TSO);
                this.sa.AddField("USA_NO_PDA", Tab.USA_NO_PDA);

                bool ret = false;
                if (tp == enmCrud.cInsert)
                {
                    this.sa.AddField("CODGENERO", Tab.CODGENERO);
                    string COMANDO = this.sa.BuildInsert();
                    ret = this.db.ToModify(COMANDO);
                }
                else
                {
                    ret = (this.sa.Update(" where CODGENERO = " + Tab.CODGENERO.ToString()));
                }
                return ret;
            }
        }

        /// <summary>
        /// Writes a group into CDGRUPOS. Unlike genres, DTALTER and HRALTER are taken from Tab as
        /// received.
        /// </summary>
        private class bsCDGRUPOS : mdlCrud
        {
            public bsCDGRUPOS(DatabaseConnection adb, SqlAssistant asa)
                : base(adb, asa)
            {
                this.Tab = new CDGRUPOS();
            }
            public CDGRUPOS Tab { get; set; }


            public override void Open(int id)
            {

            }
            public void Assign(bsCDGRUPOS bs)
            {
                this.Tab.Assign(bs.Tab);
            }
            public override bool Save(enmCrud tp)
            {
                this.sa.Clear();
                this.sa.Table = "CDGRUPOS";
                this.sa.AddField("CODGENERO", Tab.CODGENERO);
                this.sa.AddField("GRUPO", Tab.GRUPO);
                this.sa.AddField("INATIVO", Tab.INATIVO);
                this.sa.AddField("DTALTER", enmTypeDateField.cDate, Tab.DTALTER);
                this.sa.AddField("HRALTER", enmTypeDateField.cTime, Tab.HRALTER);
                this.sa.AddField("USA_NO_TSO", Tab.USA_NO_TSO);
                this.sa.AddField("USA_NO_PDA", Tab.USA_NO_PDA);

                bool ret = false;
                if (tp == enmCrud.cInsert)
                {
                    int gerador = 0;
                    this.sa.AddField("CODGRUPO", Tab.CODGRUPO);
                    // Insert is given IDGRUPO as the generated column. The generated value lands
                    // in gerador and is not kept.
                    ret = this.sa.Insert(out gerador, "IDGRUPO");
                }
                else
                {
                    // Update matches the genre and group pair, the same key that ExisteGrupo
                    // checks.
                    ret = (this.sa.Update(" where CODGENERO = " + Tab.CODGENERO.ToString() + " AND CODGRUPO = " + Tab.CODGRUPO.ToString()));
                }
                return ret;
            }
        }

        /// <summary>
        /// Writes a subgroup into CDSUBGRUPOS with dates from Tab. Insert names IDSUBGRUPO as the
        /// generated column, and update matches all three key parts.
        /// </summary>
        private class bsCDSUBGRUPOS : mdlCrud
        {
            public bsCDSUBGRUPOS(DatabaseConnection adb, SqlAssistant asa)
                : base(adb, asa)
            {
                this.Tab = new CDSUBGRUPOS();
            }
            public CDSUBGRUPOS Tab { get; set; }


            public override void Open(int id)
            {

            }
            public void Assign(bsCDSUBGRUPOS bs)
            {
                this.Tab.Assign(bs.Tab);
            }
            public override bool Save(enmCrud tp)
            {
                this.sa.Clear();
                this.sa.Table = "CDSUBGRUPOS";
                this.sa.AddField("CODGENERO", Tab.CODGENERO);
                this.sa.AddField("CODGRUPO", Tab.CODGRUPO);
                this.sa.AddField("DESCRICAO", Tab.DESCRICAO);
                this.sa.AddField("INATIVO", Tab.INATIVO);
                this.sa.AddField("DTALTER", enmTypeDateField.cDate, Tab.DTALTER);
                this.sa.AddField("HRALTER", enmTypeDateField.cTime, Tab.HRALTER);
                this.sa.AddField("USA_NO_PDA", Tab.USA_NO_PDA);

                bool ret = false;
                if (tp == enmCrud.cInsert)
                {
                    int gerador = 0;
                    this.sa.AddField("CODSUBGRUPO", Tab.CODSUBGRUPO);
                    ret = this.sa.Insert(out gerador, "IDSUBGRUPO");
                }
                else
                {
                    ret = (this.sa.Update(" where CODGENERO = " + Tab.CODGENERO.ToString() + " AND CODGRUPO = " + Tab.CODGRUPO.ToString() + " AND CODSUBGRUPO = " + Tab.CODSUBGRUPO.ToString()));
                }
                return ret;
            }
        }

        /// <summary>
        /// Writes a promotion as a CDPROMOCAO header plus one CDPROMOCAOITEM for Tab's barcode, and
        /// closes existing promotions.
        /// </summary>
        private class bsCDPROMOCOESRMS : mdlCrud
        {

            public bsCDPROMOCOESRMS(DatabaseConnection adb, SqlAssistant asa)
                : base(adb, asa)
            {
                this.Tab = new CDPROMOCOES();
            }

            public CDPROMOCOES Tab { get; set; }
            public override void Open(int id)
            {
            }

            public void Assign(bsCDPROMOCOESRMS bs)
            {
                this.Tab.Assign(bs.Tab);
            }

            /// <summary>
            /// Writes the header first, then the item, both through the shared assistant, which is
            /// cleared between the two tables.
            /// </summary>
            public override bool Save(enmCrud tp)
            {
                this.sa.Clear();
                this.sa.Table = "CDPROMOCAO";
                this.sa.AddField("DATADE", enmTypeDateField.cDate, Tab.DATADE);
                this.sa.AddField("DATAATE", enmTypeDateField.cDate, Tab.DATAATE);
                this.sa.AddField("STATUS", Tab.STATUS);
                // OBS records the server time of the import, formatted by the current culture.
                string obsMotivo = "Importada em " + Global.db.DateTimeServer() + ".";
                this.sa.AddField("OBS", obsMotivo);
                this.sa.AddField("PROMO_SEM_VENC", Tab.PROMO_SEM_VENC);

                bool ret = false;
                if (tp == enmCrud.cInsert)
                {
                    int gerador = 0;
                    ret = this.sa.Insert(out gerador, "CODPROMO");
                    // The generated CODPROMO is stored in Tab so that the item written below links
                    // to the new header.
                    Tab.CODPROMO = gerador;
                }
                else
                {
                    ret = this.sa.Update(" where CODPROMO = " + Tab.CODPROMO);
                }
                // The item is written only if the header succeeded, and ret ends as the
                // conjunction of both results.
                if (ret)
                {
                    this.sa.Clear();
                    this.sa.Table = "CDPROMOCAOITEM";
                    this.sa.AddField("CODBARRA", Tab.CODBARRA);
                    this.sa.AddField("DESCRICAO", Tab.DESCRICAO);
                    this.sa.AddField("PRECOPROMO", Tab.PRECOPROMO);
                    this.sa.AddField("PRECOVEND", Tab.PRECOVEND);
                    this.sa.AddField("DATADE", enmTypeDateField.cDate, Tab.DATADE);
                    this.sa.AddField("DATAATE", enmTypeDateField.cDate, Tab.DATAATE);
                    this.sa.AddField("STATUS", Tab.STATUS);
                    this.sa.AddField("CODPROMO", Tab.CODPROMO);
                    // The item's no-expiry flag defaults to N when Tab leaves it null or empty.
                    // The header receives Tab's value unchanged.
                    this.sa.AddField("PROMO_SEM_VENC", string.IsNullOrEmpty(Tab.PROMO_SEM_VENC) ? "N" : Tab.PROMO_SEM_VENC);

                    if (tp == enmCrud.cInsert)
                    {
                        int gerador = 0;
                        ret &= this.sa.Insert(out gerador, "ID");
                    }
                    else
                    {
                        // Update matches every item of the promotion, not only this barcode.
                        ret &= this.sa.Update(" where CODPROMO = " + Tab.CODPROMO);
                    }
                }
                return ret;
            }

            /// <summary>
            /// Closes a promotion by setting STATUS BT and an OBS note on the header, then BT on
            /// all its items, the items only if the header update succeeded. ExistePromocao ignores
            /// BT items, so a closed promotion no longer matches later imports.
            /// </summary>
            public bool encerraPromocao(int codPromo)
            {
                bool ret = false;

                this.sa.Clear();
                this.sa.Table = "CDPROMOCAO";
                this.sa.AddField("STATUS", "BT");
                string obsMotivo = "Encerrada em " + Global.db.DateTimeServer() + " devido a importação com período concomitante.";
                this.sa.AddField("OBS", obsMotivo);
                ret = this.sa.Update(" WHERE CODPROMO = " + codPromo);

                if (ret)
                {
                    this.sa.Clear();
                    this.sa.Table = "CDPROMOCAOITEM";
                    this.sa.AddField("STATUS", "BT");
                    ret &= this.sa.Update(" WHERE CODPROMO = " + codPromo);
                }
                return ret;
            }
        }

        #endregion

    }
}
