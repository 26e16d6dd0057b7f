/*
 * Enumerations and one flag struct shared across the Arquivos namespace. Months are numbered 1 to
 * 12, the same numbering DateTime.Month uses, so (int)enmMeses.Março is 3. Register types take
 * values equal to the digits in their names. Other types are small codes starting at 0.
 */
namespace Draberix.Arquivos
{
    ///////////////////////////////////////////////////////////////////////////
    public enum enmMeses : int
    {
        /// <summary>
        /// Numbering starts at 1, so default(enmMeses) is 0, which names no month.
        /// </summary>
        Janeiro = 1,
        Fevereiro = 2,
        Março = 3,
        Abril = 4,
        Maio = 5,
        Junho = 6,
        Julho = 7,
        Agosto = 8,
        Setembro = 9,
        Outubro = 10,
        Novembro = 11,
        Dezembro = 12
    }

    ///////////////////////////////////////////////////////////////////////////
    public enum enmTipoDtAlterImportacao : byte
    {
        /// <summary>
        /// Backed by byte, so any added value must stay within 0 to 255.
        /// </summary>
        AUTOMATICA = 0,
        PERSONALIZADA = 1
    }

    ///////////////////////////////////////////////////////////////////////////
    public enum enmTipoNota : int
    {
        ENTRADA = 0,
        SAIDA = 1,
        ECF = 2
    }

    ///////////////////////////////////////////////////////////////////////////
    public enum enmTipoRegistro : int
    {
        R50 = 50,
        R51 = 51,
        R53 = 53,
        R54 = 54,
        R57 = 57,
        R60 = 60,
        R61 = 61,
        R75 = 75,
        /// <summary>
        /// GERAL = 99 lies outside the numbered series, so it cannot clash with a register value.
        /// </summary>
        GERAL = 99
    }

    ///////////////////////////////////////////////////////////////////////////
    public enum enmTipoVenda : int
    {
        NOTAFISCAL = 0,
        ECF = 1
    }

    ///////////////////////////////////////////////////////////////////////////
    public enum enmVersaoEFD : int
    {
        VRS100 = 0,
        VRS101 = 1,
        VRS102 = 2,
        VRS103 = 3
    }

    ///////////////////////////////////////////////////////////////////////////
    public struct stcRegSintegra
    {
        /// <summary>
        /// A new stcRegSintegra has every flag false.
        /// </summary>
        public bool R50;
        public bool R51;
        public bool R53;
        public bool R54;
        /// <summary>
        /// R60 has five separate flags here, and R61 has two (R61, R61R), while enmTipoRegistro has
        /// one member for each.
        /// </summary>
        public bool R60M;
        public bool R60A;
        public bool R60D;
        public bool R60I;
        public bool R60R;
        public bool R61;
        public bool R61R;
    }
}
