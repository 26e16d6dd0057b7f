/*
 * Holds one payment line of a receipt as 31 public fields, in the same blank-then-copy pattern as
 * the header and item records. The constructor empties every field, and Assign copies every field
 * from another payment. Alongside the shared FILIAL, DATA, NR_PDV, NR_CUPOM and SEQ fields it
 * groups TEF_ and CHQ_ fields, which all default to empty or zero. The System import is needed
 * only for the DateTime field DETP_DATA_ALT.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    public class DETALHEPAGAMENTOCUPOM
    {
        public int DETP_FILIAL;
        public int DETP_DATA;
        public int DETP_NR_PDV;
        public int DETP_NR_CUPOM;
        public int DETP_SEQ;
        public int DETP_COD_PGTO;
        public string DETP_DESCR_PGTO;
        public decimal DETP_VLR_PGTO;
        public string DETP_NRO_CTA_BANCO;
        public string DETP_COD_VALE;
        public decimal DETP_VLR_VALE;
        public string DETP_CANCELADO;
        public int DETP_DOC_COFRE;
        public decimal DETP_VLR_PGTO_ALT;
        public string DETP_USUA_ALT;
        /// <summary>
        /// This is the only DateTime among the three records; the other date-like fields, such as
        /// DETP_DATA and DETP_CHQ_VENCIMENTO, are plain ints.
        /// </summary>
        public DateTime DETP_DATA_ALT;
        public string DETP_TEF_PROD;
        public string DETP_TEF_BIN;
        public string DETP_TEF_COD;
        public string DETP_TEF_AUT;
        public string DETP_TEF_NSU;
        public int DETP_TEF_PARCELA;
        public int DETP_CHQ_BANCO;
        public int DETP_CHQ_AGENCIA;
        public int DETP_CHQ_CONTA;
        public int DETP_CHQ_NUMERO;
        public string DETP_CHQ_SERIE;
        public long DETP_CHQ_CPF;
        public int DETP_CHQ_VENCIMENTO;
        public decimal DETP_JUROS;
        public decimal DETP_ENCARGOS;
        
        //Constructor
        public DETALHEPAGAMENTOCUPOM()
        {
            // Every string field starts as "" so none is null; ints and decimals start at zero.
            DETP_FILIAL = 0;
            DETP_DATA = 0;
            DETP_NR_PDV = 0;
            DETP_NR_CUPOM = 0;
            DETP_SEQ = 0;
            DETP_COD_PGTO = 0;
            DETP_DESCR_PGTO = "";
            DETP_VLR_PGTO = 0;
            DETP_NRO_CTA_BANCO = "";
            DETP_COD_VALE = "";
            DETP_VLR_VALE = 0;
            DETP_CANCELADO = "";
            DETP_DOC_COFRE = 0;
            DETP_VLR_PGTO_ALT = 0;
            DETP_USUA_ALT = "";
            // DateTime.MinValue equals default(DateTime), and a DateTime cannot be null, so a
            // caller testing for an unset DETP_DATA_ALT compares it against MinValue.
            DETP_DATA_ALT = DateTime.MinValue;
            DETP_TEF_PROD = "";
            DETP_TEF_BIN = "";
            DETP_TEF_COD = "";
            DETP_TEF_AUT = "";
            DETP_TEF_NSU = "";
            DETP_TEF_PARCELA = 0;
            DETP_CHQ_BANCO = 0;
            DETP_CHQ_AGENCIA = 0;
            DETP_CHQ_CONTA = 0;
            DETP_CHQ_NUMERO = 0;
            DETP_CHQ_SERIE = "";
            DETP_CHQ_CPF = 0;
            DETP_CHQ_VENCIMENTO = 0;
            DETP_JUROS = 0;
            DETP_ENCARGOS = 0;
        }

        /// <summary>
        /// Copies all 31 fields from tb, overwriting this payment; a null tb throws
        /// NullReferenceException. DETP_DATA_ALT is a struct and the strings are immutable, so the
        /// copy shares no mutable state with tb. For example, setting tb.DETP_VLR_PGTO from 30.00
        /// to 0 afterwards leaves 30.00 here. A field added to the class must be added both here
        /// and in the constructor, or copies will not carry it.
        /// </summary>
        public void Assign(DETALHEPAGAMENTOCUPOM tb)
        {

            this.DETP_FILIAL = tb.DETP_FILIAL;
            this.DETP_DATA = tb.DETP_DATA;
            this.DETP_NR_PDV = tb.DETP_NR_PDV;
            this.DETP_NR_CUPOM = tb.DETP_NR_CUPOM;
            this.DETP_SEQ = tb.DETP_SEQ;
            this.DETP_COD_PGTO = tb.DETP_COD_PGTO;
            this.DETP_DESCR_PGTO = tb.DETP_DESCR_PGTO;
            this.DETP_VLR_PGTO = tb.DETP_VLR_PGTO;
            this.DETP_NRO_CTA_BANCO = tb.DETP_NRO_CTA_BANCO;
            this.DETP_COD_VALE = tb.DETP_COD_VALE;
            this.DETP_VLR_VALE = tb.DETP_VLR_VALE;
            this.DETP_CANCELADO = tb.DETP_CANCELADO;
            this.DETP_DOC_COFRE = tb.DETP_DOC_COFRE;
            this.DETP_VLR_PGTO_ALT = tb.DETP_VLR_PGTO_ALT;
            this.DETP_USUA_ALT = tb.DETP_USUA_ALT;
            this.DETP_DATA_ALT = tb.DETP_DATA_ALT;
            this.DETP_TEF_PROD = tb.DETP_TEF_PROD;
            this.DETP_TEF_BIN = tb.DETP_TEF_BIN;
            this.DETP_TEF_COD = tb.DETP_TEF_COD;
            this.DETP_TEF_AUT = tb.DETP_TEF_AUT;
            this.DETP_TEF_NSU = tb.DETP_TEF_NSU;
            this.DETP_TEF_PARCELA = tb.DETP_TEF_PARCELA;
            this.DETP_CHQ_BANCO = tb.DETP_CHQ_BANCO;
            this.DETP_CHQ_AGENCIA = tb.DETP_CHQ_AGENCIA;
            this.DETP_CHQ_CONTA = tb.DETP_CHQ_CONTA;
            this.DETP_CHQ_NUMERO = tb.DETP_CHQ_NUMERO;
            this.DETP_CHQ_SERIE = tb.DETP_CHQ_SERIE;
            this.DETP_CHQ_CPF = tb.DETP_CHQ_CPF;
            this.DETP_CHQ_VENCIMENTO = tb.DETP_CHQ_VENCIMENTO;
            this.DETP_JUROS = tb.DETP_JUROS;
            this.DETP_ENCARGOS = tb.DETP_ENCARGOS;
                
        }


    }
}
