/*
 * Holds one tax-total row for a store, date and register (a tax code, a second code, rate,
 * calculation base and tax amount) as properties over private fields. The amount is stored as
 * given and never computed from rate and base, so a caller must keep the three consistent. Assign
 * copies another row property by property.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    public class TRIBUTACOES
    {
        private Int32 pdvtb_filial;
        private String pdvtb_data;
        private Int32 pdvtb_caixa;
        private String pdvtb_cod_trb;
        private String pdvtb_cod_int;
        private Decimal pdvtb_aliquota;
        private Decimal pdvtb_base_calc;
        private Decimal pdvtb_imposto;

        public TRIBUTACOES()
        {
            PDVTB_FILIAL = 0;
            PDVTB_DATA = "";
            PDVTB_CAIXA = 0;
            PDVTB_COD_TRB = "";
            PDVTB_COD_INT = "";
            // Rate, base and amount start at zero, so an untouched row reports no tax.
            PDVTB_ALIQUOTA = Decimal.Zero;
            PDVTB_BASE_CALC = Decimal.Zero;
            PDVTB_IMPOSTO = Decimal.Zero;
        }

        public Int32 PDVTB_FILIAL
        {
            get { return pdvtb_filial; }
            set { pdvtb_filial = value;}
        }

        public String PDVTB_DATA
        {
            get { return pdvtb_data; }
            set { pdvtb_data = value; }
        }

        public Int32 PDVTB_CAIXA
        {
            get { return pdvtb_caixa; }
            set { pdvtb_caixa = value; }
        }

        public String PDVTB_COD_TRB
        {
            get { return pdvtb_cod_trb; }
            set { pdvtb_cod_trb = value; }
        }

        public String PDVTB_COD_INT
        {
            get { return pdvtb_cod_int; }
            set { pdvtb_cod_int = value; }
        }

        public Decimal PDVTB_ALIQUOTA
        {
            get { return pdvtb_aliquota; }
            set { pdvtb_aliquota = value; }
        }

        public Decimal PDVTB_BASE_CALC
        {
            get { return pdvtb_base_calc; }
            set { pdvtb_base_calc = value; }
        }

        public Decimal PDVTB_IMPOSTO
        {
            get { return pdvtb_imposto; }
            set { pdvtb_imposto = value; }
        }

        /// <summary>
        /// A null tb throws NullReferenceException on the first read, before this row changes.
        /// </summary>
        public void Assign(TRIBUTACOES tb)
        {
            PDVTB_FILIAL = tb.PDVTB_FILIAL;
            PDVTB_DATA = tb.PDVTB_DATA;
            PDVTB_CAIXA = tb.PDVTB_CAIXA;
            PDVTB_COD_TRB = tb.PDVTB_COD_TRB;
            PDVTB_COD_INT = tb.PDVTB_COD_INT;
            PDVTB_ALIQUOTA = tb.PDVTB_ALIQUOTA;
            PDVTB_BASE_CALC = tb.PDVTB_BASE_CALC;
            PDVTB_IMPOSTO = tb.PDVTB_IMPOSTO;
        }
    }
}
