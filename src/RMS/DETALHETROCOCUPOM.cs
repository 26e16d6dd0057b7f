/*
 * Defines a mutable record of ten public fields, with a constructor that gives every field a
 * non-null starting value and an Assign method that overwrites all fields from another record.
 */
namespace Draberix.Arquivos.RMS
{
    public class DETALHETROCOCUPOM
    {
        public int DETT_FILIAL;    // NUMERO
        public int DETT_DATA;    // NUMERO
        public int DETT_NR_PDV;    // NUMERO
        public int DETT_NR_CUPOM;    // NUMERO
        public int DETT_SEQ;    // NUMERO
        public int DETT_COD_PGTO;    // NUMERO
        public string DETT_DESCR_PGTO;    // TEXTO
        public decimal DETT_VLR_TROCO;    // NUMERO
        public string DETT_CANCELADO;    // TEXTO
        public int DETT_DOC_COFRE;    // NUMERO

        /// <summary>
        /// Strings start as empty rather than null, so a freshly built record can be read or copied
        /// without null checks on its text fields.
        /// </summary>
        public DETALHETROCOCUPOM()
        {
            DETT_FILIAL = 0;    // NUMERO
            DETT_DATA = 0;    // NUMERO
            DETT_NR_PDV = 0;    // NUMERO
            DETT_NR_CUPOM = 0;    // NUMERO
            DETT_SEQ = 0;    // NUMERO
            DETT_COD_PGTO = 0;    // NUMERO
            DETT_DESCR_PGTO = "";    // TEXTO
            DETT_VLR_TROCO = 0;    // NUMERO
            DETT_CANCELADO = "";    // TEXTO
            DETT_DOC_COFRE = 0;    // NUMERO
        }
        /// <summary>
        /// Copies each field one by one, so afterward both records hold equal values. A null tb
        /// throws NullReferenceException on the first assignment, before any field changes.
        /// </summary>
        public void Assign(DETALHETROCOCUPOM tb)
        {
            this.DETT_FILIAL=tb.DETT_FILIAL;    // NUMERO
            this.DETT_DATA=tb.DETT_DATA;    // NUMERO
            this.DETT_NR_PDV=tb.DETT_NR_PDV;    // NUMERO
            this.DETT_NR_CUPOM=tb.DETT_NR_CUPOM;    // NUMERO
            this.DETT_SEQ=tb.DETT_SEQ;    // NUMERO
            this.DETT_COD_PGTO=tb.DETT_COD_PGTO;    // NUMERO
            this.DETT_DESCR_PGTO=tb.DETT_DESCR_PGTO;    // TEXTO
            this.DETT_VLR_TROCO=tb.DETT_VLR_TROCO;    // NUMERO
            this.DETT_CANCELADO=tb.DETT_CANCELADO;    // TEXTO
            this.DETT_DOC_COFRE=tb.DETT_DOC_COFRE;    // NUMERO
        }
    }
}
