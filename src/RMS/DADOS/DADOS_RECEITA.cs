/*
 * Loads recipe rows from a DataTable into the composition and packaging tables.
 * GravarDadosReceitas first deletes the existing rows for every composition barcode and every
 * packaging barcode in the consolidated lists. It processes rows only if all of those deletes
 * succeed. For each row it turns the numeric recipe and component codes into barcodes through
 * CDPRODUTOS, checks the fields and computes the discount and subtotal. It then inserts a
 * composition or packaging row, depending on which list holds the recipe barcode. Progress and
 * messages go through the RMS helpers, and the error count returns through the ref parameter.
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
    class DADOS_RECEITA
    {
        /// <summary>
        /// Handed to both business objects built in GravarDadosReceitas. Each of their Save and
        /// delete calls clears it before building a command, so those calls have to run one after
        /// another.
        /// </summary>
        private SqlAssistant sqlAss;          
        private bsCOMPOSICOES bsComposicoes;
        private bsEMBALAGENS bsEmbalagens;

        public DADOS_RECEITA()
        {
            sqlAss = new SqlAssistant(Global.db);
        }

        /// <summary>
        /// lstReceitasConsolidada must hold a List&lt;CDCOMPOSICOES&gt; at index 0 and a
        /// List&lt;CDEMBALAGENS&gt; at index 1; a different shape makes the casts throw, which the
        /// outer catch turns into an aborted process. countErros is overwritten, not accumulated.
        /// </summary>
        public void GravarDadosReceitas(DataTable dtReceitas, ref Int32 countErros, List<object> lstReceitasConsolidada)
        {
            countErros = 0;

            try
            {
                // A null or empty table does nothing at all: no header, no deletes, and countErros
                // stays 0.
                if (dtReceitas != null && dtReceitas.Rows.Count > 0)
                {
                    //Show a header
                    RMS.MostrarCabecalhoProcesso("     Receitas", dtReceitas.Rows.Count);

                    StringBuilder registro = new StringBuilder();
                                        
                    List<CDCOMPOSICOES> lstReceitas = (List<CDCOMPOSICOES>)lstReceitasConsolidada[0];
                    List<CDEMBALAGENS> lstEmbalagem = (List<CDEMBALAGENS>)lstReceitasConsolidada[1];

                    bsComposicoes = new bsCOMPOSICOES(Global.db, sqlAss);
                    bsEmbalagens = new bsEMBALAGENS(Global.db, sqlAss);
                                        
                    // Starts true and is ANDed with each delete result, so a single failed delete
                    // makes it false for good. Because &= evaluates both sides, every delete still
                    // runs.
                    Boolean apagaComposicoesEmbalagem = true;

                    //Apaga composições que serão substituidas
                    foreach (CDCOMPOSICOES composicao in lstReceitas)
                    {
                        apagaComposicoesEmbalagem &= bsComposicoes.apagaComposicao(composicao.CODBARRA_COMP);
                    }

                    //Apaga embalagens que serão substituidas
                    foreach (CDEMBALAGENS embalagem in lstEmbalagem)
                    {
                        apagaComposicoesEmbalagem &= bsEmbalagens.apagaEmbalagem(embalagem.CODBARRA_EMBAL);
                    }

                    // If any delete failed, no row is inserted and the whole run counts as one
                    // error.
                    if (apagaComposicoesEmbalagem)
                    {
                        Int32 countSucess = 0;                        

                        // The progress call sits in the loop iterator, so it also runs after rows
                        // that leave through continue, and it shows whatever messages that row
                        // accumulated.
                        for (Int32 linhasLidas = 0; linhasLidas < dtReceitas.Rows.Count; linhasLidas++, RMS.MostrarRegistroAtual(true, countSucess, registro))
                        {
                            //Reset para cada linha lida
                            registro.Remove(0, registro.Length);

                            bool linhaComErro = false;
                            String chk = "";
                            string codbarraEmbal = "";
                            string codBarraProd = "";
                            decimal pdvQtde = 0;
                            decimal precoCusto = 0;
                            decimal percDesconto = 0;
                            decimal subtotal = 0;

                            #region [ Verifica e Adiciona valores ]

                            try
                            {                               
                                string pdvReceita = ConvertValue.ToString(dtReceitas.Rows[linhasLidas]["PDV_RECEITA"]);
                                // Looked up before validation. A code that does not parse as an
                                // integer yields an empty barcode, which then cannot match either
                                // list.
                                codbarraEmbal = getCodBarraProd(pdvReceita);

                                if (!RMS.HasValidValue(pdvReceita))
                                {
                                    // The message shows "vazio" for an empty value, "nulo" for
                                    // null, or otherwise the raw text.
                                    chk = (pdvReceita == "" ? "vazio" : (pdvReceita == null ? "nulo" : pdvReceita));
                                    // This guard means a row with several bad fields adds only one
                                    // to countErros, while each problem still appends its own
                                    // message.
                                    if (!linhaComErro)
                                    {
                                        linhaComErro = true;
                                        countErros++;
                                    }
                                    registro.Append("O valor de PDV_RECEITA não pode ser " + chk + "\n");
                                    Global.log.Save(registro.ToString() + "\nSrc: GravarDadosReceitas();");
                                }

                                string pdvComponente = ConvertValue.ToString(dtReceitas.Rows[linhasLidas]["PDV_COMPONENTE"]);                                
                                codBarraProd = getCodBarraProd(pdvComponente);
                                
                                // The assignment stores the looked-up barcode on the shared Tab
                                // and validates that barcode rather than the raw PDV_COMPONENTE
                                // text. A code with no product barcode therefore fails here.
                                if (!RMS.HasValidValue(bsComposicoes.Tab.CODBARRA_PROD = codBarraProd))
                                {
                                    chk = (pdvComponente == "" ? "vazio" : (pdvComponente == null ? "nulo" : pdvComponente));
                                    if (!linhaComErro)
                                    {
                                        linhaComErro = true;
                                        countErros++;
                                    }
                                    registro.Append("O valor de PDV_COMPONENTE do produto " + codBarraProd + " não pode ser " + chk + "\n");
                                    Global.log.Save(registro.ToString() + "\nSrc: GravarDadosReceitas();");
                                }

                                // The raw text is kept separately so the error message can show
                                // what was received and not the converted number.
                                string strQtde = ConvertValue.ToString(dtReceitas.Rows[linhasLidas]["PDV_QUANTIDADE"]);
                                pdvQtde =
                                   ConvertValue.ToDecimal(strQtde, 0, 3);

                                if (!RMS.HasValidValue(bsComposicoes.Tab.QTDE = pdvQtde))
                                {
                                    chk = (strQtde == "" ? "vazio" : (strQtde == null ? "nulo" : strQtde));
                                    if (!linhaComErro)
                                    {
                                        linhaComErro = true;
                                        countErros++;
                                    }
                                    registro.Append("O valor de PDV_QUANTIDADE do produto " + codBarraProd + " não pode ser " + chk + "\n");
                                    Global.log.Save(registro.ToString() + "\nSrc: GravarDadosReceitas();");
                                }

                                decimal pdvPrecoVigUnd =
                                   ConvertValue.ToDecimal(dtReceitas.Rows[linhasLidas]["PDV_PRC_VIG_UN_ME"], 0, 3);

                                decimal pdvPrecoOfeUnd =
                                   ConvertValue.ToDecimal(dtReceitas.Rows[linhasLidas]["PDV_PRC_OFT_UN_ME"], 0, 3);

                                precoCusto = getPrecoCusto(codBarraProd);                                
                                // Discount as a percentage of the current price; for example,
                                // current 10.00 and offer 8.00 give (2 × 100) / 10 = 20. A current
                                // price of 0 gives 0 instead of dividing by zero.
                                percDesconto = (pdvPrecoVigUnd == 0 ? 0 : (((pdvPrecoVigUnd - pdvPrecoOfeUnd) * 100) / pdvPrecoVigUnd));
                                                                
                                // With the numbers above and a quantity of 3, the discount is 2 ×
                                // 3 = 6 and the subtotal is 30 − 6 = 24, which equals the offer
                                // price times the quantity.
                                decimal valorDesconto = (pdvPrecoVigUnd - pdvPrecoOfeUnd) * pdvQtde;
                                subtotal = (pdvPrecoVigUnd * pdvQtde) - valorDesconto;                                

                            }
                            catch (Exception ex)
                            {
                                registro.Append(ex.Message);
                                Global.log.Save(ex);
                                countErros++;
                                linhaComErro = true;
                            }
                            
                            #endregion [ Verifica e Adiciona valores ]

                            // Skips the insert for invalid rows; the iterator still shows progress
                            // for them.
                            if (linhaComErro)
                                continue;

                            //tem composição
                            if (lstReceitas.FindIndex((comp => { return comp.CODBARRA_COMP == codbarraEmbal; })) > -1)
                            {
                                // Tab is reused from row to row, so every column is set here to
                                // avoid carrying over values from an earlier row.
                                bsComposicoes.Tab.CODBARRA_COMP = codbarraEmbal;
                                bsComposicoes.Tab.CODBARRA_PROD = codBarraProd;
                                bsComposicoes.Tab.PERC_DESC = percDesconto;
                                bsComposicoes.Tab.PRECOCUSTO = getPrecoCusto(codBarraProd);
                                bsComposicoes.Tab.QTDE = pdvQtde;
                                bsComposicoes.Tab.SUBTOTAL = subtotal;

                                if (bsComposicoes.Save(enmCrud.Inserter))
                                {
                                    #region SUCESSO!

                                    countSucess++;

                                    #endregion SUCESSO!
                                }
                                else
                                {
                                    #region FALHA DESCONHECIDA AO ADICIONAR O CLIENTE NO BANCO DE DADOS!

                                    countErros++;
                                    registro.Append("Houve uma falha ao inserir o produto " + bsComposicoes.Tab.CODBARRA_PROD + " pertencente a composição " + bsComposicoes.Tab.CODBARRA_COMP);

                                    #endregion FALHA DESCONHECIDA AO ADICIONAR O CLIENTE NO BANCO DE DADOS!
                                }
                            }
                            //tem embalagem
                            else if (lstEmbalagem.FindIndex((embal => { return embal.CODBARRA_EMBAL == codbarraEmbal; })) > -1)
                            {
                                // Packaging rows carry only the barcodes and the quantity; the
                                // computed prices are not stored.
                                bsEmbalagens.Tab.CODBARRA_EMBAL = codbarraEmbal;
                                bsEmbalagens.Tab.CODBARRA_PROD = codBarraProd;
                                bsEmbalagens.Tab.QTDE = pdvQtde;

                                if (bsEmbalagens.Save(enmCrud.Inserter))
                                {
                                    #region SUCESSO!

                                    countSucess++;

                                    #endregion SUCESSO!
                                }
                                else
                                {
                                    #region FALHA DESCONHECIDA AO ADICIONAR O CLIENTE NO BANCO DE DADOS!

                                    countErros++;
                                    registro.Append("Houve uma falha ao inserir o produto " + bsComposicoes.Tab.CODBARRA_PROD + " pertencente a embalagem " + bsEmbalagens.Tab.CODBARRA_EMBAL);

                                    #endregion FALHA DESCONHECIDA AO ADICIONAR O CLIENTE NO BANCO DE DADOS!
                                }
                            }
                            //não é produto de receita ou embalagem, por enquanto não inclui por requisito de performance para limpar a fórmula do produto
                            else
                            {
                                countSucess++;
                                continue;
                            }
                        }
                    }
                    else
                    {
                        countErros++;
                        registro.Append("Houve uma falha ao apagar as composições e embalagens que devem ser atualizadas.");
                        RMS.MostrarRegistroAtual(true, 0, registro);
                    }
                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception ex)
            {
                var msg = "Processo de gravação de receitas abortado pelo sistema!";
                Global.log.Save(msg, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msg);
            }
        }

        /// <summary>
        /// Returns an empty string when the code is not an integer or the query throws; in that
        /// case only the exception source is logged. After TryParse, the parsed number is placed
        /// directly into the SQL, e.g. "123" gives WHERE CODPROD = 123.
        /// </summary>
        private string getCodBarraProd (string codProd)
        {
            string codbarra = "";
            try
            {
                Int64 codigo;
                if (Int64.TryParse(codProd, out codigo))
                {
                    string comandoSQL = "SELECT CODBARRA FROM CDPRODUTOS WHERE CODPROD = " + codigo;
                    codbarra = Global.db.SQL(comandoSQL).ToString();
                }
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao determinar o código de barra do produto no solus! Src: " + ex.Source);
            }

            return codbarra;
        }

        /// <summary>
        /// Returns 0 when the lookup throws, so a failed lookup looks like a zero cost. The barcode
        /// is embedded through QuotedStr.
        /// </summary>
        private decimal getPrecoCusto (string codBarraProd)
        {
            decimal precoCusto = 0;
            try
            {
                string comandoSQL = "SELECT PRECOCUSTO FROM CDPRODUTOS WHERE CODBARRA = " + Global.dbu.QuotedStr(codBarraProd);
                precoCusto = Global.db.SQL(comandoSQL).ToDecimal();
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao recuperar o preço de custo do produto no solus! Src: " + ex.Source);
            }
            return precoCusto;
        }
    }
}
