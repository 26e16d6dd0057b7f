namespace Draberix.Arquivos.Properties
{
    using System.Drawing;

    /// <summary>
    /// Imagens da tela do Excel. O arquivo da imagem não veio com o projeto: BUSCAPEQ (ícone de
    /// pesquisa do botão do fornecedor) é um quadro transparente do mesmo tamanho.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap BUSCAPEQ
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
