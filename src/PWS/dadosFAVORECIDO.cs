/*
 * Holds a row of the PWS favorecidos table and saves it through bsDadosFAVORECIDO, which loads the
 * fields of Tab into the SqlAssistant and runs an insert or an update by id. FNC.getIdFavorecido
 * finds these rows by cnpj, and its result becomes the id_favorecido stored on a pedido, so cnpj
 * is the key that ties a Solus client to this record.
 */
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos.PWS
{
  public class dadosFAVORECIDO
  {
    #region Declarações
    public int id;
    public int id_empresa;
    public string razao;
    public string nomefantasia;
    public int tipo;
    public string cnpj;
    public string im;
    public string ie;
    public string logradouro;
    public string complemento;
    public string nro;
    public string bairro;
    public string cep;
    public int cidade;
    public string telefone;
    public string email;
    #endregion

    /// <summary>
    /// id, id_empresa and cidade start at -1 as not-set values, tipo at 0 and every text field at
    /// null.
    /// </summary>
    public dadosFAVORECIDO()
    {
      id = -1;
      id_empresa = -1;
      razao = null;
      nomefantasia = null;
      tipo = 0;
      cnpj = null;
      im = null;
      ie = null;
      logradouro = null;
      complemento = null;
      nro = null;
      bairro = null;
      cep = null;
      cidade = -1;
      telefone = null;
      email = null;
    }

    public void Assign(dadosFAVORECIDO tb)
    {
      id = tb.id;
      id_empresa = tb.id_empresa;
      razao = tb.razao;
      nomefantasia = tb.nomefantasia;
      tipo = tb.tipo;
      cnpj = tb.cnpj;
      im = tb.im;
      ie = tb.ie;
      logradouro = tb.logradouro;
      complemento = tb.complemento;
      nro = tb.nro;
      bairro = tb.bairro;
      cep = tb.cep;
      cidade = tb.cidade;
      telefone = tb.telefone;
      email = tb.email;
    }
  }

  public class bsDadosFAVORECIDO : mdlCrud
  {
    PWS bsPWS = new PWS();

    public dadosFAVORECIDO Tab { get; set; }

    #region Construtor e Destrutor
    public bsDadosFAVORECIDO(DatabaseConnection adb, SqlAssistant asa) :
      base(adb, asa)
    {
      Tab = new dadosFAVORECIDO();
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
      sa.Table = "`" + db.Conn.Database + "`.`favorecidos`";

      sa.AddField("id_empresa", Tab.id_empresa);
      sa.AddField("razao", bsPWS.setTamanho(Tab.razao, 100));
      sa.AddField("nomefantasia", bsPWS.setTamanho(Tab.nomefantasia, 100));
      sa.AddField("tipo", Tab.tipo);
      // cnpj is written as held in Tab; FNC.getIdFavorecido(list, cnpj) compares the raw string,
      // so any formatting characters stored here must match the form that is later searched for.
      sa.AddField("cnpj", bsPWS.setTamanho(Tab.cnpj, 20));
      sa.AddField("im", bsPWS.setTamanho(Tab.im, 50));
      sa.AddField("ie", bsPWS.setTamanho(Tab.ie, 20));
      sa.AddField("logradouro", bsPWS.setTamanho(Tab.logradouro, 200));
      sa.AddField("complemento", bsPWS.setTamanho(Tab.complemento, 60));
      sa.AddField("nro", bsPWS.setTamanho(Tab.nro, 10));
      sa.AddField("bairro", bsPWS.setTamanho(Tab.bairro, 60));
      sa.AddField("cep", Tab.cep);
      sa.AddField("cidade", Tab.cidade);
      sa.AddField("telefone", bsPWS.setTamanho(Tab.telefone, 14));
      sa.AddField("email", bsPWS.setTamanho(Tab.email, 60));

      bool ret = false;

      if (tp == enmCrud.INSERT)
      {
        ret = sa.Insert();
      }
      else
      {
        // An update needs a real id: with id still -1, Save returns false and nothing is sent to
        // the database.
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
    /// Copies into the existing Tab, so callers holding a reference to it see the new values.
    /// </summary>
    public void Assign(bsDadosFAVORECIDO bs)
    {
      Tab.Assign(bs.Tab);
    }
    #endregion
  }
}
