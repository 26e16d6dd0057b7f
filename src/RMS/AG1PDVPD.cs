using System;
using System.Windows.Forms;

using Draberix.Sql_Assistant;
using Draberix.Solus;
/*
	CREATE TABLE [AG1PDVPD] (
		[PDV_FILIAL]             INTEGER             NULL ,
		[PDV_CODIGO_EAN13]       VARCHAR(13)         NULL ,
		[PDV_ITEM]               INTEGER             NULL ,
		[PDV_SECAO]              INTEGER             NULL ,
		[PDV_GRUPO]              INTEGER             NULL ,
		[PDV_SUBGRUPO]           INTEGER             NULL ,
		[PDV_COD_FOR]            INTEGER             NULL ,
		[PDV_NOME_FOR]           VARCHAR(30)         NULL ,
		[PDV_DESCRICAO]          VARCHAR(50)         NULL ,
		[PDV_DESC_REDUZ]         VARCHAR(20)         NULL ,
		[PDV_DESC_SECAO]         VARCHAR(20)         NULL ,
		[PDV_DESC_GRUPO]         VARCHAR(20)         NULL ,
		[PDV_DESC_SUBGRUPO]      VARCHAR(20)         NULL ,
		[PDV_MARCA_PROD]         VARCHAR(20)         NULL ,
		[PDV_TPO_EMB_VENDA]      VARCHAR(5)          NULL ,
		[PDV_EMB_VENDA]          INTEGER             NULL ,
		[PDV_GRAMATURA]          FLOAT(22)           NULL ,
		[PDV_TIPO_GRM]           CHAR(1)             NULL ,
		[PDV_CUSTO]              NUMERIC(10,)        NULL ,
		[PDV_PRECO_NORMAL]       NUMERIC(10,)        NULL ,
		[PDV_PRECO_NORMAL_DTA]   VARCHAR(8)          NULL ,
		[PDV_OFERTA_INI]         VARCHAR(8)          NULL ,
		[PDV_OFERTA_FIM]         VARCHAR(8)          NULL ,
		[PDV_OFERTA_PRECO]       NUMERIC(12,)        NULL ,
		[PDV_SIT_TRIBUT]         SMALLINT            NULL ,
		[PDV_TRIBUT]             NUMERIC(12,)        NULL ,
		[PDV_REDUCAO]            NUMERIC(12,)        NULL ,
		[PDV_R_PDV]              CHAR(1)             NULL ,
		[PDV_T_PDV]              CHAR(1)             NULL ,
		[PDV_T_ECF]              CHAR(1)             NULL ,
		[PDV_PERC_SUBST]         NUMERIC(12,)        NULL ,
		[PDV_PIS_COFINS]         SMALLINT            NULL ,
		[PDV_EMI_ETIQUETA]       CHAR(1)             NULL ,
		[PDV_DTA_ALTERACAO]      VARCHAR(10)         NULL ,
		[PDV_MULTIPLA_EMB]       CHAR(1)             NULL ,
		[PDV_PESADO_PDV]         CHAR(1)             NULL ,
		[PDV_TIPO_PROD]          INTEGER             NULL ,
		[PDV_FLAG]               CHAR(1)             NULL 
	)
*/
namespace Draberix.Arquivos.RMS
{
    ///////////////////////////////////////////////////////////////////////////
    public struct AG1PDVPD
    {
        public static Int32 PDV_FILIAL;
        public static String PDV_CODIGO_EAN13;
        public static Int32 PDV_ITEM;
        public static Int32 PDV_SECAO;
        public static Int32 PDV_GRUPO;
        public static Int32 PDV_SUBGRUPO;
        public static Int32 PDV_COD_FOR;
        public static String PDV_NOME_FOR;
        public static String PDV_DESCRICAO;
        public static String PDV_DESC_REDUZ;
        public static String PDV_DESC_SECAO;
        public static String PDV_DESC_GRUPO;
        public static String PDV_DESC_SUBGRUPO;
        public static String PDV_MARCA_PROD;
        public static String PDV_TPO_EMB_VENDA;
        public static Int32 PDV_EMB_VENDA;
        public static Decimal PDV_GRAMATURA;
        public static String PDV_TIPO_GRM;
        public static Decimal PDV_CUSTO;
        public static Decimal PDV_PRECO_NORMAL;
        public static String PDV_PRECO_NORMAL_DTA;
        public static String PDV_OFERTA_INI;
        public static String PDV_OFERTA_FIM;
        public static Decimal PDV_OFERTA_PRECO;
        public static Int32 PDV_SIT_TRIBUT;
        public static Decimal PDV_TRIBUT;
        public static Decimal PDV_REDUCAO;
        public static String PDV_R_PDV;
        public static String PDV_T_PDV;
        public static String PDV_T_ECF;
        public static Decimal PDV_PERC_SUBST;
        public static Int32 PDV_PIS_COFINS;
        public static String PDV_EMI_ETIQUETA;
        public static String PDV_DTA_ALTERACAO;
        public static String PDV_MULTIPLA_EMB;
        public static String PDV_PESADO_PDV;
        public static Int32 PDV_TIPO_PROD;
        public static String PDV_FLAG;
    };
}
