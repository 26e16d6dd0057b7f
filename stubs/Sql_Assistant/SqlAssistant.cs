/*
 * Stand-in para Draberix.Sql_Assistant (assembly do fornecedor, ausente): monta INSERT, UPDATE e
 * DELETE a partir de Table e dos AddField e envia os valores como parâmetros. mdlCrud é a base das
 * classes de gravação do projeto; enmCrud dá um valor a todos os nomes de inclusão e outro a
 * todos os de alteração, para que chamadores e Save concordem.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draberix.Database;
using MySqlConnector;

namespace Draberix.Sql_Assistant
{
    public class SqlAssistant
    {
        private readonly DatabaseConnection db;
        private readonly List<KeyValuePair<string, object>> campos = new List<KeyValuePair<string, object>>();

        public SqlAssistant(DatabaseConnection db)
        {
            this.db = db;
        }

        public SqlAssistant(DatabaseConnection db, string table) : this(db)
        {
            Table = table;
        }

        public string Table { get; set; }

        /// <summary>Mensagem do último erro de gravação.</summary>
        public string LastError { get; private set; }

        public void Clear()
        {
            campos.Clear();
        }

        /// <summary>Um nome repetido fica uma vez só, com o último valor.</summary>
        public void AddField(string campo, object valor)
        {
            if (valor is bool)
                valor = (bool)valor ? "S" : "N";
            else if (valor is char)
                valor = valor.ToString();
            int i = campos.FindIndex(c => string.Equals(c.Key, campo, StringComparison.OrdinalIgnoreCase));
            var par = new KeyValuePair<string, object>(campo, valor);
            if (i >= 0) campos[i] = par; else campos.Add(par);
        }

        public void AddField(string campo, enmTypeDateField tipo, DateTime valor)
        {
            AddField(campo, DatabaseConnection.FormatoData(tipo, valor));
        }

        public bool Insert()
        {
            return executa("INSERT INTO " + Table + " (" + string.Join(", ", campos.Select(c => c.Key)) + ") VALUES ("
                + string.Join(", ", campos.Select((c, i) => "@p" + i)) + ")", null);
        }

        /// <summary>Preenche a chave com o próximo valor da tabela antes de incluir.</summary>
        public bool Insert(string campoChave)
        {
            int id;
            return Insert(out id, campoChave);
        }

        public bool Insert(out int id, string campoChave)
        {
            id = db.SQL("SELECT COALESCE(MAX(" + campoChave + "), 0) + 1 FROM " + Table).ToInt();
            AddField(campoChave, id);
            return Insert();
        }

        /// <param name="where">Texto com a sua própria palavra WHERE.</param>
        public bool Update(string where)
        {
            List<string> erros;
            return Update(where, new List<string>(), out erros);
        }

        /// <summary>Altera e executa os comandos extras; os erros vão para mensagens.</summary>
        public bool Update(string where, List<string> comandos, out List<string> mensagens)
        {
            mensagens = new List<string>();
            bool ok = executa("UPDATE " + Table + " SET " + string.Join(", ", campos.Select((c, i) => c.Key + " = @p" + i)) + " " + where, mensagens);
            foreach (string sql in comandos ?? new List<string>())
                ok &= ok && executa(sql, mensagens);
            return ok;
        }

        public bool Delete(string where)
        {
            return executa("DELETE FROM " + Table + " " + where, null);
        }

        /// <summary>O INSERT em texto, com os valores escritos nele.</summary>
        public string BuildInsert()
        {
            return "INSERT INTO " + Table + " (" + string.Join(", ", campos.Select(c => c.Key)) + ") VALUES ("
                + string.Join(", ", campos.Select(c => literal(c.Value))) + ")";
        }

        private static string literal(object valor)
        {
            if (valor == null) return "NULL";
            if (valor is string) return "'" + ((string)valor).Replace("\\", "\\\\").Replace("'", "''") + "'";
            return Convert.ToString(valor, CultureInfo.InvariantCulture);
        }

        private bool executa(string sql, List<string> mensagens)
        {
            try
            {
                using (var cmd = new MySqlCommand(sql, db.Conn))
                {
                    for (int i = 0; i < campos.Count; i++)
                        cmd.Parameters.AddWithValue("@p" + i, campos[i].Value ?? DBNull.Value);
                    cmd.ExecuteNonQuery();
                }
                LastError = null;
                return true;
            }
            catch (MySqlException e)
            {
                LastError = e.Message;
                Console.Error.WriteLine("SqlAssistant: " + e.Message + " [" + sql + "]");
                if (mensagens != null) mensagens.Add(e.Message);
                return false;
            }
        }
    }

    /// <summary>Base das classes que gravam uma linha (Tab) de uma tabela.</summary>
    public abstract class mdlCrud
    {
        protected DatabaseConnection db;
        protected SqlAssistant sa;

        protected mdlCrud(DatabaseConnection db, SqlAssistant sa)
        {
            this.db = db;
            this.sa = sa;
        }

        public abstract void Open(int id);

        public abstract bool Save(enmCrud tp);
    }

    public enum enmCrud
    {
        INSERT = 0, Insert = 0, Inserting = 0, Inserter = 0, INS = 0, cInsert = 0, ins = 0,
        Updating = 1, cUpdate = 1, upd = 1
    }
}
