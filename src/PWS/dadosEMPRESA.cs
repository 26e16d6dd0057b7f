/*
 * Holds the company record of the PWS empresa table and saves it: bsDadosEMPRESA fills the
 * SqlAssistant field by field from Tab, then inserts or updates. Text fields go through setTamanho
 * with each column's length, while cep and cidade are written as they stand. Unlike the other
 * records here, this row carries no id_empresa.
 */
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;

namespace Draberix.Arquivos.PWS
{
  public class dadosEMPRESA
  {
    #region Declarações
    public int id;
    public string razao;
    public string nomefantasia;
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
    /// id and cidade start at -1 as not-set values; every text field starts at null.
    /// </summary>
    public dadosEMPRESA()
    {
      id = -1;
      razao = null;
      nomefantasia = null;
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

    /// <summary>
    /// Copies each of the fourteen fields from tb into this record.
    /// </summary>
    public void Assign(dadosEMPRESA tb)
    {
      id = tb.id;
      razao = tb.razao;
      nomefantasia = tb.nomefantasia;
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

  public class bsDadosEMPRESA : mdlCrud
  {
    PWS bsPWS = new PWS();

    public dadosEMPRESA Tab { get; set; }

    #region Construtor e Destrutor
    public bsDadosEMPRESA(DatabaseConnection adb, SqlAssistant asa) :
      base(adb, asa)
    {
      Tab = new dadosEMPRESA();
    }
    #endregion

    #region Executa o Open
    public override void Open(int id)
    { }
    #endregion

    #region Executa o Save
    /// <summary>
    /// Método que salva os dados da empresa no banco de dados PWS
    /// </summary>
    /// <param name="tp"></param>
    /// <returns></returns>
    public override bool Save(enmCrud tp)
    {
      // Clears the assistant first so fields from an earlier Save on the same sa are not carried
      // into this statement; the table is qualified with the connection's current database name.
      sa.Clear();
      sa.Table = "`" + db.Conn.Database + "`.`empresa`";

      sa.AddField("razao", bsPWS.setTamanho(Tab.razao, 100));
      sa.AddField("nomefantasia", bsPWS.setTamanho(Tab.nomefantasia, 60));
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

      // Any tp other than INSERT updates the row whose id equals Tab.id, with no check for -1, so
      // an unset id produces WHERE id = -1.
      if (tp == enmCrud.INSERT)
      {
        ret = sa.Insert();
      }
      else
        ret = sa.Update("WHERE id = " + Tab.id);

      return ret;
    }
    #endregion

    #region Re-Assign
    public void Assign(bsDadosEMPRESA bs)
    {
      Tab.Assign(bs.Tab);
    }
    #endregion
  }
}
