/*
 * Emits one item line per product in the inventory list. geraRegistro builds a DataTable whose
 * columns mirror the public fields of stcRH010, and preencheTabela copies each product into a row.
 * Each row is then turned into the struct by preencheDados and rendered through the RH010 template
 * by codificaLinha. stcRegistro is shared across rows, so filling and encoding must alternate row
 * by row.
 */
using System;
using System.Collections.Generic;
using TextLayout;
using System.IO;
using System.Data;
using System.Reflection;

namespace Draberix.Arquivos
{
    /// <summary>
    /// Registro H010.:
    /// Informações dos itens inventariados, constantes na oitava ocorrência do registro 0200
    /// </summary>
    public class Registro_H010 : Registro_EFD
    {
        private StructsEFD.stcRH010 stcRegistro;
        private bool tabelaOk = true;

        public Registro_H010(List<StructsEFD.stcProdutos> produtos)
        {
            // Products are later read from listaProdutos; a null or empty list produces no item
            // lines.
            this.listaProdutos = produtos;
        }


        public override bool geraRegistro(out List<string> registro)
        {
            registro = new List<string>();
            try
            {
                bool resultado = false;
                // The public instance fields of stcRH010 give the column names; if criaTabelaDados
                // fails, nothing is generated and false is returned.
                FieldInfo[] infoField = typeof(StructsEFD.stcRH010).GetFields(BindingFlags.Instance | BindingFlags.Public);
                if (criaTabelaDados(infoField, "RH010"))
                {
                    preencheTabela();
                    for (int i = 0; i < tabelaDados.Rows.Count; i++)
                    {
                        DataRow linha = tabelaDados.Rows[i];
                        if (preencheDados(linha))
                        {
                            string linhaRetorno = "";
                            // The |= makes the result true as soon as one row encodes; with the
                            // template missing, every row fails and the result stays false.
                            resultado |= codificaLinha(out linhaRetorno);
                            // Rows whose filling failed are skipped entirely, while rows that fail
                            // to encode are still added, as empty strings.
                            registro.Add(linhaRetorno);
                        }
                    }
                }
                return resultado && tabelaOk;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao gerar o registr RH010!\nSrc: " + e.Source, e);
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
                template.NomeArquivo = "EFD\\BLOCO_H\\RH010.bin";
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
                Global.log.Save("Houve uma falha ao tentar codificar a linha do registro H010!\nSrc: " + e.Source, e);
                return false;
            }
        }

        private bool preencheDados(DataRow linha)
        {
            try
            {
                stcRegistro = new StructsEFD.stcRH010();
                stcRegistro.REG = "H010";
                stcRegistro.COD_ITEM = linha["COD_ITEM"].ToString();
                stcRegistro.UNID = linha["UNID"].ToString();
                // Numeric cells are passed as their default ToString text, with no explicit format
                // string as the other records use.
                stcRegistro.QTD = linha["QTD"].ToString();
                stcRegistro.VL_UNIT = linha["VL_UNIT"].ToString();
                stcRegistro.VL_ITEM = linha["VL_ITEM"].ToString();
                stcRegistro.IND_PROP = 0; //- Sempre será a Empresa
                stcRegistro.COD_PART = "";
                stcRegistro.TXT_COMPL = "";
                stcRegistro.COD_CTA = "001";
                return true;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao preencher os dados do Registro H010!\nSrc: " + e.Source, e);
                return false;
            }
        }


        private void preencheTabela()
        {
            try
            {
                // Guards against a null or empty product list, which leaves the table without
                // rows.
                if (listaProdutos != null && listaProdutos.Count > 0)
                {
                    for (int i = 0; i < listaProdutos.Count; i++)
                    {
                        DataRow drLinha = tabelaDados.NewRow();
                        // The item code is the product's bar code.
                        drLinha["COD_ITEM"] = this.listaProdutos[i].CodBarra;
                        drLinha["UNID"] = this.listaProdutos[i].Unidade;
                        // Quantity comes from current stock and unit value from cost price, while
                        // the item value is the product's own ValorItem rather than a product
                        // computed here.
                        drLinha["QTD"] = this.listaProdutos[i].EstoqueAtual;
                        drLinha["VL_UNIT"] = this.listaProdutos[i].PrecoCusto;
                        drLinha["VL_ITEM"] = this.listaProdutos[i].ValorItem;
                        tabelaDados.Rows.Add(drLinha);
                    }
                }
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao preencher a tabela do registro 0200!\nSrc: " + e.Source, e);
                tabelaOk = false;
            }
        }//fim da função.


    }//fim da classe
}
