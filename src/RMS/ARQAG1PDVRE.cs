/*
 * Holds one recipe row (component, quantity and two unit prices) and inserts it into the AG1PDVRE
 * table through the SQL assistant passed to mdlCrud. The wrapper keeps the row in Tab. Save sends
 * all six fields but executes only for INSERT, returning true without writing for any other mode.
 */
using System;

namespace Draberix.Arquivos.RMS
{
    public class dadosAG1PDVRE
    {
        public int PDV_FILIAL;
        public int PDV_RECEITA;
        public int PDV_COMPONENTE;
        public Decimal PDV_QUANTIDADE;
        public Decimal PDV_PRC_VIG_UN_ME;
        public Decimal PDV_PRC_OFT_UN_ME;

        public dadosAG1PDVRE()
        {
            PDV_FILIAL = 0;
            PDV_RECEITA = 0;
            PDV_COMPONENTE = 0;
            PDV_QUANTIDADE = 0;
            PDV_PRC_VIG_UN_ME = 0;
            PDV_PRC_OFT_UN_ME = 0;
        }

        /// <summary>
        /// Assigns the fields in alphabetical order, the same order in which Save adds them as
        /// columns; the order has no effect on the result. A null tb throws NullReferenceException
        /// before anything changes.
        /// </summary>
        public void Assign(dadosAG1PDVRE tb)
        {
            PDV_COMPONENTE = tb.PDV_COMPONENTE;
            PDV_FILIAL = tb.PDV_FILIAL;
            PDV_PRC_OFT_UN_ME = tb.PDV_PRC_OFT_UN_ME;
            PDV_PRC_VIG_UN_ME = tb.PDV_PRC_VIG_UN_ME;
            PDV_QUANTIDADE = tb.PDV_QUANTIDADE;
            PDV_RECEITA = tb.PDV_RECEITA;
        }
    }

    public class bsDadosAG1PDVRE : Draberix.Sql_Assistant.mdlCrud
    {
        public bsDadosAG1PDVRE(Draberix.Database.DatabaseConnection adb, Draberix.Sql_Assistant.SqlAssistant asa) : base(adb, asa)
        {
            Tab = new dadosAG1PDVRE();        
        }

        public dadosAG1PDVRE Tab { get; set; }

        public override void Open(Int32 id)
        { }

        public override Boolean Save(Draberix.Sql_Assistant.enmCrud tp)
        {
            this.sa.Clear();
            this.sa.Table = "AG1PDVRE";
            this.sa.AddField("PDV_COMPONENTE", this.Tab.PDV_COMPONENTE);
            this.sa.AddField("PDV_FILIAL", this.Tab.PDV_FILIAL);
            this.sa.AddField("PDV_PRC_OFT_UN_ME", this.Tab.PDV_PRC_OFT_UN_ME);
            this.sa.AddField("PDV_PRC_VIG_UN_ME", this.Tab.PDV_PRC_VIG_UN_ME);
            this.sa.AddField("PDV_QUANTIDADE", this.Tab.PDV_QUANTIDADE);
            this.sa.AddField("PDV_RECEITA", this.Tab.PDV_RECEITA);

            Boolean ok = false;

            if (tp == Draberix.Sql_Assistant.enmCrud.INSERT)
            {
                ok = this.sa.Insert();
            }
            else
            {
                ok = true;
            }

            return ok;
        }

        /// <summary>
        /// Copies bs.Tab into this wrapper's existing Tab, keeping the two row objects separate.
        /// </summary>
        public void Assign(bsDadosAG1PDVRE bs)
        {
            this.Tab.Assign(bs.Tab);
        }
    }
}
