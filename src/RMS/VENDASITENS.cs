/*
 * Holds one item-sales row (store, date, barcode, item code, quantity and total value) as
 * properties over private fields. Nothing is validated or derived, so no unit price is computed
 * from these values. Assign copies another row field by field.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    public class VENDASITENS
    {
        private Int32 pdv_filial;
        private String pdv_data;
        private String pdv_ean;
        private Int32 pdv_cod_item;
        private Decimal pdv_quantidade;
        private Decimal pdv_vlr_total;

        public VENDASITENS()
        {
            PDV_FILIAL = 0;
            // Date and barcode are text that defaults to an empty string; keeping the barcode as
            // text preserves leading zeros.
            PDV_DATA = "";
            PDV_EAN = "";
            PDV_COD_ITEM = 0;
            PDV_QUANTIDADE = Decimal.Zero;
            PDV_VLR_TOTAL = Decimal.Zero; 
        }

        public Int32 PDV_FILIAL
        {
            get { return pdv_filial; }
            set { pdv_filial = value; }
        }

        public String PDV_DATA
        {
            get { return pdv_data; }
            set { pdv_data = value; }
        }

        public String PDV_EAN
        {
            get { return pdv_ean; }
            set { pdv_ean = value; }
        }

        public Int32 PDV_COD_ITEM
        {
            get { return pdv_cod_item; }
            set { pdv_cod_item = value; }
        }

        /// <summary>
        /// Quantity is Decimal, so fractional quantities such as 1.25 are held exactly.
        /// </summary>
        public Decimal PDV_QUANTIDADE
        {
            get { return pdv_quantidade; }
            set { pdv_quantidade = value; }
        }

        public Decimal PDV_VLR_TOTAL
        {
            get { return pdv_vlr_total; }
            set { pdv_vlr_total = value; }
        }

        public void Assign(VENDASITENS tb)
        {
            PDV_FILIAL = tb.PDV_FILIAL;
            PDV_DATA = tb.PDV_DATA;
            PDV_EAN = tb.PDV_EAN;
            PDV_COD_ITEM = tb.PDV_COD_ITEM;
            PDV_QUANTIDADE = tb.PDV_QUANTIDADE;
            PDV_VLR_TOTAL = tb.PDV_VLR_TOTAL; 
        }
    }
}
