/*
 * Stand-in para Draberix.Solus.Historico (histórico de operações do ERP, assembly ausente): grava
 * uma linha na tabela HISTORICO do banco solus.
 */
using Draberix.Database;
using Draberix.Sql_Assistant;

namespace Draberix.Solus.Historico
{
    public static class Historico
    {
        public static bool Insert(DatabaseConnection db, int codUsuario, string modulo, string descricao)
        {
            System.DateTime agora = db.DateTimeServer();
            SqlAssistant sa = new SqlAssistant(db, "HISTORICO");
            sa.AddField("DATA", enmTypeDateField.Date, agora);
            sa.AddField("HORA", enmTypeDateField.Time, agora);
            sa.AddField("CODUSER", codUsuario);
            sa.AddField("MODULO", modulo);
            sa.AddField("DESCRICAO", descricao);
            return sa.Insert("IDHISTORICO");
        }
    }
}
