using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [DETCUPOMT1] (
		[DETT_FILIAL]         INTEGER             NULL ,
		[DETT_DATA]           INTEGER             NULL ,
		[DETT_NR_PDV]         INTEGER             NULL ,
		[DETT_NR_CUPOM]       INTEGER             NULL ,
		[DETT_SEQ]            INTEGER             NULL ,
		[DETT_COD_PGTO]       INTEGER             NULL ,
		[DETT_DESCR_PGTO]     VARCHAR(30)         NULL ,
		[DETT_VLR_TROCO]      NUMERIC(12,)        NULL ,
		[DETT_CANCELADO]      CHAR(1)             NULL ,
		[DETT_DOC_COFRE]      INTEGER             NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    ///////////////////////////////////////////////////////////////////////////
    public struct DETCUPOMT1
    {
        public int DETT_FILIAL;
        public int DETT_DATA;
        public int DETT_NR_PDV;
        public int DETT_NR_CUPOM;
        public int DETT_SEQ;
        public int DETT_COD_PGTO;
        public string DETT_DESCR_PGTO;
        public decimal DETT_VLR_TROCO;
        public string DETT_CANCELADO;
        public int DETT_DOC_COFRE;
    }
}
