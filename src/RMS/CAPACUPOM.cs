/*
 * Holds one receipt header as 25 public fields of integer codes, decimal amounts and string flags,
 * with no validation of any value. The constructor sets every field to zero or an empty string,
 * and Assign overwrites every field from another header. A record can therefore be built blank and
 * filled in, or cloned from an existing one. FILIAL, DATA, NR_PDV and NR_CUPOM also lead the item
 * and payment records.
 */
namespace Draberix.Arquivos.RMS
{
    //Estrutura do Cupom

    public class CAPACUPOM
    {
         public int CAP_FILIAL;
         public int CAP_DATA;
         public int CAP_NR_PDV;
         public int CAP_NR_CUPOM;
         public string CAP_IDENT_CLIENTE;
         public int CAP_COD_CLIENTE;
         public int CAP_DATA_TRANSACAO;
         public int CAP_HORA_TRANSACAO;
         public int CAP_COD_OPERADOR;
         public string CAP_TIPO_TRANSACAO;
         public decimal CAP_VLR_CUPOM;
         public int CAP_NRO_DOC;
         public string CAP_ID_FISCAL;
         public string CAP_CANCELADO;
         public string CAP_PROCESSADO;
         public string CAP_ORG_DOC;
         public int CAP_TURNO;
         public decimal CAP_VLR_CUPOM_ALT;
         public string CAP_USUA_ALT;
         public decimal CAP_GT_INICIAL;
         public decimal CAP_GT_FINAL;
         public int CAP_NR_COO;
         public string CAP_NF_CONJUGADA;
         public string CAP_FIS_JUR;
         public long CAP_CNPJ_CPF;
        //Constructor
        
        public CAPACUPOM()
        {
            // Strings start as "" rather than null, so callers can read Length or compare them
            // without a null check; the numeric zeros match what the runtime would already set.
            CAP_FILIAL = 0;
            CAP_DATA = 0;
            CAP_NR_PDV = 0;
            CAP_NR_CUPOM = 0;
            CAP_IDENT_CLIENTE = "";
            CAP_COD_CLIENTE = 0;
            CAP_DATA_TRANSACAO = 0;
            CAP_HORA_TRANSACAO = 0;
            CAP_COD_OPERADOR = 0;
            CAP_TIPO_TRANSACAO = "";
            CAP_VLR_CUPOM = 0M;
            CAP_NRO_DOC = 0;
            CAP_ID_FISCAL = "";
            CAP_CANCELADO = "";
            CAP_PROCESSADO = "";
            CAP_ORG_DOC = "";
            CAP_TURNO = 0;
            // Plain 0 converts implicitly to decimal, giving the same zero as the 0M used above.
            CAP_VLR_CUPOM_ALT = 0;
            CAP_USUA_ALT = "";
            CAP_GT_INICIAL = 0;
            CAP_GT_FINAL = 0;
            CAP_NR_COO = 0;
            CAP_NF_CONJUGADA = "";
            CAP_FIS_JUR = "";
            CAP_CNPJ_CPF = 0;
        }

        /// <summary>
        /// Copies all 25 fields from tb, overwriting this instance; a null tb throws
        /// NullReferenceException. Every field is a value type or an immutable string, so the two
        /// records share no mutable state: if tb.CAP_VLR_CUPOM is 12.50 it stays 12.50 here after
        /// tb changes. A new field must be added both here and in the constructor.
        /// </summary>
        public void Assign(CAPACUPOM tb)
        {
            this.CAP_FILIAL = tb.CAP_FILIAL;
            this.CAP_DATA = tb.CAP_DATA;
            this.CAP_NR_PDV = tb.CAP_NR_PDV;
            this.CAP_NR_CUPOM = tb.CAP_NR_CUPOM;
            this.CAP_IDENT_CLIENTE = tb.CAP_IDENT_CLIENTE;
            this.CAP_COD_CLIENTE = tb.CAP_COD_CLIENTE;
            this.CAP_DATA_TRANSACAO = tb.CAP_DATA_TRANSACAO;
            this.CAP_HORA_TRANSACAO = tb.CAP_HORA_TRANSACAO;
            this.CAP_COD_OPERADOR = tb.CAP_COD_OPERADOR;
            this.CAP_TIPO_TRANSACAO = tb.CAP_TIPO_TRANSACAO;
            this.CAP_VLR_CUPOM = tb.CAP_VLR_CUPOM;
            this.CAP_NRO_DOC = tb.CAP_NRO_DOC;
            this.CAP_ID_FISCAL = tb.CAP_ID_FISCAL;
            this.CAP_CANCELADO = tb.CAP_CANCELADO;
            this.CAP_PROCESSADO = tb.CAP_PROCESSADO;
            this.CAP_ORG_DOC = tb.CAP_ORG_DOC;
            this.CAP_TURNO = tb.CAP_TURNO;
            this.CAP_VLR_CUPOM_ALT = tb.CAP_VLR_CUPOM_ALT;
            this.CAP_USUA_ALT = tb.CAP_USUA_ALT;
            this.CAP_GT_INICIAL = tb.CAP_GT_INICIAL;
            this.CAP_GT_FINAL = tb.CAP_GT_FINAL;
            this.CAP_NR_COO = tb.CAP_NR_COO;
            this.CAP_NF_CONJUGADA = tb.CAP_NF_CONJUGADA;
            this.CAP_FIS_JUR = tb.CAP_FIS_JUR;
            this.CAP_CNPJ_CPF = tb.CAP_CNPJ_CPF;
        }
    }
}
