/*
 * Maps a CDCOMPOSICOES record onto the CDCOMPOSICAO table through the SqlAssistant kept by
 * mdlCrud. Save lists every column plus the server's date and time, then inserts or updates by the
 * composition and product barcode pair. apagaComposicao removes every product row under one
 * composition barcode. Each method clears the assistant first, so one assistant can serve several
 * objects as long as calls run one at a time.
 */
using System;

using Draberix.Database;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos.RMS.DADOS
{
    class bsCOMPOSICOES : mdlCrud
    {
        public bsCOMPOSICOES(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa)
        {
            Tab = new CDCOMPOSICOES();
        }

        #region Properties

        public CDCOMPOSICOES Tab { get; set; }

        #endregion Properties

        #region IBusinessObjects Members

        public void Assign(bsCOMPOSICOES bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// Has no body, so opening by id loads nothing for this type.
        /// </summary>
        public override void Open(Int32 id)
        {
        }

        public override Boolean Save(enmCrud tp)
        {
            base.sa.Clear();

            base.sa.Table = "CDCOMPOSICAO";

            base.sa.AddField("CODBARRA_COMP", Tab.CODBARRA_COMP);
            base.sa.AddField("CODBARRA_PROD", Tab.CODBARRA_PROD);
            base.sa.AddField("QTDE", Tab.QTDE);
            base.sa.AddField("PRECOCUSTO", Tab.PRECOCUSTO);
            base.sa.AddField("PERC_DESC", Tab.PERC_DESC);
            base.sa.AddField("SUBTOTAL",  Tab.SUBTOTAL);
            // One server timestamp feeds both HRALTER and DTALTER, so the stored date and time
            // always agree.
            DateTime data = Global.db.DateTimeServer();
            base.sa.AddField("HRALTER", enmTypeDateField.DateTimeDb, data);
            base.sa.AddField("DTALTER", enmTypeDateField.DateDb, data);

            Boolean ok = false;

            if (tp == enmCrud.Inserter)
            {
                ok = base.sa.Insert("CODCOMPOSICAO");
            }
            else
            {
                ok = base.sa.Update(" WHERE CODBARRA_COMP = " + Global.dbu.QuotedStr(Tab.CODBARRA_COMP) + 
                                    " AND CODBARRA_PROD = " + Global.dbu.QuotedStr(Tab.CODBARRA_PROD));
            }

            return ok;
        }

        public Boolean apagaComposicao(string codComp)
        {
            base.sa.Clear();

            base.sa.Table = "CDCOMPOSICAO";

            // Deletes every product row of that composition, not just one.
            return base.sa.Delete(" WHERE CODBARRA_COMP = " + Global.dbu.QuotedStr(codComp));
        }

        #endregion IBusinessObjects Members
    }
}
