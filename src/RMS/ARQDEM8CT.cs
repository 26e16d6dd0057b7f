/*
 * Declares three plain records for register data: operator takings, cash withdrawals and
 * card-range entries. They use public fields and have no logic beyond defaults and copying. They
 * sit in the Draberix.Arquivos.RMS namespace, the same as the other record classes, so callers
 * find them there. Each Assign copies every field from another instance of the same class.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    public class SAIDAOPERADOR
    {
        public Int32 IOPE_LOJA;
        /// <summary>
        /// Unlike the string dates in the other record classes, this date is an Int32 that defaults
        /// to zero, so whatever numeric encoding the caller uses is stored as is.
        /// </summary>
        public Int32 IOPE_DATA;
        public Int32 IOPE_CAIXA;
        public Int32 IOPE_OPERADOR;
        public Int32 IOPE_FINALIZADORA;
        public Decimal IOPE_VENDA;
        public Decimal IOPE_TROCO;

        public SAIDAOPERADOR()
        {
            IOPE_LOJA = 0;
            IOPE_DATA = 0;
            IOPE_CAIXA = 0;
            IOPE_OPERADOR = 0;
            IOPE_FINALIZADORA = 0;
            IOPE_VENDA = 0;
            IOPE_TROCO = 0;
        }

        public void Assign(SAIDAOPERADOR tb)
        {
            IOPE_LOJA = tb.IOPE_LOJA;
            IOPE_DATA = tb.IOPE_DATA;
            IOPE_CAIXA = tb.IOPE_CAIXA;
            IOPE_OPERADOR = tb.IOPE_OPERADOR;
            IOPE_FINALIZADORA = tb.IOPE_FINALIZADORA;
            IOPE_VENDA = tb.IOPE_VENDA;
            IOPE_TROCO = tb.IOPE_TROCO;
        }
    }

    /// <summary>
    /// Cash withdrawal record in which SANG_DATA and SANG_HORA are Int32 values, while
    /// SANG_DATA_ALT, SANG_DT1 and SANG_DT2 are DateTime.
    /// </summary>
    public class SANGRIACAIXA
    {
        public Int32 SANG_LOJA;
        public Int32 SANG_DATA;
        public Int32 SANG_ECF;
        public Int32 SANG_TIPO;
        public Int32 SANG_SEQUENCIA;
        public Int32 SANG_FINALIZA;
        public Int32 SANG_CUPOM;
        public Int32 SANG_OPERADOR;
        public Int32 SANG_TURNO;
        public Int32 SANG_FISCAL;
        public Int32 SANG_HORA;
        public Decimal SANG_VALORI;
        public Decimal SANG_VALATU;
        public String SANG_USUA_ALT;
        public DateTime SANG_DATA_ALT;
        public DateTime SANG_DT1;
        public DateTime SANG_DT2;
        public String SANG_CH1;
        public String SANG_CH2;
        public Int32 SANG_NB1;
        public Int32 SANG_NB2;
        public Int32 SANG_NB3;
        public Int32 SANG_NB4;
        public Int32 SANG_NB5;

        public SANGRIACAIXA()
        {
            SANG_LOJA = 0;
            SANG_DATA = 0;
            SANG_ECF = 0;
            SANG_TIPO = 0;
            SANG_SEQUENCIA = 0;
            SANG_FINALIZA = 0;
            SANG_CUPOM = 0;
            SANG_OPERADOR = 0;
            SANG_TURNO = 0;
            SANG_FISCAL = 0;
            SANG_HORA = 0;
            SANG_VALORI = 0;
            SANG_VALATU = 0;
            SANG_USUA_ALT = "";
            // DateTime cannot be null, so these start at DateTime.MinValue; code reading the
            // record must compare against MinValue to tell an unset date from a real one.
            SANG_DATA_ALT = DateTime.MinValue;
            SANG_DT1 = DateTime.MinValue;
            SANG_DT2 = DateTime.MinValue;
            SANG_CH1 = "";
            SANG_CH2 = "";
            SANG_NB1 = 0;
            SANG_NB2 = 0;
            SANG_NB3 = 0;
            SANG_NB4 = 0;
            SANG_NB5 = 0;
        }

        /// <summary>
        /// Copies all 24 fields. A new field must be added here and in the constructor, or a copy
        /// will silently keep the target's old value for it.
        /// </summary>
        public void Assign(SANGRIACAIXA tb)
        {
            SANG_LOJA = tb.SANG_LOJA;
            SANG_DATA = tb.SANG_DATA;
            SANG_ECF = tb.SANG_ECF;
            SANG_TIPO = tb.SANG_TIPO;
            SANG_SEQUENCIA = tb.SANG_SEQUENCIA;
            SANG_FINALIZA = tb.SANG_FINALIZA;
            SANG_CUPOM = tb.SANG_CUPOM;
            SANG_OPERADOR = tb.SANG_OPERADOR;
            SANG_TURNO = tb.SANG_TURNO;
            SANG_FISCAL = tb.SANG_FISCAL;
            SANG_HORA = tb.SANG_HORA;
            SANG_VALORI = tb.SANG_VALORI;
            SANG_VALATU = tb.SANG_VALATU;
            SANG_USUA_ALT = tb.SANG_USUA_ALT;
            SANG_DATA_ALT = tb.SANG_DATA_ALT;
            SANG_DT1 = tb.SANG_DT1;
            SANG_DT2 = tb.SANG_DT2;
            SANG_CH1 = tb.SANG_CH1;
            SANG_CH2 = tb.SANG_CH2;
            SANG_NB1 = tb.SANG_NB1;
            SANG_NB2 = tb.SANG_NB2;
            SANG_NB3 = tb.SANG_NB3;
            SANG_NB4 = tb.SANG_NB4;
            SANG_NB5 = tb.SANG_NB5;
        }
    }

    /// <summary>
    /// Card-range record holding only integers, all zero by default. No field is checked, so a zero
    /// value cannot be told apart from one never set.
    /// </summary>
    public class BINCOFRE
    {
        public Int32 ZBIN_LOJA;
        public Int32 ZBIN_FINALIZA;
        public Int32 ZBIN_ADM;
        public Int32 ZBIN_BIN;
        public Int32 ZBIN_PARCELA;
        public Int32 ZBIN_DOCUMENTO;

        public BINCOFRE()
        {
            ZBIN_LOJA = 0;
            ZBIN_FINALIZA = 0;
            ZBIN_ADM = 0;
            ZBIN_BIN = 0;
            ZBIN_PARCELA = 0;
            ZBIN_DOCUMENTO = 0;
        }

        /// <summary>
        /// A null tb throws NullReferenceException before any field of this record changes.
        /// </summary>
        public void Assign(BINCOFRE tb)
        {
            ZBIN_LOJA = tb.ZBIN_LOJA;
            ZBIN_FINALIZA = tb.ZBIN_FINALIZA;
            ZBIN_ADM = tb.ZBIN_ADM;
            ZBIN_BIN = tb.ZBIN_BIN;
            ZBIN_PARCELA = tb.ZBIN_PARCELA;
            ZBIN_DOCUMENTO = tb.ZBIN_DOCUMENTO;
        }
    }
}
