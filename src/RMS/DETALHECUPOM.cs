/*
 * Holds one receipt line item as 19 public fields, in the same pattern as the header: a
 * constructor that blanks every field and an Assign that copies every field from another item.
 * Besides FILIAL, DATA, NR_PDV and NR_CUPOM it carries DET_SEQ, which the payment record also has.
 */
namespace Draberix.Arquivos.RMS
{
    //Estrutura do Detalhe

    public class DETALHECUPOM
    {
        public int DET_FILIAL;
        public int DET_DATA;
        public int DET_NR_PDV;
        public int DET_NR_CUPOM;
        public int DET_SEQ;
        public string DET_EAN;
        /// <summary>
        /// DET_QTDE, DET_PRECO, DET_DESCONTO and DET_TOTAL are independent fields; nothing here
        /// derives DET_TOTAL from the others or checks that they agree.
        /// </summary>
        public decimal DET_QTDE;
        public decimal DET_PRECO;
        public decimal DET_DESCONTO;
        public decimal DET_TOTAL;
        public string DET_DEVOLUCAO;
        public string DET_CANCELADO;
        public int DET_CUPOM_CANC;
        public string DET_PROCESSADO;
        public decimal DET_PERC_ICMS;
        public decimal DET_VLR_ICMS;
        public int DET_COD_ITEM;
        public string DET_TIPO_DESC;
        public string DET_T_PDV;
        /// <summary>
        /// Leaves no string field null: each of the six starts as "" and every number starts at
        /// zero.
        /// </summary>
        public DETALHECUPOM()
        {
            DET_FILIAL = 0;
            DET_DATA = 0;
            DET_NR_PDV = 0;
            DET_NR_CUPOM = 0;
            DET_SEQ = 0;
            DET_EAN = "";
            DET_QTDE = 0;
            DET_PRECO = 0;
            DET_DESCONTO = 0;
            DET_TOTAL = 0;
            DET_DEVOLUCAO = "";
            DET_CANCELADO = "";
            DET_CUPOM_CANC = 0;
            DET_PROCESSADO = "";
            DET_PERC_ICMS = 0;
            DET_VLR_ICMS = 0;
            DET_COD_ITEM = 0;
            DET_TIPO_DESC = "";
            DET_T_PDV = "";
        }

        /// <summary>
        /// Copies all 19 fields by value or by immutable string reference, so later changes to tb
        /// do not reach this item; a null tb throws NullReferenceException.
        /// </summary>
        public void Assign(DETALHECUPOM tb)
        {
            this.DET_FILIAL = tb.DET_FILIAL;
            this.DET_DATA = tb.DET_DATA;
            this.DET_NR_PDV = tb.DET_NR_PDV;
            this.DET_NR_CUPOM = tb.DET_NR_CUPOM;
            this.DET_SEQ = tb.DET_SEQ;
            this.DET_EAN = tb.DET_EAN;
            this.DET_QTDE = tb.DET_QTDE;
            this.DET_PRECO = tb.DET_PRECO;
            this.DET_DESCONTO = tb.DET_DESCONTO;
            this.DET_TOTAL = tb.DET_TOTAL;
            this.DET_DEVOLUCAO = tb.DET_DEVOLUCAO;
            this.DET_CANCELADO = tb.DET_CANCELADO;
            this.DET_CUPOM_CANC = tb.DET_CUPOM_CANC;
            this.DET_PROCESSADO = tb.DET_PROCESSADO;
            this.DET_PERC_ICMS = tb.DET_PERC_ICMS;
            this.DET_VLR_ICMS = tb.DET_VLR_ICMS;
            this.DET_COD_ITEM = tb.DET_COD_ITEM;
            this.DET_TIPO_DESC = tb.DET_TIPO_DESC;
            this.DET_T_PDV = tb.DET_T_PDV;
        }
    }
}
