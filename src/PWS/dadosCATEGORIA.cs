/*
 * Holds one row of the PWS categorias table in dadosCATEGORIA and writes it through
 * bsDadosCATEGORIA, which loads the values of Tab into the shared SqlAssistant and runs an insert
 * or an update by id. FNC.getIdCategoria looks categories up by descricao, so descricao is the
 * value that links a Solus genre to this row.
 */
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos.PWS
{
  public class dadosCATEGORIA
  {
    #region Declarações
    public int id;
    public int id_empresa;
    public string descricao;
    #endregion

    /// <summary>
    /// -1 marks id and id_empresa as not yet set; Save refuses an update while id is still -1.
    /// </summary>
    public dadosCATEGORIA()
    {
      id = -1;
      id_empresa = -1;
      descricao = null;
    }

    public void Assign(dadosCATEGORIA tb)
    {
      id = tb.id;
      id_empresa = tb.id_empresa;
      descricao = tb.descricao;
    }
  }

  public class bsDadosCATEGORIA : mdlCrud
  {
    PWS bsPWS = new PWS();

    public dadosCATEGORIA Tab { get; set; }

    #region Construtor e Destrutor
    public bsDadosCATEGORIA(DatabaseConnection adb, SqlAssistant asa) :
      base(adb, asa)
    {
      Tab = new dadosCATEGORIA();
    }
    #endregion

    #region Executa o Open
    public override void Open(int id)
    { }
    #endregion

    #region Executa o Save
    public override bool Save(enmCrud tp)
    {
      sa.Clear();
      sa.Table = "`" + db.Conn.Database + "`.`categorias`";

      sa.AddField("id_empresa", Tab.id_empresa);
      sa.AddField("descricao", bsPWS.setTamanho(Tab.descricao, 100));

      bool ret = false;

      if (tp == enmCrud.INSERT)
      {
        ret = sa.Insert();
      }
      else
      {
        if (Tab.id != -1)
        {
          ret = sa.Update("WHERE id = " + Tab.id);
        }
        else
        {
          ret = false;
        }
      }
      return ret;
    }
    #endregion

    #region Re-Assign
    /// <summary>
    /// Copies values into the existing Tab instead of replacing it, so anything holding a reference
    /// to Tab sees the new values.
    /// </summary>
    public void Assign(bsDadosCATEGORIA bs)
    {
      Tab.Assign(bs.Tab);
    }
    #endregion
  }
}
