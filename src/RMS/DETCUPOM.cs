using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [DETCUPOM] (
		[DET_FILIAL]        INTEGER             NULL ,
		[DET_DATA]          INTEGER             NULL ,
		[DET_NR_PDV]        INTEGER             NULL ,
		[DET_NR_CUPOM]      INTEGER             NULL ,
		[DET_SEQ]           INTEGER             NULL ,
		[DET_EAN]           VARCHAR(14)         NULL ,
		[DET_QTDE]          NUMERIC(10,3)       NULL ,
		[DET_PRECO]         NUMERIC(10,3)       NULL ,
		[DET_DESCONTO]      NUMERIC(12,)        NULL ,
		[DET_TOTAL]         NUMERIC(12,)        NULL ,
		[DET_DEVOLUCAO]     CHAR(1)             NULL ,
		[DET_CANCELADO]     CHAR(1)             NULL ,
		[DET_CUPOM_CANC]    INTEGER             NULL ,
		[DET_PROCESSADO]    CHAR(1)             NULL ,
		[DET_PERC_ICMS]     NUMERIC(12,)        NULL ,
		[DET_VLR_ICMS]      NUMERIC(12,)        NULL ,
		[DET_COD_ITEM]      INTEGER             NULL ,
		[DET_TIPO_DESC]     CHAR(1)             NULL ,
		[DET_T_PDV]         CHAR(2)             NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    ///////////////////////////////////////////////////////////////////////////
    public struct DETCUPOM
    {
        public int DET_FILIAL;
        public int DET_DATA;
        public int DET_NR_PDV;
        public int DET_NR_CUPOM;
        public int DET_SEQ;
        public string DET_EAN;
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
    }

}
