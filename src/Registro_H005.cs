/*
 * Computes the total stock value and emits the inventory-total line. preencheDados multiplies cost
 * price by current stock for every active product that is neither a composition nor a packaging
 * item, and sums the results into vlrTotalEstoque. It then fills the struct with the server date
 * and the formatted total, and codificaLinha renders that struct through the RH005 template. The
 * sum stays readable through VlrTotalEstoque after geraRegistro has run.
 */
using System;
using System.Collections.Generic;
using TextLayout;
using System.IO;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro de Contabilzação apenas dos itens em estoque
    /// </summary>
    public class Registro_H005 : Registro_EFD
    {

        private StructsEFD.stcRH005 stcRegistro;
        /// <summary>
        /// Only ever added to by preencheDados, so a second geraRegistro call on the same instance
        /// adds the stock value on top of the previous sum.
        /// </summary>
        private decimal vlrTotalEstoque = 0;

        public decimal VlrTotalEstoque
        {
            get { return vlrTotalEstoque; }
            set { vlrTotalEstoque = value; }
        }

        public Registro_H005()
        {
        }

        /// <summary>
        /// Registro H005 - Total do Inventário.
        /// </summary>
        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool resultado = false;
                preencheDados();
                string saida = "";
                resultado = codificaLinha(out saida);
                // One entry is always added: the encoded line, an empty string when the template
                // is missing, or an error text.
                registro.Add(saida);
                return resultado;
            }
            catch (Exception e)
            {
                registro.Add("Houve uma falha ao gerar o registro H005!");
                Global.log.Save("Houve uma falha ao gerar o registro H005!\nSrc: " + e.Source, e);
                return false;
            }
        }



        private bool codificaLinha(out string linha)
        {
            linha = "";
            try
            {
                bool retorno = false;
                Template template = new Template();
                template.NomeArquivo = "EFD\\BLOCO_H\\RH005.bin";
                if (File.Exists(template.NomeArquivo))
                {
                    template.Open();
                    linha = template.getLinha(stcRegistro);
                    retorno = true;
                }
                return retorno;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar codificar a linha do registro!\nSrc: " + e.Source, e);
                linha = "ERRO ao codificar linha do registro H005!";
                return false;
            }
        }


        private void preencheDados()
        {
            try
            {
                System.Data.DataSet ds = Global.db.AsDataset(" SELECT PRECOCUSTO, ESTOATU FROM CDPRODUTOS " +
                                                             " WHERE COMPOSICAO = 'N' " +
                                                             "  AND EMBALAGEM = 'N' " +
                                                             " AND INATIVO = 'N' ");
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Each product adds cost times stock; for example, cost 2.50 with stock 4 adds
                    // 10.00, and a negative stock lowers the total.
                    vlrTotalEstoque += Class.ConvertValue.ToDecimal("PRECOCUSTO", i, ds) * Class.ConvertValue.ToDecimal("ESTOATU", i, ds);
                }

                stcRegistro = new StructsEFD.stcRH005();
                stcRegistro.REG = "H005";
                // The inventory date is the database server's current date, not a value passed in.
                stcRegistro.DT_INV = Global.db.DateTimeServer();
                // Two decimals without the thousands separator under the current culture; 1234.5
                // becomes "1234,50" under a Brazilian culture.
                stcRegistro.VL_INV = this.vlrTotalEstoque.ToString("#,##0.00").Replace(".", "");
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar preencher os dados do registro H005!\nSrc: " + e.Source, e);
            }
        }
    }
}
