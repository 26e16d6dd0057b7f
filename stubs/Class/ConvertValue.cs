/*
 * Stand-in para Draberix.Class (assembly do fornecedor, ausente): conversões de valores de
 * células e textos (nulo vira 0, "" ou DateTime.MinValue; textos em pt-BR), extensões de texto
 * usadas nas montagens de SQL e uma cifra reversível (Criptografy).
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace Draberix.Class
{
    public static class ConvertValue
    {
        private static readonly CultureInfo ptBR = new CultureInfo("pt-BR");

        private static object celula(string coluna, int linha, DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0) return null;
            DataTable t = ds.Tables[0];
            if (linha < 0 || linha >= t.Rows.Count || !t.Columns.Contains(coluna)) return null;
            return t.Rows[linha][coluna];
        }

        public static string ToString(object valor)
        {
            if (valor == null || valor == DBNull.Value) return "";
            if (valor is DateTime) return ((DateTime)valor).ToString(ptBR);
            if (valor is TimeSpan) return ((TimeSpan)valor).ToString(@"hh\:mm\:ss");
            return Convert.ToString(valor, ptBR);
        }

        public static string ToString(string coluna, DataSet ds) { return ToString(coluna, 0, ds); }

        public static string ToString(string coluna, int linha, DataSet ds) { return ToString(celula(coluna, linha, ds)); }

        /// <summary>Completa o texto até o tamanho; Right alinha à direita (preenche à esquerda).</summary>
        public static string ToString(string valor, int tamanho, char preenchimento, HorizontalAlignment alinhamento)
        {
            valor = valor ?? "";
            return alinhamento == HorizontalAlignment.Right ? valor.PadLeft(tamanho, preenchimento) : valor.PadRight(tamanho, preenchimento);
        }

        public static int ToInt(object valor)
        {
            if (valor == null || valor == DBNull.Value) return 0;
            if (valor is bool) return (bool)valor ? 1 : 0;
            if (valor is string)
            {
                int i;
                if (int.TryParse(((string)valor).Trim(), NumberStyles.Integer, ptBR, out i)) return i;
                decimal d = ToDecimal(valor);
                return d >= int.MinValue && d <= int.MaxValue ? (int)d : 0;
            }
            try { return Convert.ToInt32(valor, ptBR); }
            catch (Exception) { return 0; }
        }

        public static int ToInt(string coluna, DataSet ds) { return ToInt(coluna, 0, ds); }

        public static int ToInt(string coluna, int linha, DataSet ds) { return ToInt(celula(coluna, linha, ds)); }

        public static decimal ToDecimal(object valor)
        {
            if (valor == null || valor == DBNull.Value) return 0;
            if (valor is string)
            {
                decimal d;
                string s = ((string)valor).Trim();
                if (decimal.TryParse(s, NumberStyles.Number, ptBR, out d)) return d;
                if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d)) return d;
                return 0;
            }
            try { return Convert.ToDecimal(valor, ptBR); }
            catch (Exception) { return 0; }
        }

        public static decimal ToDecimal(string coluna, DataSet ds) { return ToDecimal(coluna, 0, ds); }

        public static decimal ToDecimal(string coluna, int linha, DataSet ds) { return ToDecimal(celula(coluna, linha, ds)); }

        /// <summary>O valor arredondado em casas decimais.</summary>
        public static decimal ToDecimal(object valor, enmCalcType calculo, int casas)
        {
            return Math.Round(ToDecimal(valor), casas, MidpointRounding.AwayFromZero);
        }

        public static DateTime ToDateTime(object valor)
        {
            if (valor == null || valor == DBNull.Value) return DateTime.MinValue;
            if (valor is DateTime) return (DateTime)valor;
            if (valor is TimeSpan) return DateTime.MinValue.Add((TimeSpan)valor);
            DateTime d;
            if (DateTime.TryParse(Convert.ToString(valor, ptBR), ptBR, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParse(Convert.ToString(valor, ptBR), CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.MinValue;
        }

        public static DateTime ToDateTime(string coluna, DataSet ds) { return ToDateTime(coluna, 0, ds); }

        public static DateTime ToDateTime(string coluna, int linha, DataSet ds) { return ToDateTime(celula(coluna, linha, ds)); }

        /// <summary>"S", "1" e "true" são verdadeiros.</summary>
        public static bool ToBool(string coluna, int linha, DataSet ds)
        {
            object v = celula(coluna, linha, ds);
            if (v is bool) return (bool)v;
            string s = ToString(v).Trim().ToUpperInvariant();
            return s == "S" || s == "1" || s == "TRUE";
        }
    }

    public enum enmCalcType
    {
        cCalc
    }

    public static class StringExtensions
    {
        /// <summary>O texto como literal SQL entre aspas simples.</summary>
        public static string ToQuoted(this string s)
        {
            return "'" + (s ?? "").Replace("'", "''") + "'";
        }

        public static string GetLeft(this string s, int tamanho)
        {
            s = s ?? "";
            return s.Length <= tamanho ? s : s.Substring(0, tamanho);
        }

        public static string AsString(this object o)
        {
            return ConvertValue.ToString(o);
        }
    }
}
