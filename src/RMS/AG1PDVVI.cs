using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG1PDVVI] (
		[PDV_FILIAL]           INTEGER             NULL ,
		[PDV_DATA]             VARCHAR(10)         NULL ,
		[PDV_EAN]              VARCHAR(13)         NULL ,
		[PDV_COD_ITEM]         INTEGER             NULL ,
		[PDV_QUANTIDADE]       NUMERIC(10,3)       NULL ,
		[PDV_VLR_TOTAL]        NUMERIC(12,)        NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    public struct AG1PDVVI
    {
        public int PDV_FILIAL;
        public string PDV_DATA;
        public string PDV_EAN;
        public int PDV_COD_ITEM;
        public decimal PDV_QUANTIDADE;
        public decimal PDV_VLR_TOTAL;
    }
}
