using System;
using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [DETCUPOMP1] (
		[DETP_FILIAL]             INTEGER             NULL ,
		[DETP_DATA]               INTEGER             NULL ,
		[DETP_NR_PDV]             INTEGER             NULL ,
		[DETP_NR_CUPOM]           INTEGER             NULL ,
		[DETP_SEQ]                INTEGER             NULL ,
		[DETP_COD_PGTO]           INTEGER             NULL ,
		[DETP_DESCR_PGTO]         VARCHAR(30)         NULL ,
		[DETP_VLR_PGTO]           NUMERIC(12,)        NULL ,
		[DETP_CANCELADO]          CHAR(1)             NULL ,
		[DETP_COD_VALE]           VARCHAR(40)         NULL ,
		[DETP_VLR_VALE]           NUMERIC(12,)        NULL ,
		[DETP_NRO_CTA_BANCO]      VARCHAR(10)         NULL ,
		[DETP_CHQ_BANCO]          SMALLINT            NULL ,
		[DETP_CHQ_AGENCIA]        SMALLINT            NULL ,
		[DETP_CHQ_CONTA]          INTEGER             NULL ,
		[DETP_CHQ_NUMERO]         INTEGER             NULL ,
		[DETP_CHQ_SERIE]          VARCHAR(2)          NULL ,
		[DETP_CHQ_CPF]            NUMERIC(18, 0)      NULL ,
		[DETP_CHQ_VENCIMENTO]     NUMERIC(8, 0)       NULL ,
		[DETP_TEF_PROD]           VARCHAR(50)         NULL ,
		[DETP_TEF_BIN]            VARCHAR(20)         NULL ,
		[DETP_TEF_COD]            VARCHAR(2)          NULL ,
		[DETP_TEF_AUT]            VARCHAR(9)          NULL ,
		[DETP_TEF_NSU]            VARCHAR(9)          NULL ,
		[DETP_TEF_PARCELA]        SMALLINT            NULL ,
		[DETP_JUROS]              NUMERIC(12,)        NULL ,
		[DETP_ENCARGOS]           NUMERIC(12,)        NULL ,
		[DETP_USUA_ALT]           VARCHAR(10)         NULL ,
		[DETP_DATA_ALT]           DATETIME            NULL ,
		[DETP_VLR_PGTO_ALT]       NUMERIC(12,)        NULL ,
		[DETP_DOC_COFRE]          INTEGER             NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    ///////////////////////////////////////////////////////////////////////////
    public struct DETCUPOMP1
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
    }
}
