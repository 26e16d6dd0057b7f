/*
 * Renames a product barcode across a fixed list of database tables, replacing the original code
 * with a destination code. RunChangeBar first checks the destination through IsBarDestValid, which
 * can warn, refuse, or offer to drop an alternative-code link, and then asks the user to confirm.
 * It walks enmTables in declaration order. Most tables get one UPDATE built from sqlUpdateFormat;
 * tables whose column lookup yields "VERIFICAR" go to dedicated methods that rewrite two barcode
 * columns and drop rows left pointing at themselves. Afterwards it records the old code as an
 * alternative of the new one and writes a history entry; write failures are only logged.
 */
using Draberix.Class;
using Draberix.Database;
using Draberix.Dialog;
using Draberix.Log_Events;
using Draberix.Sql_Assistant;
using Draberix.Solus.Historico;
using System;
using System.Data;

namespace Draberix.Arquivos.OBLERA
{
    public class ChangeBar
    {
        /// <summary>
        /// Table names in enmTables declaration order. RunChangeBar iterates this array, so the
        /// enum order is the processing order.
        /// </summary>
        private string[] tables = Enum.GetNames(typeof(enmTables));

        /// <summary>
        /// Placeholders are table, column, new value and old value; the column is used twice, in
        /// SET and in WHERE. For table CDESTOQUE, column CODBARRA, original 123 and destination 789
        /// it yields UPDATE CDESTOQUE SET CODBARRA = (quoted 789) WHERE CODBARRA = (quoted 123).
        /// </summary>
        private string sqlUpdateFormat = "UPDATE {0} SET {1} = {2} WHERE {1} = {3} ";
        private string codBarraOriginal = String.Empty;
        private string codBarraDestino = String.Empty;
        /// <summary>
        /// Label of the table most recently passed to SearchWhatDoYouDo. After a full run it holds
        /// the label for VDAPDVITEM, the last enum member.
        /// </summary>
        private string whatdoyoudo = String.Empty;

        /// <summary>
        /// Connection used for every query and update. The user code goes into each
        /// Historico.Insert, and log receives exceptions and the text of failed SQL.
        /// </summary>
        private DatabaseConnection _db;
        private int _solusUserCode;
        private LogEvents log;

        public int QtdeTables
        {
            get 
            {
                // Counts the enmTables names and adds one; with the 37 members declared below this
                // returns 38.
                return Enum.GetNames(typeof(enmTables)).Length + 1;
            }
        }

        public string CodBarraOriginal
        {
            get { return codBarraOriginal; }
        }

        /// <summary>
        /// Exposes the label that SearchWhatDoYouDo last set.
        /// </summary>
        public string WhatDoYouDo
        {
            get { return whatdoyoudo; }
        }
        
        /// <summary>
        /// Only stores the arguments. An empty original code is caught later in RunChangeBar, and
        /// an empty destination code is caught in IsBarDestValid.
        /// </summary>
        public ChangeBar(DatabaseConnection db, int solusUserCode, string aCodBarraOriginal, string aCodBarraDestino)
        {
            _db = db;
            _solusUserCode = solusUserCode;
            codBarraOriginal = aCodBarraOriginal;
            codBarraDestino = aCodBarraDestino;
            log = new LogEvents();
        }
        
        /// <summary>
        /// Maps a table name to a readable label stored in whatdoyoudo. Enum.Parse throws for a
        /// name outside enmTables, but names taken from the tables field always parse.
        /// ATUALIZA_ESTOQUE, MULTI_ESTOQUE and TRANSF_ESTOQUE get an empty label.
        /// </summary>
        private void SearchWhatDoYouDo(string aTable)
        {
            switch ((enmTables)Enum.Parse(typeof(enmTables), aTable))
            {                
                case enmTables.APURA_COMPRAS:
                    whatdoyoudo = "Apurações de compras"; break;
                case enmTables.ATUALIZA_ESTOQUE:
                    whatdoyoudo = ""; break;
                case enmTables.BONIFICACOES_ITENS:
                    whatdoyoudo = "Itens da bonificação"; break;
                case enmTables.CDALTERNATIVO:
                    whatdoyoudo = "Produtos alternativos"; break;
                case enmTables.CDCOMPOSICAO:
                    whatdoyoudo = "Produtos de composição"; break;
                case enmTables.CDCOTACAOITEM:
                    whatdoyoudo = "Itens da cotação"; break;
                case enmTables.CDCOTFORNITEM:
                    whatdoyoudo = "Itens cotados de fornecedores"; break;
                case enmTables.CDEMBALAGEM:
                    whatdoyoudo = "Produtos de embalagem"; break;
                case enmTables.CDESTOQUE:
                    whatdoyoudo = "Estoques dos produtos"; break;
                case enmTables.CDPEDCOMPRAITEM:
                    whatdoyoudo = "Itens do pedido de compra"; break;
                case enmTables.CDPRODUCAO:
                    whatdoyoudo = "Produção de produtos"; break;
                case enmTables.CDPRODUCAOITEM:
                    whatdoyoudo = "Itens da produção de produtos"; break;
                case enmTables.CDPRODUTOS:
                    whatdoyoudo = "Cadastro de produtos"; break;
                case enmTables.CDPRODUTOSACES:
                    whatdoyoudo = "Produtos acessórios"; break;
                case enmTables.CDPROMOCAOITEM:
                    whatdoyoudo = "Itens em promoção"; break;
                case enmTables.CDTROCAITEM:
                    whatdoyoudo = "Itens para troca de mercadoria"; break;
                case enmTables.CMTCOMANDAVDA:
                    whatdoyoudo = "Comanda de venda"; break;
                case enmTables.CMTCOMANDAVDAAUX:
                    whatdoyoudo = "Comanda auxiliar"; break;
                case enmTables.CMTCOMPLEMENTOS:
                    whatdoyoudo = "Complementos de comanda"; break;
                case enmTables.COLETOR_IMPORT:
                    whatdoyoudo = "Itens do coletor de dados"; break;
                case enmTables.COMODATOITEM:
                    whatdoyoudo = "Itens de comodato"; break;
                case enmTables.DADOS_CELULAR:
                    whatdoyoudo = "Dados de celulares"; break;
                case enmTables.HISTCOLET:
                    whatdoyoudo = "Histórico do coletor de dados"; break;
                case enmTables.MOV_ESTOQUE:
                    whatdoyoudo = "Movimentação do estoque"; break;
                case enmTables.MULTI_ESTOQUE:
                    whatdoyoudo = "";  break;
                case enmTables.MOV_ESTOQUEDIARIO:
                    whatdoyoudo = "Movimentação do estoque diário"; break;
                case enmTables.NFENTRADAITEM:
                    whatdoyoudo = "Itens da entrada de notas"; break;
                case enmTables.NFFATITEM:
                    whatdoyoudo = "Itens do faturamento"; break;
                case enmTables.OSITENS:
                    whatdoyoudo = "Itens da ordem de serviço"; break;
                case enmTables.PEDIDOITEM:
                    whatdoyoudo = "Itens do pedido de venda"; break;
                case enmTables.PRECOSOFFLINE:
                    whatdoyoudo = "Atualização de produtos offline"; break;
                case enmTables.PRODFORN:
                    whatdoyoudo = "Produtos por fornecedor"; break;
                case enmTables.PROPOSTAITEM:
                    whatdoyoudo = "Itens da proposta"; break;
                case enmTables.REAJUSTES_PRECOS:
                    whatdoyoudo = "Reajustes de preços"; break;
                case enmTables.TERM_CONSULTA:
                    whatdoyoudo = "Terminal de consulta"; break;
                case enmTables.TRANSF_ESTOQUE:
                    whatdoyoudo = ""; break;
                case enmTables.VDAPDVITEM:
                    whatdoyoudo = "Itens do PDV"; break;
            }
        }

        /// <summary>
        /// Returns the barcode column to update in the given table. CDALTERNATIVO, CDCOMPOSICAO,
        /// CDEMBALAGEM and CDPRODUTOSACES return the marker "VERIFICAR", which makes RunChangeBar
        /// call their dedicated method instead of the generic UPDATE. Every other member maps to
        /// CODBARRA. A new enmTables member needs a case here; otherwise the empty string below
        /// becomes the column name.
        /// </summary>
        private string SearchNameFieldCodBar(string aTable)
        {
            switch ((enmTables)Enum.Parse(typeof(enmTables), aTable))
            {
                case enmTables.APURA_COMPRAS:
                    return "CODBARRA";
                case enmTables.ATUALIZA_ESTOQUE:
                    return "CODBARRA";
                case enmTables.BONIFICACOES_ITENS:
                    return "CODBARRA";
                case enmTables.CDALTERNATIVO:
                    return "VERIFICAR";
                case enmTables.CDCOMPOSICAO:
                    return "VERIFICAR";
                case enmTables.CDCOTACAOITEM:
                    return "CODBARRA";
                case enmTables.CDCOTFORNITEM:
                    return "CODBARRA";
                case enmTables.CDEMBALAGEM:
                    return "VERIFICAR";
                case enmTables.CDESTOQUE:
                    return "CODBARRA";
                case enmTables.CDPEDCOMPRAITEM:
                    return "CODBARRA";
                case enmTables.CDPRODUCAO:
                    return "CODBARRA";
                case enmTables.CDPRODUCAOITEM:
                    return "CODBARRA";
                case enmTables.CDPRODUTOS:
                    return "CODBARRA";
                case enmTables.CDPRODUTOSACES:
                    return "VERIFICAR";
                case enmTables.CDPROMOCAOITEM:
                    return "CODBARRA";
                case enmTables.CDTROCAITEM:
                    return "CODBARRA";
                case enmTables.CMTCOMANDAVDA:
                    return "CODBARRA";
                case enmTables.CMTCOMANDAVDAAUX:
                    return "CODBARRA";
                case enmTables.CMTCOMPLEMENTOS:
                    return "CODBARRA";
                case enmTables.COLETOR_IMPORT:
                    return "CODBARRA";
                case enmTables.COMODATOITEM:
                    return "CODBARRA";
                case enmTables.DADOS_CELULAR:
                    return "CODBARRA";
                case enmTables.HISTCOLET:
                    return "CODBARRA";
                case enmTables.MOV_ESTOQUE:
                    return "CODBARRA";
                case enmTables.MULTI_ESTOQUE:
                    return "CODBARRA";
                case enmTables.MOV_ESTOQUEDIARIO:
                    return "CODBARRA";
                case enmTables.NFENTRADAITEM:
                    return "CODBARRA";
                case enmTables.NFFATITEM:
                    return "CODBARRA";
                case enmTables.OSITENS:
                    return "CODBARRA";
                case enmTables.PEDIDOITEM:
                    return "CODBARRA";
                case enmTables.PRECOSOFFLINE:
                    return "CODBARRA";
                case enmTables.PRODFORN:
                    return "CODBARRA";
                case enmTables.PROPOSTAITEM:
                    return "CODBARRA";
                case enmTables.REAJUSTES_PRECOS:
                    return "CODBARRA";
                case enmTables.TERM_CONSULTA:
                    return "CODBARRA";
                case enmTables.TRANSF_ESTOQUE:
                    return "CODBARRA";
                case enmTables.VDAPDVITEM:
                    return "CODBARRA";
            }
            return string.Empty;
        }

        private bool IsThereProd()
        {
            // Looks for the destination code in CDPRODUTOS, and any non-empty result counts as an
            // existing product. IsBarDestValid refuses the change in that case, because the
            // generic CDPRODUTOS update would give a second row the same CODBARRA.
            string codBarra = _db.SQL($"SELECT CODBARRA FROM CDPRODUTOS WHERE CODBARRA = {codBarraDestino.ToQuoted()}").ToString();

            return !string.IsNullOrEmpty(codBarra);
        }

        /// <summary>
        /// Looks up aCodBarra in the BARRA column of CDALTERNATIVO, where it is listed as an
        /// alternative of the product in CODBARRA. When it returns false, both out values are empty
        /// strings.
        /// </summary>
        private bool IsAlternativeProd(string aCodBarra, out string aCodBarraProduto, out string aDescription)
        {
            aCodBarraProduto = string.Empty;
            aDescription = string.Empty;

            DataSet ds = _db.AsDataset($"SELECT BARRA, CODBARRA FROM CDALTERNATIVO WHERE BARRA = {aCodBarra.ToQuoted()}");
            // Returns true as soon as a row exists, even if reading the product code or its
            // description throws. The exception is logged, and the out values may then still be
            // empty.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    aCodBarraProduto = ConvertValue.ToString("CODBARRA", ds);
                    aDescription = _db.SQL($"SELECT DESCRICAO FROM CDPRODUTOS WHERE CODBARRA = {aCodBarraProduto.ToQuoted()}").ToString();
                }
                catch (Exception ex)
                {
                    log.Save(ex);
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Builds the alert text that names the alternative code and its product. With aToProcess
        /// true, the user is asked whether to remove the association and that answer is returned.
        /// With false, only a warning is shown and the result is always false.
        /// </summary>
        private bool MsgAlternative(string aCodBarra, string aCodBarraProduto, string aDescription, bool aToProcess)
        {
            string toAlert = $"O código {aCodBarra.ToQuoted()} é o código alternativo do seguinte produto:\n{aCodBarraProduto} - {aDescription}";
            if (aToProcess)
            {
                toAlert += $"\n\nConfirma remover a associação deste código alternativo ao produto {aDescription.ToQuoted()}?";
            }
            else
            {
                toAlert += "\n\nA operação não poderá ser concluída!";
            }

            if (aToProcess)
            {
                return Msg.Question(toAlert);
            }
            else
            {
                Msg.Warning(toAlert);
                return false;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first match decides the result. An empty destination
        /// is refused, then a destination already used by a product. Next, an original code that is
        /// itself an alternative of another product is refused after a warning. A destination
        /// registered as an alternative is accepted only if the user agrees to drop the link.
        /// Anything else passes.
        /// </summary>
        private bool IsBarDestValid()
        {            
            if (!string.IsNullOrEmpty(codBarraDestino))
            {
                string codBarraProduto = string.Empty;
                string description = string.Empty;

                if (IsThereProd())
                {
                    Msg.Warning($"Já existe cadastrado um produto com o código de barras {codBarraDestino}. Favor verificar!");
                    return false;
                }
                else if (IsAlternativeProd(codBarraOriginal, out codBarraProduto, out description))
                {
                    return MsgAlternative(codBarraOriginal, codBarraProduto, description, false);
                }
                else if (IsAlternativeProd(codBarraDestino, out codBarraProduto, out description))
                {
                    if (MsgAlternative(codBarraDestino, codBarraProduto, description, true))
                    {
                        // The link is deleted here, before the user confirms the rename in
                        // RunChangeBar. If that later confirmation is declined, the link stays
                        // deleted.
                        _db.ToModify($"DELETE FROM CDALTERNATIVO WHERE BARRA = {codBarraDestino.ToQuoted()} AND CODBARRA = {codBarraProduto.ToQuoted()}");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                    return true;
            }
            else
            {
                Msg.Warning("Código de barras de destino não informado. Favor verificar!");
                return false;
            }
        }
        
        /// <summary>
        /// Rewrites the original code in both CDCOMPOSICAO columns. The SELECT fetches rows
        /// matching either column, and the in-memory DataTable.Select calls below decide which of
        /// the two UPDATEs is needed.
        /// </summary>
        private void ChangeComposicao()
        {
            string sql = $"SELECT CODBARRA_COMP, CODBARRA_PROD FROM CDCOMPOSICAO WHERE CODBARRA_COMP = {codBarraOriginal.ToQuoted()} OR CODBARRA_PROD = {codBarraOriginal.ToQuoted()}";

            DataSet ds = _db.AsDataset(sql);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Both branches run in one call when the original code appears in both columns. A
                // column with no match is skipped.
                if (ds.Tables[0].Select($"CODBARRA_COMP = {codBarraOriginal.ToQuoted()}").Length > 0)
                {
                    sql = $"UPDATE CDCOMPOSICAO SET CODBARRA_COMP = {codBarraDestino.ToQuoted()} WHERE CODBARRA_COMP = {codBarraOriginal.ToQuoted()};";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }
                }
                if (ds.Tables[0].Select($"CODBARRA_PROD = {codBarraOriginal.ToQuoted()}").Length > 0)
                {
                    sql = $"UPDATE CDCOMPOSICAO SET CODBARRA_PROD = {codBarraDestino.ToQuoted()} WHERE CODBARRA_PROD = {codBarraOriginal.ToQuoted()};";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }
                }

                // Example: a row with CODBARRA_COMP 123 and CODBARRA_PROD 789 becomes 789/789 when
                // 123 is renamed to 789, and is removed here. The DELETE covers every row in the
                // table whose two columns are equal, not only the rows touched above.
                sql = "DELETE FROM CDCOMPOSICAO WHERE CODBARRA_PROD = CODBARRA_COMP";
                if (!SaveChanges(sql))
                {
                    log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                }
            }
        }

        /// <summary>
        /// Same steps as ChangeComposicao, applied to the CODBARRA_EMBAL and CODBARRA_PROD columns
        /// of CDEMBALAGEM.
        /// </summary>
        private void ChangeEmbalagem()
        {
            string sql = $"SELECT CODBARRA_EMBAL, CODBARRA_PROD FROM CDEMBALAGEM WHERE CODBARRA_EMBAL = {codBarraOriginal.ToQuoted()} OR CODBARRA_PROD = {codBarraOriginal.ToQuoted()}";

            DataSet ds = _db.AsDataset(sql);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Select($"CODBARRA_EMBAL = {codBarraOriginal.ToQuoted()}").Length > 0)
                {
                    sql = $"UPDATE CDEMBALAGEM SET CODBARRA_EMBAL = {codBarraDestino.ToQuoted()} WHERE CODBARRA_EMBAL = {codBarraOriginal.ToQuoted()};";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }
                }
                if (ds.Tables[0].Select($"CODBARRA_PROD = {codBarraOriginal.ToQuoted()}").Length > 0)
                {
                    sql = $"UPDATE CDEMBALAGEM SET CODBARRA_PROD = {codBarraDestino.ToQuoted()} WHERE CODBARRA_PROD = {codBarraOriginal.ToQuoted()};";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }
                }

                // Drops rows whose packaging and product codes became equal, across the whole
                // table.
                sql = "DELETE FROM CDEMBALAGEM WHERE CODBARRA_PROD = CODBARRA_EMBAL";
                if (!SaveChanges(sql))
                {
                    log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                }
            }
        }

        /// <summary>
        /// Same steps for the CODBARRA_PRIN and CODBARRA_ACES columns of CDPRODUTOSACES, ending
        /// with removal of rows whose main and accessory codes match.
        /// </summary>
        private void ChangeProdutosAces()
        {
            string sql = $"SELECT CODBARRA_PRIN, CODBARRA_ACES FROM CDPRODUTOSACES WHERE CODBARRA_PRIN = {codBarraOriginal.ToQuoted()} OR CODBARRA_ACES = {codBarraOriginal.ToQuoted()}";

            DataSet ds = _db.AsDataset(sql);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Select($"CODBARRA_PRIN = {codBarraOriginal.ToQuoted()}").Length > 0)
                {
                    sql = $"UPDATE CDPRODUTOSACES SET CODBARRA_PRIN = {codBarraDestino.ToQuoted()} WHERE CODBARRA_PRIN = {codBarraOriginal.ToQuoted()};";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }
                }
                if (ds.Tables[0].Select($"CODBARRA_ACES = {codBarraOriginal.ToQuoted()}").Length > 0)
                {
                    sql = $"UPDATE CDPRODUTOSACES SET CODBARRA_ACES = {codBarraDestino.ToQuoted()} WHERE CODBARRA_ACES = {codBarraOriginal.ToQuoted()};";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }
                }

                sql = "DELETE FROM CDPRODUTOSACES WHERE CODBARRA_PRIN = CODBARRA_ACES";
                if (!SaveChanges(sql))
                {
                    log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                }
            }
        }

        /// <summary>
        /// Renames the original code in CDALTERNATIVO, either in BARRA or in CODBARRA.
        /// </summary>
        private void ChangeAlternativo()
        {
            string sql = $"SELECT BARRA, CODBARRA FROM CDALTERNATIVO WHERE BARRA = {codBarraOriginal.ToQuoted()} OR CODBARRA = {codBarraOriginal.ToQuoted()}";

            DataSet ds = _db.AsDataset(sql);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                string barra = ConvertValue.ToString("BARRA", ds);
                string codBarra = ConvertValue.ToString("CODBARRA", ds);

                // The branch is chosen from the BARRA and CODBARRA values that ConvertValue reads
                // from the result. Because of the else-if, at most one of the two UPDATEs runs per
                // call, with BARRA checked first.
                if (barra == codBarraOriginal)
                {
                    sql = $"UPDATE CDALTERNATIVO SET BARRA = {codBarraDestino.ToQuoted()} WHERE BARRA = {codBarraOriginal.ToQuoted()};";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }
                    
                }
                else if (codBarra == codBarraOriginal)
                {
                    sql = $"UPDATE CDALTERNATIVO SET CODBARRA = {codBarraDestino.ToQuoted()} WHERE CODBARRA = {codBarraOriginal.ToQuoted()};";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }
                }

                // Example: alternative 789 of product 123 becomes 789/789 after renaming 123 to
                // 789. Such rows are deleted across the whole table, and the history entry is
                // written only when at least one existed.
                DataSet dsBarraIgual = _db.AsDataset("SELECT BARRA FROM CDALTERNATIVO WHERE BARRA = CODBARRA");

                if (dsBarraIgual != null && dsBarraIgual.Tables.Count > 0 && dsBarraIgual.Tables[0].Rows.Count > 0)
                {
                    sql = "DELETE FROM CDALTERNATIVO WHERE BARRA = CODBARRA";
                    if (!SaveChanges(sql))
                    {
                        log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                    }

                    Historico.Insert(_db, _solusUserCode, "SGM", $"Exclusão de código alternativo por motivo do campo Barra estar igual ao campo CodBarra. Operação realizada na troca de códigos de barra. Código antigo: {codBarraOriginal} - Código Novo: {codBarraDestino}");
                }
            }
        }

        /// <summary>
        /// Returns the result of _db.ToModify. Callers log _db.LastSql when it is false and then
        /// carry on.
        /// </summary>
        private bool SaveChanges(string sql)
        {
            return _db.ToModify(sql);
        }

        /// <summary>
        /// Registers the original code as an alternative of the destination code. DTALTER and
        /// HRALTER are stamped from the database server clock, and ENVIADO is set to N.
        /// </summary>
        private void AcrescentaAlternativo()
        {
            DateTime dataHoraServer = _db.DateTimeServer();

            SqlAssistant sqlInsert = new SqlAssistant(_db, "CDALTERNATIVO");
            sqlInsert.AddField("BARRA", CodBarraOriginal);
            sqlInsert.AddField("CODBARRA", codBarraDestino);
            sqlInsert.AddField("DTALTER", enmTypeDateField.Date, dataHoraServer);
            sqlInsert.AddField("HRALTER", enmTypeDateField.Time, dataHoraServer);
            sqlInsert.AddField("ENVIADO", "N");
            sqlInsert.Insert("CODALTERNATIVO");
        }
                
        /// <summary>
        /// Returns true once the loop has run, including when individual updates failed and were
        /// only logged. Returns false when the original code is empty, validation fails, or the
        /// user declines.
        /// </summary>
        public bool RunChangeBar()
        {
            // An empty original code is reported as a product not found, without any database
            // lookup.
            if (!string.IsNullOrEmpty(codBarraOriginal))
            {
                if (IsBarDestValid())
                {
                    if (Msg.Question($"Foi detectada uma mudança de código de barra de {codBarraOriginal.ToQuoted()} para {codBarraDestino.ToQuoted()}." + Environment.NewLine +
                        "Esta operação não poderá ser realizada com os PDVs ligados e pode demorar vários minutos. " + Environment.NewLine + "Confirma a troca do código de barra?"))
                    {
                        string fieldCodBarras = string.Empty;

                        for (int i = 0; i <= tables.Length - 1; i++)
                        {
                            string table = tables[i];

                            // The column name and the label are fetched for each table before any
                            // SQL runs for it.
                            fieldCodBarras = SearchNameFieldCodBar(table);
                            SearchWhatDoYouDo(table);

                            if (fieldCodBarras != "VERIFICAR")
                            {
                                string sqlAlterCodBarra = string.Format(sqlUpdateFormat, table, fieldCodBarras, codBarraDestino.ToQuoted(), codBarraOriginal.ToQuoted());
                                if (!SaveChanges(sqlAlterCodBarra))
                                {
                                    log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                                }
                            }
                            else
                            {
                                // The four "VERIFICAR" tables are dispatched by name. A table
                                // returning "VERIFICAR" without a branch here would get no update
                                // at all.
                                if (table == enmTables.CDCOMPOSICAO.ToString())
                                {
                                    ChangeComposicao();
                                }
                                else if (table == enmTables.CDEMBALAGEM.ToString())
                                {
                                    ChangeEmbalagem();
                                }
                                else if (table == enmTables.CDPRODUTOSACES.ToString())
                                {
                                    ChangeProdutosAces();
                                }
                                else if (table == enmTables.CDALTERNATIVO.ToString())
                                {
                                    ChangeAlternativo();
                                }
                            }
                            
                            // CDPRODUTOS is renamed by the generic UPDATE earlier in this same
                            // iteration, so filtering DTALTER by the destination code reaches the
                            // renamed row. The date comes from the local DateTime.Now, formatted
                            // by getDbDateValue.
                            if (table == enmTables.CDPRODUTOS.ToString())
                            {
                                string sqlAlterCodBarra = string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4} ", table, "DTALTER"
                                        , _db.getDbDateValue(enmTypeDateField.Date, DateTime.Now).ToQuoted(), "CODBARRA", codBarraDestino.ToQuoted());

                                if (!SaveChanges(sqlAlterCodBarra))
                                {
                                    log.Save($"Erro gravando no banco. Sql original: {_db.LastSql}");
                                }
                            }
                        }

                        // Must follow the table loop. Inserted earlier, this row would have its
                        // BARRA renamed to the destination by ChangeAlternativo and then be
                        // deleted as a row whose BARRA equals CODBARRA.
                        AcrescentaAlternativo();

                        // A single history entry covers the whole operation, whatever the outcome
                        // of individual updates.
                        Historico.Insert(_db, _solusUserCode, "SGM", $"Troca de códigos de barra. Código antigo: {codBarraOriginal} - Código Novo: {codBarraDestino}");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Msg.Warning("Produto com código de barras original não encontrado. Favor verificar!");
                return false;
            }
        }

        /// <summary>
        /// Each name is used directly as a table name in SQL, and the declaration order here is the
        /// processing order. Every member needs a case in both SearchNameFieldCodBar and
        /// SearchWhatDoYouDo.
        /// </summary>
        private enum enmTables
        {
            APURA_COMPRAS,
            ATUALIZA_ESTOQUE,
            BONIFICACOES_ITENS,
            CDALTERNATIVO,
            CDCOMPOSICAO,
            CDCOTACAOITEM,
            CDCOTFORNITEM,
            CDEMBALAGEM,
            CDESTOQUE,
            CDPEDCOMPRAITEM,
            CDPRODUCAO,
            CDPRODUCAOITEM,
            CDPRODUTOS,
            CDPRODUTOSACES,
            CDPROMOCAOITEM,
            CDTROCAITEM,
            CMTCOMANDAVDA,
            CMTCOMANDAVDAAUX,
            CMTCOMPLEMENTOS,
            COLETOR_IMPORT,
            COMODATOITEM,
            DADOS_CELULAR,
            HISTCOLET,
            MOV_ESTOQUE,
            MOV_ESTOQUEDIARIO,
            MULTI_ESTOQUE,
            NFENTRADAITEM,
            NFFATITEM,
            OSITENS,
            PEDIDOITEM,
            PRECOSOFFLINE,
            PRODFORN,
            PROPOSTAITEM,
            REAJUSTES_PRECOS,
            TERM_CONSULTA,
            TRANSF_ESTOQUE,
            VDAPDVITEM
        }
    }
}
