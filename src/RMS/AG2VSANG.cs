using System;
using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG2VSANG] (
		[SANG_LOJA]         INTEGER              NULL ,
		[SANG_DATA]         INTEGER              NULL ,
		[SANG_ECF]          INTEGER              NULL ,
		[SANG_TIPO]         INTEGER              NULL ,
		[SANG_SEQUENCIA]    INTEGER              NULL ,
		[SANG_FINALIZA]     INTEGER              NULL ,
		[SANG_CUPOM]        INTEGER              NULL ,
		[SANG_OPERADOR]     INTEGER              NULL ,
		[SANG_TURNO]        INTEGER              NULL ,
		[SANG_FISCAL]       INTEGER              NULL ,
		[SANG_HORA]         INTEGER              NULL ,
		[SANG_DT1]          NUMERIC(8, 0)        NULL ,
		[SANG_DT2]          NUMERIC(8, 0)        NULL ,
		[SANG_CH1]          VARCHAR(20)          NULL ,
		[SANG_CH2]          VARCHAR(20)          NULL ,
		[SANG_NB1]          SMALLINT             NULL ,
		[SANG_NB2]          SMALLINT             NULL ,
		[SANG_NB3]          SMALLINT             NULL ,
		[SANG_NB4]          SMALLINT             NULL ,
		[SANG_NB5]          SMALLINT             NULL ,
		[SANG_USUA_ALT]     VARCHAR(25)          NULL ,
		[SANG_DATA_ALT]     DATETIME             NULL ,
		[SANG_VALORI]       NUMERIC(12,)         NULL ,
		[SANG_VALATU]       NUMERIC(12,)         NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    public struct AG2VSANG
    {
        public int SANG_LOJA;
        public int SANG_DATA;
        public int SANG_ECF;
        public int SANG_TIPO;
        public int SANG_SEQUENCIA;
        public int SANG_FINALIZA;
        public int SANG_CUPOM;
        public int SANG_OPERADOR;
        public int SANG_TURNO;
        public int SANG_FISCAL;
        public int SANG_HORA;
        public decimal SANG_VALORI;
        public decimal SANG_VALATU;
        public string SANG_USUA_ALT;
        public DateTime SANG_DATA_ALT;
        public DateTime SANG_DT1;
        public DateTime SANG_DT2;
        public string SANG_CH1;
        public string SANG_CH2;
        public int SANG_NB1;
        public int SANG_NB2;
        public int SANG_NB3;
        public int SANG_NB4;
        public int SANG_NB5;
    }
}
