using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [CAPCUPOM] (
		[CAP_FILIAL]            INTEGER             NULL ,
		[CAP_DATA]              INTEGER             NULL ,
		[CAP_NR_PDV]            INTEGER             NULL ,
		[CAP_NR_CUPOM]          INTEGER             NULL ,
		[CAP_IDENT_CLIENTE]     CHAR(1)             NULL ,
		[CAP_COD_CLIENTE]       INTEGER             NULL ,
		[CAP_DATA_TRANSACAO]    INTEGER             NULL ,
		[CAP_HORA_TRANSACAO]    INTEGER             NULL ,
		[CAP_COD_OPERADOR]      INTEGER             NULL ,
		[CAP_TIPO_TRANSACAO]    CHAR(10)            NULL ,
		[CAP_VLR_CUPOM]         NUMERIC(12,)        NULL ,
		[CAP_NRO_DOC]           INTEGER             NULL ,
		[CAP_ID_FISCAL]         CHAR(1)             NULL ,
		[CAP_CANCELADO]         CHAR(1)             NULL ,
		[CAP_PROCESSADO]        CHAR(1)             NULL ,
		[CAP_ORG_DOC]           CHAR(1)             NULL ,
		[CAP_TURNO]             INTEGER             NULL ,
		[CAP_VLR_CUPOM_ALT]     NUMERIC(12,)        NULL ,
		[CAP_USUA_ALT]          CHAR(10)            NULL ,
		[CAP_GT_INICIAL]        NUMERIC(12,)        NULL ,
		[CAP_GT_FINAL]          NUMERIC(12,)        NULL ,
		[CAP_NR_COO]            INTEGER             NULL ,
		[CAP_NF_CONJUGADA]      CHAR(1)             NULL ,
		[CAP_FIS_JUR]           CHAR(1)             NULL ,
		[CAP_CNPJ_CPF]          NUMERIC(18, 0)      NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    ///////////////////////////////////////////////////////////////////////////
    public struct CAPCUPOM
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
    }
}
