using System.Collections.Generic;
using System.Linq;
using Draberix.Arquivos.PWS.DADOS;
using Draberix.Arquivos.PWS.Solus;
using Draberix.Database;
using Draberix.Class;

namespace Draberix.Arquivos.PWS
{
  public static class FNC
  {
    #region Métodos para ApagaPedidoParcelasByIdPedido
    public static void ApagaPedidoParcelasByIdPedido(DatabaseConnection aDatabasePWS, int idPedido)
    {
      try
      {
        aDatabasePWS.ToModify("DELETE FROM `" + aDatabasePWS.Conn.Database + "`.`pedidos_parcelas` WHERE `id_pedido` = '" + idPedido + "'");
      }
      catch (System.Exception e)
      {
        Global.log.Save("Erro ao apagar as Parcelas do Pedido já existentes no banco de dados PWS! Src: " + e.Source);
      }
    }
    #endregion

    #region Métodos para recuperar ID
    /// <summary>
    /// Método que retorna o id do Produto a partir do Solus na lista de produtos do PWS
    /// </summary>
    /// <param name="lstProdutos"></param>
    /// <param name="codPrd"></param>
    /// <returns></returns>
    public static int getIdProduto(List<dadosPRODUTO> lstProdutos, string codPrd)
    {
      try
      {
        dadosPRODUTO prd = lstProdutos.FirstOrDefault(c => c.codigo == codPrd);
        //Retorna o resultado caso tenha encontrado o produto na lista de produtos do PWS
        if (prd != null)
          return prd.id;
        else //Caso não tenha encontrado o produto na lista de produtos do PWS 
          return -1;
      }
      catch (System.Exception e)
      {
        string msg = "Processo de recuperação do id do Produto a lista em memória do banco de dados PWS abortado pelo sistema!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return -1;
      }
    }

    /// <summary>
    /// Método que retorna o id de uma categoria no PWS a partir do código de genero no Solus
    /// </summary>
    /// <param name="aDatabasePWS"></param>
    /// <param name="id_empresa"></param>
    /// <param name="codGenero"></param>
    /// <returns></returns>
    public static int getIdCategoria(DatabaseConnection aDatabasePWS, int id_empresa, int codGenero)
    {
      try
      {
        //Cria um objeto de busca da tabela de categorias do Solus
        Draberix.Arquivos.PWS.Solus.bsGENEROS bsGeneroSolus = new Draberix.Arquivos.PWS.Solus.bsGENEROS(Global.db, Global.sa);
        bsGeneroSolus.Open(codGenero);

        //Cria um objeto de busca da tabela de categorias do PWS
        DADOS_CATEGORIAS dadosCategorias = new DADOS_CATEGORIAS(aDatabasePWS, id_empresa);
        dadosCATEGORIA dadosCategoria = dadosCategorias.getCategoriaByDescricao(bsGeneroSolus.Tab.DESCRICAO);
        return dadosCategoria.id;
      }
      catch (System.Exception e)
      {
        string msg = "Processo de recuperação do id da Categoria no banco de dados PWS abortado pelo sistema!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return -1;
      }
    }

    /// <summary>
    /// Método que retorna o id de uma categoria a partir da descrição na lista de categorias do PWS
    /// </summary>
    /// <param name="lstCategorias"></param>
    /// <param name="descricaoCategoria"></param>
    /// <returns></returns>
    public static int getIdCategoria(List<dadosCATEGORIA> lstCategorias, string descricaoCategoria)
    {
      try
      {
        dadosCATEGORIA dadosCategoria = lstCategorias.FirstOrDefault(c => c.descricao == descricaoCategoria);
        //Caso tenha encontrado a categoria na lista de categorias do PWS, retorna o id da categoria
        if (dadosCategoria != null)
          return dadosCategoria.id;
        else //Caso não tenha encontrado a categoria da lista de categorias do PWS
          return -1;
      }
      catch (System.Exception e)
      {
        string msg = "Processo de recuperação do id da Categoria a lista em memória do banco de dados PWS abortado pelo sistema!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return -1;
      }
    }

    /// <summary>
    /// Método que retorna o código de uma NCM no Solus, pelo id
    /// </summary>
    /// <param name="idNCM"></param>
    /// <returns></returns>
    public static int getCodNCM(int idNCM)
    {
      try
      {
        //Cria um objeto de busca da tabela de NCM do Solus
        Draberix.Arquivos.PWS.Solus.bsNCM bsNCM = new Draberix.Arquivos.PWS.Solus.bsNCM(Global.db, Global.sa);
        bsNCM.Open(idNCM);
        return ConvertValue.ToInt(bsNCM.Tab.CODNCM);
      }
      catch (System.Exception e)
      {
        string msg = "Processo de recuperação do código de NCM abortado pelo sistema!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return -1;
      }
    }

    /// <summary>
    /// Método que retorna o id do Pedido no PWS a partir do código do VDAPDV no Solus
    /// </summary>
    /// <param name="lstPedidos"></param>
    /// <param name="idVdaPdv"></param>
    /// <param name="formatoDataDBPWS"></param>
    /// <returns></returns>
    public static int getIdPedido(List<dadosPEDIDO> lstPedidos, int idVdaPdv, string formatoDataDBPWS)
    {
      try
      {
        //Cria um objeto de busca da tabela de VDAPDV do Solus
        Draberix.Arquivos.PWS.Solus.bsVDAPDV bsVDAPDVSolus = new Draberix.Arquivos.PWS.Solus.bsVDAPDV(Global.db, Global.sa);
        bsVDAPDVSolus.Open(idVdaPdv);

        return FNC.getIdPedido(lstPedidos, bsVDAPDVSolus.Tab.COO.ToString(), bsVDAPDVSolus.Tab.CODPDV.ToString(), bsVDAPDVSolus.Tab.DTMOVTO);
      }
      catch (System.Exception e)
      {
        string msg = "Processo de recuperação do id do Pedido no banco de dados PWS abortado pelo sistema!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return -1;
      }
    }

    /// <summary>
    /// Método que retorna o id do Pedido a partir do Solus na lista de Pedidos do PWS
    /// </summary>
    /// <param name="lstPedidos"></param>
    /// <param name="COO"></param>
    /// <param name="PDV"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static int getIdPedido(List<dadosPEDIDO> lstPedidos, string COO, string PDV, System.DateTime data)
    {
      try
      {
        dadosPEDIDO dadosPedido = lstPedidos.FirstOrDefault(p => p.numero == COO && p.ordem == PDV && p.data == data);
        //Retorna o resultado caso tenha encontrado o pedido na lista de Pedidos do PWS
        if (dadosPedido != null)
          return dadosPedido.id;
        else  //Caso não tenha encontrado o Pedido na lista de pedidos do PWS 
          return -1;
      }
      catch (System.Exception e)
      {
        string msg = "Processo de recuperação do id do pedido a lista em memória do banco de dados PWS abortado pelo sistema!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return -1;
      }
    }

    /// <summary>
    /// Método que retorna a quantidade de dias entre data de Emissão e data de Vencimento
    /// </summary>
    /// <param name="dtEmissao"></param>
    /// <param name="dtVcto"></param>
    /// <returns></returns>
    public static int getQtdeDias(System.DateTime dtEmissao, System.DateTime dtVcto)
    {
      int dias = 0;

      try
      {
        //Igualando o mês e o ano da data com valor zerado para a data da Emissão.
        System.DateTime zero = new System.DateTime();
        System.DateTime dtFinal = zero.AddYears(dtVcto.Year - 1).AddMonths(dtVcto.Month - 1).AddDays(dtVcto.Day - 1);
        System.DateTime dtInicial = zero.AddYears(dtEmissao.Year - 1).AddMonths(dtEmissao.Month - 1).AddDays(dtEmissao.Day - 1);

        //Caso a data de vencimento seja maior que a data de Emissão calcula a quantidade de dias.
        //Caso a data de vencimento seja menor que a data de Emissão a quantidade de dias fica zero.
        if (dtFinal >= dtInicial)
          dias = dtFinal.Subtract(dtInicial).Days;
      }
      catch (System.Exception e)
      {
        Global.log.Save("Erro ao calcular a quantidade de dias da parcela! Src: " + e.Source);
      }
      return dias;
    }

    /// <summary>
    /// Método que retorna o id do Favorecido no PWS a partir do código de cliente no Solus
    /// </summary>
    /// <param name="aDatabasePWS"></param>
    /// <param name="id_empresa"></param>
    /// <param name="codCliente"></param>
    /// <returns></returns>
    public static int getIdFavorecido(DatabaseConnection aDatabasePWS, int id_empresa, int codCliente)
    {
      try
      {
        if (codCliente > 0)
        {
          //Cria um objeto de busca da tabela de clientes do Solus
          Draberix.Arquivos.PWS.Solus.bsCLIENTES bsCliente = new Draberix.Arquivos.PWS.Solus.bsCLIENTES(Global.db, Global.sa);
          bsCliente.Open(codCliente);
          //Cliente sem CNPJ não identifica um Favorecido no PWS
          if (string.IsNullOrEmpty((bsCliente.Tab.CNPJ ?? "").Replace("/", "").Replace(".", "").Replace("-", "").Replace(" ", "")))
            return -1;

          //Cria um objeto de busca de favorecidos no PWS
          DADOS_FAVORECIDOS dadosFavorecidos = new DADOS_FAVORECIDOS(aDatabasePWS, id_empresa);
          dadosFAVORECIDO dadosFavorecidoPWS = dadosFavorecidos.getFavorecidoByCNPJ(bsCliente.Tab.CNPJ);
          return dadosFavorecidoPWS.id;
        }
        else
          return -1;
      }
      catch (System.Exception e)
      {
        string msg = "Processo de recuperação do id do Favorecido no banco de dados PWS abortado pelo sistema!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return -1;
      }
    }

    /// <summary>
    /// Método que retorna o id do Favorecido a partir do Solus na lista de Favorecidos do PWS
    /// </summary>
    /// <param name="lstFavorecidos"></param>
    /// <param name="cnpj"></param>
    /// <returns></returns>
    public static int getIdFavorecido(List<dadosFAVORECIDO> lstFavorecidos, string cnpj)
    {
      try
      {
        if (!string.IsNullOrEmpty(cnpj))
        {
          //Retira caracteres especiais no CNPJ do favorecido
          string cnpjTrim = cnpj.Replace("/", "").Replace(".", "").Replace("-", "").Replace(" ", "");

          //Se o CNPJ não estiver nulo nem vazio faz o processo normal
          if (!string.IsNullOrEmpty(cnpjTrim))
          {
            dadosFAVORECIDO dadosFavorecido = lstFavorecidos.FirstOrDefault(p => p.cnpj == cnpj);
            //Retorna o resultado caso tenha encontrado o Favorecido na lista de Favorecidos do PWS
            if (dadosFavorecido != null)
              return dadosFavorecido.id;
          }
        }
        return -1;  //Caso não tenha encontrado o Favorecido na lista de Favorecidos do PWS ou o CNPJ não seja válido
      }
      catch (System.Exception e)
      {
        string msg = "Processo de recuperação do id do favorecido na lista em memória do banco de dados PWS abortado pelo sistema!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return -1;
      }
    }
    #endregion


    #region Métodos para determinar a descrição do Pagamento
    /// <summary>
    /// Método que recupera a descrição dos pagamentos e a lista de pagamentos para posterior análise de status do financeiro
    /// </summary>
    /// <param name="idVdaPdv"></param>
    /// <param name="Pagamentos"></param>
    /// <returns></returns>
    public static string getDescricaoPgto(int idVdaPdv, ref List<VDAFORMAPGTO> Pagamentos)
    {
      try
      {
        //Cria um objeto de busca da tabela de VDAFORMAPGTO do Solus
        Draberix.Arquivos.PWS.Solus.bsVDAFORMAPGTO bsVDAFORMAPGTOSolus = new Draberix.Arquivos.PWS.Solus.bsVDAFORMAPGTO(Global.db, Global.sa);
        bsVDAFORMAPGTOSolus.Open(idVdaPdv);

        Pagamentos = bsVDAFORMAPGTOSolus.Tab;

        return FNC.montaDescricaoPgto(bsVDAFORMAPGTOSolus.Tab);
      }
      catch (System.Exception e)
      {
        string msg = "Erro ao determinar a descrição dos pagamentos!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return null;
      }
    }

    /// <summary>
    /// Método que monta a descrição com as condições distintas dos pagamentos, limitada a 20 caracteres
    /// </summary>
    /// <param name="lstPagamentos"></param>
    /// <returns></returns>
    public static string montaDescricaoPgto(List<VDAFORMAPGTO> lstPagamentos)
    {
      try
      {
        string descricaoPgto = null;
        IEnumerable<VDAFORMAPGTO> pagamentosDistintos = lstPagamentos.Distinct((x, y) => x.CONDICAO == y.CONDICAO);
        foreach (VDAFORMAPGTO vdaformapgto in pagamentosDistintos)
        {
          descricaoPgto += vdaformapgto.CONDICAO + " ";
        }
        if (!string.IsNullOrEmpty(descricaoPgto) && descricaoPgto.Length > 20)
          descricaoPgto = descricaoPgto.Substring(0, 20);

        return descricaoPgto;
      }
      catch (System.Exception e)
      {
        string msg = "Erro ao montar a descrição dos pagamentos!";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return null;
      }
    }

    /// <summary>
    /// Método que recupera o status do financeiro baseado na lista de pagamentos
    /// </summary>
    /// <param name="Pagamentos"></param>
    /// <returns></returns>
    public static char getStatusFinanceiro(List<VDAFORMAPGTO> Pagamentos)
    {
      try
      {
        //status: A = em aberto; B = finalizado; C = em aberto/parcialmente pago
        char status = '\u0000';

        //Caso a lsta esteja vazia, não tem Pagamentos definidos, o que o status em se refere caracteriza um movimento como finalizado (B)
        if (Pagamentos.Count == 0)
          status = 'B';
        else
        {
          //Determina a condição quando os Pagamendos estiverem Baixados Total
          int qtdeParcelas_BT = Pagamentos.Sum(f => f.PARCELAS.Count(p => p.STATUS.ToUpper() == "BT"));
          //Determina a condição quando os Pagamendos estiverem Baixados Parcial
          int qtdeParcelas_BP = Pagamentos.Sum(f => f.PARCELAS.Count(p => p.STATUS.ToUpper() == "BP"));
          //Determina a condição quando os Pagamendos estiverem em Aberto
          int qtdeParcelas_AB = Pagamentos.Sum(f => f.PARCELAS.Count(p => p.STATUS.ToUpper() == "AB"));

          if (qtdeParcelas_AB > 0)
            status = 'A';
          else
            if (qtdeParcelas_BT > 0)
            {
              if (qtdeParcelas_BP > 0)
                status = 'C';
              else
                status = 'B';
            }
            else
              if (qtdeParcelas_BP > 0)
                status = 'C';
              else
                status = 'B';
        }

        return status;
      }
      catch (System.Exception e)
      {
        string msg = "Erro ao determinar o status do financeiro";
        Global.log.Save(msg + " Src: " + e.Source, e);
        PWS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
        return '\0';
      }
    }
    #endregion
  }

}
