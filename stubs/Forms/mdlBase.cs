/*
 * Stand-in para Draberix.Forms.mdlBase (formulário base do fornecedor, ausente): um Form comum.
 */
namespace Draberix.Forms
{
    public class mdlBase : System.Windows.Forms.Form
    {
    }
}
