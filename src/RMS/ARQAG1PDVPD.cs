/*
 * Holds one product catalogue row bound for the AG1PDVPD table and writes it through a SQL
 * assistant. dadosAG1PDVPD is the plain row, and bsDadosAG1PDVPD wraps one instance in Tab and
 * passes its database connection and assistant to mdlCrud. A caller fills Tab, either directly or
 * by Assign from another row or wrapper, and then calls Save with INSERT to add the row. Save
 * rebuilds the assistant's table name and field list from the current Tab values on every call.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    /// <summary>
    /// Public fields with no validation, so any value a caller sets, including negatives or long
    /// text, reaches Save unchanged.
    /// </summary>
    public class dadosAG1PDVPD
    {
        public int PDV_FILIAL;
        /// <summary>
        /// Kept as text rather than a number, so leading zeros in the barcode survive.
        /// </summary>
        public String PDV_CODIGO_EAN13;
        public int PDV_ITEM;
        public int PDV_SECAO;
        public int PDV_GRUPO;
        public int PDV_SUBGRUPO;
        public int PDV_COD_FOR;
        public String PDV_NOME_FOR;
        public String PDV_DESCRICAO;
        public String PDV_DESC_REDUZ;
        public String PDV_DESC_SECAO;
        public String PDV_DESC_GRUPO;
        public String PDV_DESC_SUBGRUPO;
        public String PDV_MARCA_PROD;
        public String PDV_TPO_EMB_VENDA;
        public int PDV_EMB_VENDA;
        public Decimal PDV_GRAMATURA;
        public String PDV_TIPO_GRM;
        public Decimal PDV_CUSTO;
        public Decimal PDV_PRECO_NORMAL;
        /// <summary>
        /// This and the other date-like fields here are plain strings, and this class neither
        /// checks nor produces any format for them.
        /// </summary>
        public String PDV_PRECO_NORMAL_DTA;
        public String PDV_OFERTA_INI;
        public String PDV_OFERTA_FIM;
        public Decimal PDV_OFERTA_PRECO;
        public int PDV_SIT_TRIBUT;
        public Decimal PDV_TRIBUT;
        public Decimal PDV_REDUCAO;
        public String PDV_R_PDV;
        public String PDV_T_PDV;
        public String PDV_T_ECF;
        public Decimal PDV_PERC_SUBST;
        public int PDV_PIS_COFINS;
        public String PDV_EMI_ETIQUETA;
        public String PDV_DTA_ALTERACAO;
        public String PDV_MULTIPLA_EMB;
        public String PDV_PESADO_PDV;
        public int PDV_TIPO_PROD;
        public String PDV_FLAG;

        /// <summary>
        /// Every string starts as an empty string and every number as zero, so a fresh row holds no
        /// null text even if the caller sets only a few fields before Save.
        /// </summary>
        public dadosAG1PDVPD()
        {
            PDV_FILIAL = 0;
            PDV_CODIGO_EAN13 = "";
            PDV_ITEM = 0;
            PDV_SECAO = 0;
            PDV_GRUPO = 0;
            PDV_SUBGRUPO = 0;
            PDV_COD_FOR = 0;
            PDV_NOME_FOR = "";
            PDV_DESCRICAO = "";
            PDV_DESC_REDUZ = "";
            PDV_DESC_SECAO = "";
            PDV_DESC_GRUPO = "";
            PDV_DESC_SUBGRUPO = "";
            PDV_MARCA_PROD = "";
            PDV_TPO_EMB_VENDA = "";
            PDV_EMB_VENDA = 0;
            PDV_GRAMATURA = 0;
            PDV_TIPO_GRM = "";
            PDV_CUSTO = 0;
            PDV_PRECO_NORMAL = 0;
            PDV_PRECO_NORMAL_DTA = "";
            PDV_OFERTA_INI = "";
            PDV_OFERTA_FIM = "";
            PDV_OFERTA_PRECO = 0;
            PDV_SIT_TRIBUT = 0;
            PDV_TRIBUT = 0;
            PDV_REDUCAO = 0;
            PDV_R_PDV = "";
            PDV_T_PDV = "";
            PDV_T_ECF = "";
            PDV_PERC_SUBST = 0;
            PDV_PIS_COFINS = 0;
            PDV_EMI_ETIQUETA = "";
            PDV_DTA_ALTERACAO = "";
            PDV_MULTIPLA_EMB = "";
            PDV_PESADO_PDV = "";
            PDV_TIPO_PROD = 0;
            PDV_FLAG = "";
        }

        /// <summary>
        /// Copies all 38 fields from tb into this row, leaving the two as separate objects; strings
        /// are immutable, so sharing their references is harmless. A null tb throws
        /// NullReferenceException on the first read, before anything changes.
        /// </summary>
        public void Assign(dadosAG1PDVPD tb)
        {
            PDV_FILIAL = tb.PDV_FILIAL;
            PDV_CODIGO_EAN13 = tb.PDV_CODIGO_EAN13;
            PDV_ITEM = tb.PDV_ITEM;
            PDV_SECAO = tb.PDV_SECAO;
            PDV_GRUPO = tb.PDV_GRUPO;
            PDV_SUBGRUPO = tb.PDV_SUBGRUPO;
            PDV_COD_FOR = tb.PDV_COD_FOR;
            PDV_NOME_FOR = tb.PDV_NOME_FOR;
            PDV_DESCRICAO = tb.PDV_DESCRICAO;
            PDV_DESC_REDUZ = tb.PDV_DESC_REDUZ;
            PDV_DESC_SECAO = tb.PDV_DESC_SECAO;
            PDV_DESC_GRUPO = tb.PDV_DESC_GRUPO;
            PDV_DESC_SUBGRUPO = tb.PDV_DESC_SUBGRUPO;
            PDV_MARCA_PROD = tb.PDV_MARCA_PROD;
            PDV_TPO_EMB_VENDA = tb.PDV_TPO_EMB_VENDA;
            PDV_EMB_VENDA = tb.PDV_EMB_VENDA;
            PDV_GRAMATURA = tb.PDV_GRAMATURA;
            PDV_TIPO_GRM = tb.PDV_TIPO_GRM;
            PDV_CUSTO = tb.PDV_CUSTO;
            PDV_PRECO_NORMAL = tb.PDV_PRECO_NORMAL;
            PDV_PRECO_NORMAL_DTA = tb.PDV_PRECO_NORMAL_DTA;
            PDV_OFERTA_INI = tb.PDV_OFERTA_INI;
            PDV_OFERTA_FIM = tb.PDV_OFERTA_FIM;
            PDV_OFERTA_PRECO = tb.PDV_OFERTA_PRECO;
            PDV_SIT_TRIBUT = tb.PDV_SIT_TRIBUT;
            PDV_TRIBUT = tb.PDV_TRIBUT;
            PDV_REDUCAO = tb.PDV_REDUCAO;
            PDV_R_PDV = tb.PDV_R_PDV;
            PDV_T_PDV = tb.PDV_T_PDV;
            PDV_T_ECF = tb.PDV_T_ECF;
            PDV_PERC_SUBST = tb.PDV_PERC_SUBST;
            PDV_PIS_COFINS = tb.PDV_PIS_COFINS;
            PDV_EMI_ETIQUETA = tb.PDV_EMI_ETIQUETA;
            PDV_DTA_ALTERACAO = tb.PDV_DTA_ALTERACAO;
            PDV_MULTIPLA_EMB = tb.PDV_MULTIPLA_EMB;
            PDV_PESADO_PDV = tb.PDV_PESADO_PDV;
            PDV_TIPO_PROD = tb.PDV_TIPO_PROD;
            PDV_FLAG = tb.PDV_FLAG;
        }
    }

    public class bsDadosAG1PDVPD : Draberix.Sql_Assistant.mdlCrud
    {
        public bsDadosAG1PDVPD(Draberix.Database.DatabaseConnection adb, Draberix.Sql_Assistant.SqlAssistant asa) : base(adb, asa)
        {
            // Tab is created here so Save and Assign never find it null, unless a caller later
            // sets it to null.
            Tab = new dadosAG1PDVPD();        
        }

        /// <summary>
        /// Settable, so a caller may swap in another row object; Save reads whichever instance is
        /// current when it is called.
        /// </summary>
        public dadosAG1PDVPD Tab { get; set; }

        public override void Open(Int32 id)
        { }

        /// <summary>
        /// Builds the insert from Tab and runs it only when tp is INSERT, returning the assistant's
        /// result. For any other value of tp the fields are still added, but nothing is executed
        /// and true is returned.
        /// </summary>
        public override Boolean Save(Draberix.Sql_Assistant.enmCrud tp)
        {
            // The assistant is held by the base class and used again on each call, so Clear runs
            // before the table name and fields are set.
            this.sa.Clear();
            this.sa.Table = "AG1PDVPD";
            // Columns are added in alphabetical order of name, not in declaration order. All 38
            // fields of dadosAG1PDVPD are sent, so a new field must be added here as well as in
            // the row's constructor and Assign.
            this.sa.AddField("PDV_COD_FOR", this.Tab.PDV_COD_FOR); 
            this.sa.AddField("PDV_CODIGO_EAN13", this.Tab.PDV_CODIGO_EAN13); 
            this.sa.AddField("PDV_CUSTO", this.Tab.PDV_CUSTO); 
            this.sa.AddField("PDV_DESC_GRUPO", this.Tab.PDV_DESC_GRUPO); 
            this.sa.AddField("PDV_DESC_REDUZ", this.Tab.PDV_DESC_REDUZ); 
            this.sa.AddField("PDV_DESC_SECAO", this.Tab.PDV_DESC_SECAO); 
            this.sa.AddField("PDV_DESC_SUBGRUPO", this.Tab.PDV_DESC_SUBGRUPO); 
            this.sa.AddField("PDV_DESCRICAO", this.Tab.PDV_DESCRICAO); 
            this.sa.AddField("PDV_DTA_ALTERACAO", this.Tab.PDV_DTA_ALTERACAO); 
            this.sa.AddField("PDV_EMB_VENDA", this.Tab.PDV_EMB_VENDA); 
            this.sa.AddField("PDV_EMI_ETIQUETA", this.Tab.PDV_EMI_ETIQUETA); 
            this.sa.AddField("PDV_FILIAL", this.Tab.PDV_FILIAL); 
            this.sa.AddField("PDV_FLAG", this.Tab.PDV_FLAG); 
            this.sa.AddField("PDV_GRAMATURA", this.Tab.PDV_GRAMATURA); 
            this.sa.AddField("PDV_GRUPO", this.Tab.PDV_GRUPO); 
            this.sa.AddField("PDV_ITEM", this.Tab.PDV_ITEM); 
            this.sa.AddField("PDV_MARCA_PROD", this.Tab.PDV_MARCA_PROD); 
            this.sa.AddField("PDV_MULTIPLA_EMB", this.Tab.PDV_MULTIPLA_EMB); 
            this.sa.AddField("PDV_NOME_FOR", this.Tab.PDV_NOME_FOR); 
            this.sa.AddField("PDV_OFERTA_FIM", this.Tab.PDV_OFERTA_FIM); 
            this.sa.AddField("PDV_OFERTA_INI", this.Tab.PDV_OFERTA_INI); 
            this.sa.AddField("PDV_OFERTA_PRECO", this.Tab.PDV_OFERTA_PRECO); 
            this.sa.AddField("PDV_PERC_SUBST", this.Tab.PDV_PERC_SUBST); 
            this.sa.AddField("PDV_PESADO_PDV", this.Tab.PDV_PESADO_PDV); 
            this.sa.AddField("PDV_PIS_COFINS", this.Tab.PDV_PIS_COFINS); 
            this.sa.AddField("PDV_PRECO_NORMAL", this.Tab.PDV_PRECO_NORMAL); 
            this.sa.AddField("PDV_PRECO_NORMAL_DTA", this.Tab.PDV_PRECO_NORMAL_DTA);
            this.sa.AddField("PDV_R_PDV", this.Tab.PDV_R_PDV); 
            this.sa.AddField("PDV_REDUCAO", this.Tab.PDV_REDUCAO); 
            this.sa.AddField("PDV_SECAO", this.Tab.PDV_SECAO); 
            this.sa.AddField("PDV_SIT_TRIBUT", this.Tab.PDV_SIT_TRIBUT); 
            this.sa.AddField("PDV_SUBGRUPO", this.Tab.PDV_SUBGRUPO); 
            this.sa.AddField("PDV_T_ECF", this.Tab.PDV_T_ECF);
            this.sa.AddField("PDV_T_PDV", this.Tab.PDV_T_PDV); 
            this.sa.AddField("PDV_TIPO_GRM", this.Tab.PDV_TIPO_GRM); 
            this.sa.AddField("PDV_TIPO_PROD", this.Tab.PDV_TIPO_PROD); 
            this.sa.AddField("PDV_TPO_EMB_VENDA", this.Tab.PDV_TPO_EMB_VENDA); 
            this.sa.AddField("PDV_TRIBUT", this.Tab.PDV_TRIBUT); 

            Boolean ok = false;

            if (tp == Draberix.Sql_Assistant.enmCrud.INSERT)
            {
                ok = this.sa.Insert();
            }
            else
            {
                ok = true;
            }

            return ok;
        }

        /// <summary>
        /// Copies bs.Tab into this wrapper's own Tab instance instead of sharing the object, so
        /// later edits to either side stay separate.
        /// </summary>
        public void Assign(bsDadosAG1PDVPD bs)
        {
            this.Tab.Assign(bs.Tab);
        }
    }
}
