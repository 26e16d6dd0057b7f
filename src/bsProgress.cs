/*
 * Counts progress steps and passes them to reportProgress subscribers as min, max and current
 * value; setProgress() advances by one, and setProgress(int) jumps to a given value.
 */
namespace Draberix.Arquivos
{
    /// <summary>
    /// Classe usada para controle de progressbar, para chamar o progressbar
    /// </summary>
    public class bsProgress
    {

        private int min = 0;
        private int max = 0;
        private int value = 0;

        public int Min
        {
            get { return min; }
            set { min = value; }
        }

        public int Max
        {
            get { return max; }
            set { max = value; }
        }

        public event ProgressBarHandler reportProgress;

        public void setProgress()
        {
            setProgress(value + 1);

        }

        public void setProgress(int oValue)
        {
            // The value is stored even without a handler, so steps taken before one is attached
            // still count.
            value = oValue;
            if (reportProgress != null)
            {
                reportProgress(min, max, value);
            }
        }
    }
}
