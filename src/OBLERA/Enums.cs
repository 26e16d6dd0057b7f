/*
 * Enumerations for the OBLERA namespace: a product status, a set of column positions, and a
 * company size.
 */
namespace Draberix.Arquivos.OBLERA
{
    ///////////////////////////////////////////////////////////////////////////
    public enum ProdutoExcelStats : int
    {
        /// <summary>
        /// Inexistente is 0, so an unset ProdutoExcelStats reads as Inexistente.
        /// </summary>
        Inexistente = 0,
        Associacao = 1,
        Existente = 2,
        Atualizado = 3
    }

    ///////////////////////////////////////////////////////////////////////////
    public enum enmColunas : int
    {
        /// <summary>
        /// Values run from 0 to 20 with no gaps, so they work as zero-based column indexes.
        /// Inserting a member in the middle would shift every later index.
        /// </summary>
        Artigo = 0,
        Nome = 1,
        Marca = 2,
        Formato = 3,
        EAN = 4,
        SECO = 5,
        CMMD = 6,
        FLV = 7,
        LIQUIDOS = 8,
        Custo = 9,
        Miolo = 10,
        Capa = 11,
        Destaque = 12,
        Pequena = 13,
        Media = 14,
        Grande = 15,
        Fluxo = 16,
        Status = 17,
        PrecoVenda = 18,
        Promocao = 19,
        DiasPromocao = 20
    }

    ///////////////////////////////////////////////////////////////////////////
    public enum enmTipoEmpresa : int
    {
        /// <summary>
        /// Indefinido = 3 follows the three sizes. Pequena, Media and Grande also appear in
        /// enmColunas, as columns 13 to 15, in the same order.
        /// </summary>
        Pequena = 0,
        Media = 1,
        Grande = 2,
        Indefinido = 3
    }
}
