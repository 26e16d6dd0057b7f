/*
 * Stand-in para Draberix.Framework.Core (assembly do fornecedor, ausente): conversão dos valores
 * das células do Excel em texto e em decimal com casas e regra de arredondamento.
 */
using System;
using Draberix.Class;

namespace Draberix.Framework.Core
{
    public enum RoundingRule
    {
        Arredondar,
        Truncar,
        AwayFromZero
    }

    public static class ConvertType
    {
        /// <summary>O valor como texto, "" quando nulo.</summary>
        public static string ToString(object valor)
        {
            return ConvertValue.ToString(valor);
        }

        /// <summary>O valor (0 quando vazio ou inválido) com as casas pedidas, truncado ou arredondado.</summary>
        public static decimal ToDecimal(object valor, int casas, RoundingRule regra)
        {
            decimal v = ConvertValue.ToDecimal(valor);
            if (regra == RoundingRule.Truncar)
            {
                decimal fator = (decimal)Math.Pow(10, casas);
                return Math.Truncate(v * fator) / fator;
            }
            return Math.Round(v, casas, MidpointRounding.AwayFromZero);
        }
    }
}
