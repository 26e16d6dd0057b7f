/*
 * Two byte-backed enumerations for the RMS namespace. enmTabelasRMS is internal and numbers twelve
 * of the RMS table structs from 0 to 11. enmTipoDadosRMS numbers data kinds from 0 to 17. The two
 * numberings are independent, so casting a value from one to the other does not match names.
 */
namespace Draberix.Arquivos.RMS
{
    ///////////////////////////////////////////////////////////////////////////
    internal enum enmTabelasRMS : byte
    {
        AG1PDVOP = 0,
        AG1PDVPD = 1,
        AG1PDVRE = 2,
        AG1PDVVI = 3,
        AG1PDVOC = 4,
        CAPCUPOM = 5,
        DETCUPOM = 6,
        DETCUPOMP1 = 7,
        DETCUPOMT1 = 8,
        AG2VSANG = 9,
        AG1VIOPE = 10,
        AG2VZBIN = 11
    }

    ///////////////////////////////////////////////////////////////////////////
    public enum enmTipoDadosRMS : byte
    {
        PRODUTOS = 0,
        GENEROS = 1,
        GRUPOS = 2,
        SUBGRUPO = 3,
        PROMOCOES = 4,
        RECEITA = 5,
        FORNECEDORES = 6,
        OPERADORES = 7,
        RELATORIO_CAIXA = 8,
        TRIBUTACAO = 9,
        VENDA_ITENS = 10,
        CAPACUPOM = 11,
        DETALHECUPOM = 12,
        DETALHECUPOMP1 = 13,
        DETALHECUPOMT1 = 14,
        SANGRIACAIXA = 15,
        SAIDAOPERADOR = 16,
        COFRE = 17
    }
}
