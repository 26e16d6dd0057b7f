/*
 * Progress callbacks: a bare range step, a named stage step, and overall progress with a done
 * flag, a message and an optional status index.
 */
using Draberix.Database;
using System.Windows.Forms;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos
{
    public delegate void ProgressBarHandler(int min, int max, int value);

    public delegate void SetProgressoEtapa(int valorAtual, int valorMaximo, string etapaProcesso);

    public delegate void SetProgressoTotal(int valorAtual, int valorMaximo, bool executado, string processoAtual, int indexStatus = -1);
}
