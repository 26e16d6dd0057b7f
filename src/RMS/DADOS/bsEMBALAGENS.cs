/*
 * Maps a CDEMBALAGENS record onto the CDEMBALAGEM table through the inherited SqlAssistant. Save
 * writes the packaging barcode, product barcode, quantity and server timestamp, either inserting
 * or updating by the barcode pair. apagaEmbalagem removes all rows for one packaging barcode. Each
 * call clears the assistant first, so a shared assistant works only with sequential calls.
 */
using System;

using Draberix.Database;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos.RMS.DADOS
{
    class bsEMBALAGENS : mdlCrud
    {
        public bsEMBALAGENS(DatabaseConnection adb, SqlAssistant asa)
            : base(adb, asa)
        {
            Tab = new CDEMBALAGENS();
        }

        #region Properties

        public CDEMBALAGENS Tab { get; set; }

        #endregion Properties

        #region IBusinessObjects Members

        public void Assign(bsEMBALAGENS bs)
        {
            Tab.Assign(bs.Tab);
        }

        /// <summary>
        /// Empty, so loading by id has no effect here.
        /// </summary>
        public override void Open(Int32 id)
        {
        }

        public override Boolean Save(enmCrud tp)
        {
            base.sa.Clear();

            base.sa.Table = "CDEMBALAGEM";

            base.sa.AddField("CODBARRA_EMBAL", Tab.CODBARRA_EMBAL);
            base.sa.AddField("CODBARRA_PROD", Tab.CODBARRA_PROD);
            base.sa.AddField("QTDE", Tab.QTDE);
            // One server time is read once and used for both the time and the date columns.
            DateTime data = Global.db.DateTimeServer();
            base.sa.AddField("HRALTER", enmTypeDateField.DateTimeDb, data);
            base.sa.AddField("DTALTER", enmTypeDateField.DateDb, data);

            Boolean ok = false;

            if (tp == enmCrud.Inserter)
            {
                ok = base.sa.Insert("CODEMBAL");
            }
            else
            {
                ok = base.sa.Update(" WHERE CODBARRA_EMBAL = " + Global.dbu.QuotedStr(Tab.CODBARRA_EMBAL) + 
                                    " AND CODBARRA_PROD = " + Global.dbu.QuotedStr(Tab.CODBARRA_PROD));
            }

            return ok;
        }

        public Boolean apagaEmbalagem(string codEmbal)
        {
            base.sa.Clear();

            base.sa.Table = "CDEMBALAGEM";

            // Removes every product row under the packaging barcode.
            return base.sa.Delete(" WHERE CODBARRA_EMBAL = " + Global.dbu.QuotedStr(codEmbal));
        }

        #endregion IBusinessObjects Members
    }
}
