/*
 * Copies company, customer, category, product and sale data from DataTables into the PWS database
 * tables, through the bs* objects and FNC helpers. Each DADOS_* class stores its connection in
 * static fields, so every instance of that class shares the connection passed to its most recent
 * constructor. The order matters: the company is written first so its id_empresa can scope
 * everything else, and GravarDadosPedidos builds the order list that GravarDadosPedidosProdutos
 * and GravarDadosPedidosParcelas then use to find each order's id. The newer stages go through
 * Etapa.Gravar; the older ones repeat the same header, per-row progress and error count inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data; 
using System.Windows.Forms;
using System.Threading;
using Draberix.Database;
using Draberix.Class;
using Draberix.Sql_Assistant;

namespace Draberix.Arquivos.PWS.DADOS
{
    /// <summary>
    /// Used where a value is placed inside a single-quoted literal in SQL text built by
    /// concatenation.
    /// </summary>
    static class TextoSql
    {
        public static string Escapar(string valor)
        {
            // A null input is returned unchanged, so the caller's concatenation writes nothing at
            // that spot.
            if (valor == null) return valor;
            // Backslashes are doubled and single quotes are doubled: O'Neil becomes O''Neil and
            // a\b becomes a\\b.
            return valor.Replace("\\", "\\\\").Replace("'", "''");
        }
    }

    /// <summary>
    /// Etapa da exportação como as de empresa, favorecidos e categorias: mostra o cabeçalho, grava cada
    /// linha (grava devolve a falha, ou null se gravou), mostra o andamento e devolve os não processados
    /// </summary>
    static class Etapa
    {
        /// <summary>
        /// Returns 0 without showing a header when the table is null or empty. Otherwise it returns
        /// the number of rows whose grava returned a message. With 5 rows of which 2 fail, progress
        /// ends at 3 written and 2 is returned.
        /// </summary>
        public static int Gravar(string titulo, DataTable tb, Func<DataRow, string> grava)
        {
            // Declared outside the try so the count reached before an exception is still returned
            // after the catch has logged it.
            int countErros = 0;
            try
            {
                if ((tb == null) || (tb.Rows.Count <= 0)) return 0;
                PWS.MostrarCabecalhoProcesso("     " + titulo, tb.Rows.Count);
                StringBuilder sbErros = new StringBuilder();
                int gravados = 0;
                foreach (DataRow linha in tb.Rows)
                {
                    // The callback's contract is that null means the row was written, and any
                    // string is the failure text shown for that row.
                    string erro = grava(linha);
                    if (erro == null) gravados++; else countErros++;
                    // The builder is cleared before each append, so progress shows only the
                    // current row's message. Appending a null string adds nothing, so successful
                    // rows show an empty message.
                    PWS.MostrarRegistroAtual(true, gravados, sbErros.Clear().Append(erro));
                }
                PWS.MostrarRegistrosNaoProcessados(countErros);
            }
            catch (Exception ex)
            {
                // The title is lowercased to fit into the sentence, so "Produtos" becomes "de
                // produtos" in the notice.
                string _aviso = "Processo de gravação de " + titulo.ToLower() + " abortado pelo sistema!";
                Global.log.Save(_aviso + " Src: " + ex.Source, ex);
                PWS.SetaProgressoTotal(-1, -1, true, "\n" + _aviso, -1);
            }
            return countErros;
        }
    }

    /// <summary>
    /// The connection and SqlAssistant are static, so constructing another DADOS_FAVORECIDOS
    /// replaces them for every existing instance too.
    /// </summary>
    class DADOS_FAVORECIDOS
    {
        private static DatabaseConnection DataBasePWS;
        private static SqlAssistant sqlAss;
        private int id_empresa;

        /// <summary>
        /// Field initializers run before the constructor body, so this object is built with
        /// whatever static connection an earlier instance left. On the first construction both
        /// statics are null. GravarDadosFavorecidos rebuilds it from the current values before use.
        /// </summary>
        private bsDadosFAVORECIDO bsFavorecido = new bsDadosFAVORECIDO(DataBasePWS, sqlAss);

        public DADOS_FAVORECIDOS(DatabaseConnection aDatabasePWS, int idEmpresa)
        {
            DataBasePWS = aDatabasePWS;
            sqlAss = new SqlAssistant(aDatabasePWS);
            id_empresa = idEmpresa;
        }

        /// <summary>
        /// lstIdFavorecidos is appended directly after IN, so it must already be a parenthesized
        /// list such as (1,2,3). Failures are only logged, not rethrown.
        /// </summary>
        public void ApagaFavorecidos(string lstIdFavorecidos)
        {
            try
            {
                DataBasePWS.ToModify("DELETE FROM `" + DataBasePWS.Conn.Database + "`.`favorecidos` WHERE `id` IN " + lstIdFavorecidos);
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao apagar os favorecidos já existentes no banco de dados PWS! Src: " + ex.Source);
            }
        }


        /// <summary>
        /// Looks up one customer by CNPJ within this instance's company. A successful query with no
        /// match and a failed query both return a freshly constructed dadosFAVORECIDO, so callers
        /// cannot tell the two cases apart.
        /// </summary>
        public dadosFAVORECIDO getFavorecidoByCNPJ(string CNPJ)
        {
            dadosFAVORECIDO fav = new dadosFAVORECIDO();
            DataSet ds = null;
            try
            {
                // The CNPJ is escaped because it goes inside quotes. id_empresa is an int and is
                // appended as digits.
                ds = DataBasePWS.AsDataset("SELECT * FROM `" + DataBasePWS.Conn.Database + "`.`favorecidos` WHERE `cnpj` = '" + TextoSql.Escapar(CNPJ) + "' AND `id_empresa` = " + id_empresa);
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // These calls name a column but no row index, unlike the indexed calls in
                        // getFavorecidos.
                        fav.id = ConvertValue.ToInt("id", ds);
                        fav.id_empresa = ConvertValue.ToInt("id_empresa", ds);
                        fav.bairro = ConvertValue.ToString("bairro", ds);
                        fav.cep = ConvertValue.ToString("cep", ds);
                        fav.cidade = ConvertValue.ToInt("cidade", ds);
                        fav.cnpj = ConvertValue.ToString("cnpj", ds);
                        fav.complemento = ConvertValue.ToString("complemento", ds);
                        fav.email = ConvertValue.ToString("email", ds);
                        fav.ie = ConvertValue.ToString("ie", ds);
                        fav.im = ConvertValue.ToString("im", ds);
                        fav.logradouro = ConvertValue.ToString("logradouro", ds);
                        fav.nomefantasia = ConvertValue.ToString("nomefantasia", ds);
                        fav.nro = ConvertValue.ToString("nro", ds);
                        fav.razao = ConvertValue.ToString("razao", ds);
                        fav.telefone = ConvertValue.ToString("telefone", ds);
                        fav.tipo = ConvertValue.ToInt("tipo", ds);
                    }

                return fav;
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao recuperar a Empresa existente no banco de dados PWS pelo cnpj! Src: " + ex.Source);
            }

            return new dadosFAVORECIDO();
        } 

        /// <summary>
        /// The id_empresa parameter hides the field of the same name, so the company queried is the
        /// one passed in, not the one given to the constructor.
        /// </summary>
        public List<dadosFAVORECIDO> getFavorecidos(int id_empresa)
        {
            List<dadosFAVORECIDO> lst = new List<dadosFAVORECIDO>();
            DataSet ds = null;
            try
            {
                // Each call waits three seconds before querying, which adds a fixed delay to every
                // favorecidos stage.
                Thread.Sleep(3000);
                ds = DataBasePWS.AsDataset("SELECT * FROM `" + DataBasePWS.Conn.Database + "`.`favorecidos` WHERE `id_empresa` = " + id_empresa);
                // Builds one dadosFAVORECIDO per row of the first result table. If there is no
                // table, the empty list is returned.
                if (ds.Tables.Count > 0)
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        dadosFAVORECIDO fav = new dadosFAVORECIDO();

                        fav.id = ConvertValue.ToInt("id", i ,ds );
                        fav.id_empresa = ConvertValue.ToInt("id_empresa", i, ds);
                        fav.bairro = ConvertValue.ToString("bairro", i, ds);
                        fav.cep = ConvertValue.ToString("cep", i, ds);
                        fav.cidade = ConvertValue.ToInt("cidade", i, ds);
                        fav.cnpj = ConvertValue.ToString("cnpj", i, ds);
                        fav.complemento = ConvertValue.ToString("complemento", i, ds);
                        fav.email = ConvertValue.ToString("email", i, ds);
                        fav.ie = ConvertValue.ToString("ie", i, ds);
                        fav.im = ConvertValue.ToString("im", i, ds);
                        fav.logradouro = ConvertValue.ToString("logradouro", i, ds);
                        fav.nomefantasia = ConvertValue.ToString("nomefantasia", i, ds);
                        fav.nro = ConvertValue.ToString("nro", i, ds);
                        fav.razao = ConvertValue.ToString("razao", i, ds);
                        fav.telefone = ConvertValue.ToString("telefone", i, ds);
                        fav.tipo = ConvertValue.ToInt("tipo", i, ds);

                        lst.Add(fav);
                    }

                return lst;
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao recuperar os favorecidos existentes no banco de dados PWS pelo id da empresa! Src: " + ex.Source);
            }
            // An exception discards any rows already read and returns an empty list, just as when
            // the company has no customers.
            return new List<dadosFAVORECIDO>();
        }


        /// <summary>
        /// countErros is reset to zero and then counts the rows whose save failed. lstFavorecidos
        /// is replaced with the company's customers as they were before the loop. Rows inserted
        /// here are not added to that list, so two input rows with the same CNPJ are both inserted.
        /// </summary>
        public void GravarDadosFavorecidos(DataTable tbFavorecidos, ref int countErros, ref List<dadosFAVORECIDO> lstFavorecidos)
        {
            countErros = 0;
            
            try
            {
                if ((tbFavorecidos == null) || (tbFavorecidos.Rows.Count <= 0)) return;
                else
                {
                    PWS.MostrarCabecalhoProcesso("     Favorecidos", tbFavorecidos.Rows.Count);
                    StringBuilder sbErros = new StringBuilder();
                    // The bs object is rebuilt from the current static connection, not the one
                    // captured at field initialization.
                    this.bsFavorecido = new bsDadosFAVORECIDO(DataBasePWS, sqlAss);

                    // A second instance is created only to read the list. Its constructor writes
                    // the same connection back into the shared statics.
                    DADOS_FAVORECIDOS dadosFavorecidos = new DADOS_FAVORECIDOS(DataBasePWS, this.id_empresa);
                    lstFavorecidos = dadosFavorecidos.getFavorecidos(this.id_empresa);

                    // The iterator runs i++ and then shows progress, so the running count is
                    // displayed after every row whether it was saved or not.
                    for (int i = 0, gravados = 0; i < tbFavorecidos.Rows.Count; i++, PWS.MostrarRegistroAtual(true, gravados, sbErros))
                    {
                        // Cleared at the start of each row so the message reflects only this row.
                        sbErros.Remove(0, sbErros.Length);

                        dadosFAVORECIDO fav = new dadosFAVORECIDO();
                        
                        fav.bairro = ConvertValue.ToString(tbFavorecidos.Rows[i]["BAIRRO"]);
                        fav.cep = ConvertValue.ToString(tbFavorecidos.Rows[i]["CEP"]);
                        fav.cidade = ConvertValue.ToInt(tbFavorecidos.Rows[i]["CODIBGE_MUNICIPIO"]);
                        fav.cnpj = ConvertValue.ToString(tbFavorecidos.Rows[i]["CNPJ"]);
                        fav.complemento = ConvertValue.ToString(tbFavorecidos.Rows[i]["COMPLEMENTO"]);
                        fav.email = ConvertValue.ToString(tbFavorecidos.Rows[i]["EMAIL"]);
                        fav.id_empresa = id_empresa;
                        fav.ie = ConvertValue.ToString(tbFavorecidos.Rows[i]["IE"]);
                        // im is left null and tipo is fixed at 0, because the source table has no
                        // such columns.
                        fav.im = null;
                        fav.logradouro = ConvertValue.ToString(tbFavorecidos.Rows[i]["ENDERECO"]);
                        fav.nomefantasia = ConvertValue.ToString(tbFavorecidos.Rows[i]["FANTASIA"]);
                        fav.nro = ConvertValue.ToString(tbFavorecidos.Rows[i]["NRCASA"]);
                        fav.razao = ConvertValue.ToString(tbFavorecidos.Rows[i]["RAZAOSOCIAL"]);
                        fav.telefone = ConvertValue.ToString(tbFavorecidos.Rows[i]["FONE"]);
                        fav.tipo = 0;
                        
                        // The customer's values are copied into the bs object's Tab, which is what
                        // Save writes.
                        this.bsFavorecido.Tab.Assign(fav);
                        
                        // Matches an existing customer by CNPJ in the preloaded list. -1 means no
                        // match and leads to an insert. Any other value is the id that is then
                        // updated.
                        int id = FNC.getIdFavorecido(lstFavorecidos,fav.cnpj);
                        if (id != -1)
                        {
                            this.bsFavorecido.Tab.id = id;
                            if (this.bsFavorecido.Save(enmCrud.upd))    
                                gravados++;
                            else
                            {
                                countErros++;
                                sbErros.Append("Houve uma falha ao atualizar dados do Favorecido : " + this.bsFavorecido.Tab.cnpj + " | " + this.bsFavorecido.Tab.razao);                                
                            }

                        }
                        else
                        {
                            if (this.bsFavorecido.Save(enmCrud.ins))
                                gravados++;
                            else
                            {
                                countErros++;
                                sbErros.Append("Houve uma falha ao inserir dados do Favorecido : " + this.bsFavorecido.Tab.cnpj + " | " + this.bsFavorecido.Tab.razao);
                            }

                        }

                    }

                    PWS.MostrarRegistrosNaoProcessados(countErros);

                    
                }
            }
            catch (Exception ex)
            {
                // After an exception, no further rows are processed. countErros keeps the failures
                // counted so far.
                string _aviso = "Processo de gravação de favorecidos abortado pelo sistema!";
                Global.log.Save(_aviso + " Src: " + ex.Source, ex);
                PWS.SetaProgressoTotal(-1, -1, true, "\n" + _aviso, -1);
            }
        }    
    }

    /// <summary>
    /// Shares the static connection pattern of DADOS_FAVORECIDOS, so constructing one replaces the
    /// connection for all instances.
    /// </summary>
    class DADOS_EMPRESA
    {
        private static DatabaseConnection DataBasePWS;
        private static SqlAssistant sqlAss;

        /// <summary>
        /// Built before the constructor body runs, so it uses the previous static connection.
        /// GravarDadosEmpresa rebuilds it.
        /// </summary>
        private bsDadosEMPRESA bsEmpresa = new bsDadosEMPRESA(DataBasePWS, sqlAss);

        public DADOS_EMPRESA(DatabaseConnection aDatabasePWS)
        {
            DataBasePWS = aDatabasePWS;
            sqlAss = new SqlAssistant(aDatabasePWS);
        }

        /// <summary>
        /// Sets id_empresa and returns true only when the query yields an id greater than 0. A
        /// missing company, an id of 0 or below, or an exception all return false and leave
        /// id_empresa as it was.
        /// </summary>
        private bool ExisteEmpresa(string CNPJ, ref int id_empresa)
        {
            try
            {
                // Takes the id of the first company with this CNPJ. The CNPJ is escaped for the
                // quoted literal.
                int id = DataBasePWS.SQL("SELECT `id` FROM `" + DataBasePWS.Conn.Database + "`.`empresa` WHERE `cnpj` = '" + TextoSql.Escapar(CNPJ) + "'").ToInt();
                if (id > 0)
                {
                    id_empresa = id;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao verificar se o Cnpj da Empresa já existe no banco de dados PWS! Src: " + ex.Source);
            }
            return false;
        }

        /// <summary>
        /// A failed query returns a fresh object just like a CNPJ with no match, so callers cannot
        /// tell the two cases apart.
        /// </summary>
        public dadosEMPRESA getEmpresaByCNPJ(string CNPJ)
        {
            dadosEMPRESA emp = new dadosEMPRESA();
            DataSet ds = null;
            try
            {
                ds = DataBasePWS.AsDataset("SELECT * FROM `" + DataBasePWS.Conn.Database + "`.`empresa` WHERE `cnpj` = '" + TextoSql.Escapar(CNPJ) + "'");
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        emp.id = ConvertValue.ToInt("id", ds);
                        emp.bairro = ConvertValue.ToString("bairro", ds);
                        emp.cep = ConvertValue.ToString("cep", ds);
                        emp.cidade = ConvertValue.ToInt("cidade", ds);
                        emp.cnpj = ConvertValue.ToString("cnpj", ds);
                        emp.complemento = ConvertValue.ToString("complemento", ds);
                        emp.email = ConvertValue.ToString("email", ds);
                        emp.ie = ConvertValue.ToString("ie", ds);
                        emp.im = ConvertValue.ToString("im", ds);
                        emp.logradouro = ConvertValue.ToString("logradouro", ds);
                        emp.nomefantasia = ConvertValue.ToString("nomefantasia", ds);
                        emp.nro = ConvertValue.ToString("nro", ds);
                        emp.razao = ConvertValue.ToString("razao", ds);
                        emp.telefone = ConvertValue.ToString("telefone", ds);
                    }

                return emp;
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao recuperar a Empresa existente no banco de dados PWS pelo cnpj! Src: " + ex.Source);
            }
          
            return new dadosEMPRESA();
        } 

        /// <summary>
        /// Writes only the first row of tbEmpresa, even though the header reports the table's row
        /// count. id_empresa is an input and an output: a value greater than 0 forces an update of
        /// that id, and -1 asks for the new id to be read back after an insert.
        /// </summary>
        public void GravarDadosEmpresa(DataTable tbEmpresa, ref int countErros, ref int id_empresa)
        {
            countErros = 0;
            
            try
            {
                // A null or empty table returns before any output, leaving countErros at 0 and
                // id_empresa unchanged.
                if ((tbEmpresa == null) || (tbEmpresa.Rows.Count <= 0)) return;
                else
                {
                    PWS.MostrarCabecalhoProcesso("     Empresa", tbEmpresa.Rows.Count);
                    StringBuilder sbErros = new StringBuilder();
                    // Rebuilt here so Save uses the connection given to this instance's
                    // constructor.
                    this.bsEmpresa = new bsDadosEMPRESA(DataBasePWS, sqlAss);                    
                    int gravados = 0;

                    sbErros.Remove(0, sbErros.Length);
                    
                    dadosEMPRESA emp = new dadosEMPRESA();
                    emp.bairro = ConvertValue.ToString(tbEmpresa.Rows[0]["BAIRRO"]);
                    emp.cep = ConvertValue.ToString(tbEmpresa.Rows[0]["CEP"]);
                    emp.cidade = ConvertValue.ToInt(tbEmpresa.Rows[0]["CODIBGE_MUNICIPIO"]);
                    emp.cnpj = ConvertValue.ToString(tbEmpresa.Rows[0]["CNPJ"]);
                    emp.complemento = ConvertValue.ToString(tbEmpresa.Rows[0]["COMPLEMENTO"]);
                    emp.email = ConvertValue.ToString(tbEmpresa.Rows[0]["EMAIL"]);
                    emp.ie = ConvertValue.ToString(tbEmpresa.Rows[0]["IE"]);
                    emp.im = ConvertValue.ToString(tbEmpresa.Rows[0]["IM"]);
                    emp.logradouro = ConvertValue.ToString(tbEmpresa.Rows[0]["ENDERECO"]);
                    emp.nomefantasia = ConvertValue.ToString(tbEmpresa.Rows[0]["FANTASIA"]);
                    emp.nro = ConvertValue.ToString(tbEmpresa.Rows[0]["NRCASA"]);
                    emp.razao = ConvertValue.ToString(tbEmpresa.Rows[0]["RAZAOSOCIAL"]);
                    // Parentheses and hyphens are removed from the phone, but spaces are kept:
                    // "(11) 5555-1234" becomes "11 55551234".
                    emp.telefone = ConvertValue.ToString(tbEmpresa.Rows[0]["FONE"]).Replace("-","").Replace("(","").Replace(")", "");

                    // With id_empresa above 0 the CNPJ lookup is skipped and that id is updated.
                    // With 0 or -1 the lookup runs: a match updates that company and sets
                    // id_empresa, and no match inserts a new one.
                    this.bsEmpresa.Tab.Assign(emp);

                    //verifica se existe a empresa no banco de dados
                    if (id_empresa > 0 || ExisteEmpresa(this.bsEmpresa.Tab.cnpj, ref id_empresa))
                    {
                        emp.id = id_empresa;
                        this.bsEmpresa.Tab.id = id_empresa;
                        if (this.bsEmpresa.Save(enmCrud.upd))
                            gravados++;
                        else
                        {
                            countErros++;
                            sbErros.Append("Houve uma falha ao atualizar dados da Empresa : " + this.bsEmpresa.Tab.cnpj + " | " + this.bsEmpresa.Tab.razao);
                        }
                    }
                    else
                    {
                        if (this.bsEmpresa.Save(enmCrud.ins))
                            gravados++;
                        else
                        {
                            countErros++;
                            sbErros.Append("Houve uma falha ao inserir dados da Empresa : " + this.bsEmpresa.Tab.cnpj + " | " + this.bsEmpresa.Tab.razao);
                        }
                    }

                    // Only the caller's -1 triggers the read-back by CNPJ. If 0 was passed and a
                    // new company was inserted, id_empresa stays 0. If the lookup finds nothing,
                    // id_empresa takes the id of a fresh dadosEMPRESA.
                    if (id_empresa == -1)
                    {
                        emp = getEmpresaByCNPJ(emp.cnpj);
                        id_empresa = emp.id;
                    }
                    // Progress and the message are shown once, for the single company row.
                    PWS.MostrarRegistroAtual(true, gravados, sbErros);

                    PWS.MostrarRegistrosNaoProcessados(countErros);

                    
                }
            }
            catch (Exception ex)
            {
                string _aviso = "Processo de gravação da empresa abortado pelo sistema!";
                Global.log.Save(_aviso + " Src: " + ex.Source, ex);
                PWS.SetaProgressoTotal(-1, -1, true, "\n" + _aviso, -1);
            }
        }    
    }

    /// <summary>
    /// Writes categories for one company, matched by description. It uses the same shared static
    /// connection and rebuilt bs object as the customer class.
    /// </summary>
    class DADOS_CATEGORIAS
    {
        private static DatabaseConnection DataBasePWS;
        private static SqlAssistant sqlAss;
        private int id_empresa;

        private bsDadosCATEGORIA bsCategorias = new bsDadosCATEGORIA(DataBasePWS, sqlAss);

        public DADOS_CATEGORIAS(DatabaseConnection aDatabasePWS, int idEmpresa)
        {
            DataBasePWS = aDatabasePWS;
            sqlAss = new SqlAssistant(aDatabasePWS);
            id_empresa = idEmpresa;
        }

        /// <summary>
        /// lstIdCategorias must be a parenthesized id list, because it is appended right after IN.
        /// </summary>
        public void ApagaCategorias(string lstIdCategorias)
        {
            try
            {
                DataBasePWS.ToModify("DELETE FROM `" + DataBasePWS.Conn.Database + "`.`categorias` WHERE `id` IN " + lstIdCategorias);
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao apagar as categorias já existentes no banco de dados PWS! Src: " + ex.Source);
            }
        }

        /// <summary>
        /// The match uses both the description and this instance's company. An error or no match
        /// returns a fresh dadosCATEGORIA.
        /// </summary>
        public dadosCATEGORIA getCategoriaByDescricao(string DescricaoCategoria)
        {
            dadosCATEGORIA cat = new dadosCATEGORIA();
            DataSet ds = null;
            try
            {
                ds = DataBasePWS.AsDataset("SELECT * FROM `" + DataBasePWS.Conn.Database + "`.`categorias` WHERE `descricao` = '" + TextoSql.Escapar(DescricaoCategoria) + "' AND `id_empresa` = " + id_empresa);
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        cat.id = ConvertValue.ToInt("id", ds);
                        cat.id_empresa = ConvertValue.ToInt("id_empresa", ds);
                        cat.descricao = ConvertValue.ToString("descricao", ds);                        
                    }

                return cat;
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao recuperar a Categoria existente no banco de dados PWS pela descrição! Src: " + ex.Source);
            }

            return new dadosCATEGORIA();
        }

        public List<dadosCATEGORIA> getCategorias()
        {
            List<dadosCATEGORIA> lst = new List<dadosCATEGORIA>();
            DataSet ds = null;
            try
            {
                // Waits three seconds before querying, the same fixed delay as getFavorecidos.
                Thread.Sleep(3000);
                ds = DataBasePWS.AsDataset("SELECT * FROM `" + DataBasePWS.Conn.Database + "`.`categorias` WHERE `id_empresa` = " + id_empresa);
                if (ds.Tables.Count > 0)
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        dadosCATEGORIA cat = new dadosCATEGORIA();
                        cat.id = ConvertValue.ToInt("id", i, ds);
                        cat.id_empresa = ConvertValue.ToInt("id_empresa", i, ds);
                        cat.descricao = ConvertValue.ToString("descricao", i, ds);

                        lst.Add(cat);
                    }

                return lst;
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao recuperar as categorias existente no banco de dados PWS pelo id da empresa! Src: " + ex.Source);
            }
            return new List<dadosCATEGORIA>();
        }

        /// <summary>
        /// countErros is reset to zero. lstCategorias receives the company's categories as they
        /// were before the loop. Categories inserted here are not added to it, so repeated
        /// descriptions in tbGeneros are each inserted.
        /// </summary>
        public void GravarDadosCategorias(DataTable tbGeneros, ref int countErros, ref List<dadosCATEGORIA> lstCategorias)
        {
            countErros = 0;
            
            try
            {
                if ((tbGeneros == null) || (tbGeneros.Rows.Count <= 0)) return;
                else
                {
                    PWS.MostrarCabecalhoProcesso("     Categorias", tbGeneros.Rows.Count);
                    StringBuilder sbErros = new StringBuilder();
                    this.bsCategorias = new bsDadosCATEGORIA(DataBasePWS, sqlAss);

                    DADOS_CATEGORIAS dadosCategorias = new DADOS_CATEGORIAS(DataBasePWS, this.id_empresa);
                    lstCategorias = dadosCategorias.getCategorias();

                    for (int i = 0, gravados = 0; i < tbGeneros.Rows.Count; i++, PWS.MostrarRegistroAtual(true, gravados, sbErros))
                    {
                        sbErros.Remove(0, sbErros.Length);

                        dadosCATEGORIA cat = new dadosCATEGORIA();
                        cat.descricao = ConvertValue.ToString(tbGeneros.Rows[i]["DESCRICAO"]);
                        cat.id_empresa = id_empresa;

                        this.bsCategorias.Tab.Assign(cat);

                        // The description is the match key. -1 leads to an insert, and any other
                        // id updates that category with the same description and company.
                        int id = FNC.getIdCategoria(lstCategorias, cat.descricao);
                        if (id != -1)
                        {
                            this.bsCategorias.Tab.id = id;
                            if (this.bsCategorias.Save(enmCrud.upd))
                                gravados++;
                            else
                            {
                                countErros++;
                                // Update failures are reported by id, while insert failures below
                                // are reported by description, since a new category has no id yet.
                                sbErros.Append("Houve uma falha ao atualizar dados da categoria : " + this.bsCategorias.Tab.id );
                            }

                        }
                        else
                        {
                            if (this.bsCategorias.Save(enmCrud.ins))
                                gravados++;
                            else
                            {
                                countErros++;
                                sbErros.Append("Houve uma falha ao inserir dados da categoria : " + this.bsCategorias.Tab.descricao);
                            }
                        }
                    }

                    PWS.MostrarRegistrosNaoProcessados(countErros);

                    
                }
            }
            catch (Exception ex)
            {
                string _aviso = "Processo de gravação de categorias abortado pelo sistema!";
                Global.log.Save(_aviso + " Src: " + ex.Source, ex);
                PWS.SetaProgressoTotal(-1, -1, true, "\n" + _aviso, -1);
            }
        }
    }

    /// <summary>
    /// Products are read and written without a company filter, though id_empresa is used to find
    /// each product's category.
    /// </summary>
    class DADOS_PRODUTOS
    {
        private static DatabaseConnection DataBasePWS;
        private int id_empresa;

        public DADOS_PRODUTOS(DatabaseConnection aDatabasePWS, int idEmpresa)
        {
            DataBasePWS = aDatabasePWS;
            id_empresa = idEmpresa;
        }

        /// <summary>
        /// Reads id and codigo from every row of produtos. On an exception, the rows added before
        /// it are returned.
        /// </summary>
        public List<dadosPRODUTO> getProdutos()
        {
            List<dadosPRODUTO> lst = new List<dadosPRODUTO>();
            try
            {
                foreach (DataRow r in DataBasePWS.AsDataset("SELECT `id`, `codigo` FROM `" + DataBasePWS.Conn.Database + "`.`produtos`").Tables[0].Rows)
                    lst.Add(new dadosPRODUTO { id = ConvertValue.ToInt(r["id"]), codigo = ConvertValue.ToString(r["codigo"]) });
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao recuperar os produtos existentes no banco de dados PWS! Src: " + ex.Source);
            }
            return lst;
        }

        /// <summary>Grava os produtos do Solus (CDPRODUTOS); o que já está no PWS, pelo código, é atualizado</summary>
        public void GravarDadosProdutos(DataTable tbProdutos, ref int countErros, ref List<dadosPRODUTO> lstProdutos)
        {
            // lst and lstProdutos point to the same list, so the caller gets the preloaded
            // products. The local copy exists because a lambda cannot capture a ref parameter.
            // Products inserted in the loop are not added to it.
            List<dadosPRODUTO> lst = lstProdutos = getProdutos();
            bsDadosPRODUTO bsProduto = new bsDadosPRODUTO(DataBasePWS, new SqlAssistant(DataBasePWS));
            countErros = Etapa.Gravar("Produtos", tbProdutos, linha =>
            {
                dadosPRODUTO prd = new dadosPRODUTO();
                prd.codigo = ConvertValue.ToString(linha["CODBARRA"]);
                prd.descricao = ConvertValue.ToString(linha["DESCRICAO"]);
                // The genre code from the source row is turned into a PWS category id with a
                // database lookup scoped to this company. The categories stage should therefore
                // run first.
                prd.id_categoria = FNC.getIdCategoria(DataBasePWS, id_empresa, ConvertValue.ToInt(linha["CODGENERO"]));
                prd.ncm = FNC.getCodNCM(ConvertValue.ToInt(linha["IDNCM"]));
                prd.unidade = ConvertValue.ToString(linha["UNIDADE"]);
                prd.valor_custo = ConvertValue.ToDecimal(linha["PRECOCUSTO"]);
                prd.valor = ConvertValue.ToDecimal(linha["PRECOVEND"]);
                prd.observacoes = ConvertValue.ToString(linha["OBS"]);
                prd.estoque_atual = ConvertValue.ToDecimal(linha["ESTOATU"]);
                // The barcode is the match key, so a product with an empty barcode is matched
                // against products whose codigo is empty.
                prd.id = FNC.getIdProduto(lst, prd.codigo);
                bsProduto.Tab = prd;
                // An id other than -1 is an update of the matched product, and -1 is an insert.
                if (bsProduto.Save(prd.id != -1 ? enmCrud.upd : enmCrud.ins))
                    return null;
                return "Houve uma falha ao gravar dados do produto : " + prd.codigo + " | " + prd.descricao;
            });
        }
    }

    /// <summary>
    /// Vendas do Solus (VDAPDV) como pedidos do PWS, com os seus produtos e as suas parcelas
    /// </summary>
    class DADOS_PEDIDOS
    {
        /// <summary>
        /// Date format handed to the bs objects for the order and parcel dates written to PWS.
        /// </summary>
        private const string formatoDataDBPWS = "yyyy-MM-dd";
        /// <summary>
        /// Static like the other classes, so every DADOS_PEDIDOS instance uses the connection given
        /// to the newest constructor.
        /// </summary>
        private static DatabaseConnection DataBasePWS;
        private static SqlAssistant sqlAss;
        private int id_empresa;

        public DADOS_PEDIDOS(DatabaseConnection aDatabasePWS, int idEmpresa)
        {
            DataBasePWS = aDatabasePWS;
            sqlAss = new SqlAssistant(aDatabasePWS);
            id_empresa = idEmpresa;
        }

        /// <summary>Pedidos da empresa no PWS; filtro (com @p1, @p2...) e valores escolhem alguns</summary>
        public List<dadosPEDIDO> getPedidos(string filtro, params object[] valores)
        {
            // filtro must start with " AND" because it is appended after the company condition. An
            // empty filtro returns all of the company's orders. On an exception, the orders read
            // so far are returned.
            List<dadosPEDIDO> lst = new List<dadosPEDIDO>();
            try
            {
                // id_empresa is put first in the value array as @p0, so @p1 and the placeholders
                // after it match valores in order. For example, getPedidos(" AND `numero` = @p1",
                // "12") binds [id_empresa, "12"].
                foreach (DataRow r in Solus.SolusSQL.Consulta(DataBasePWS, "SELECT `id`, `numero`, `ordem`, `data` FROM `" + DataBasePWS.Conn.Database
                    + "`.`pedidos` WHERE `id_empresa` = @p0" + filtro, new object[] { id_empresa }.Concat(valores).ToArray()).Rows)
                    lst.Add(new dadosPEDIDO { id = ConvertValue.ToInt(r["id"]), numero = ConvertValue.ToString(r["numero"]), ordem = ConvertValue.ToString(r["ordem"]), data = ConvertValue.ToDateTime(r["data"]) });
            }
            catch (Exception ex)
            {
                Global.log.Save("Erro ao recuperar os pedidos existentes no banco de dados PWS! Src: " + ex.Source);
            }
            return lst;
        }

        /// <summary>Grava uma venda por pedido; lstPedidos fica com os pedidos da empresa, os incluídos com o id lido de volta</summary>
        public void GravarDadosPedidos(DataTable tbVendas, ref int countErros, ref List<dadosPEDIDO> lstPedidos)
        {
            // The local alias lets the lambda add to the same list the caller receives, because
            // ref parameters cannot be captured. Orders inserted here become visible both to later
            // rows and to the item and parcel stages.
            List<dadosPEDIDO> lst = lstPedidos = getPedidos("");
            bsDadosPEDIDO bsPedido = new bsDadosPEDIDO(DataBasePWS, sqlAss, formatoDataDBPWS);
            countErros = Etapa.Gravar("Pedidos", tbVendas, linha =>
            {
                // This reference is filled by getDescricaoPgto, which must run before
                // getStatusFinanceiro reads it.
                List<Solus.VDAFORMAPGTO> pagamentos = null;
                dadosPEDIDO ped = new dadosPEDIDO();
                ped.id_empresa = id_empresa;
                ped.id_favorecido = FNC.getIdFavorecido(DataBasePWS, id_empresa, ConvertValue.ToInt(linha["CODCLI"]));
                ped.numero = ConvertValue.ToString(linha["COO"]);
                ped.ordem = ConvertValue.ToString(linha["CODPDV"]);
                ped.data = ConvertValue.ToDateTime(linha["DTMOVTO"]);
                ped.data_prevista = ConvertValue.ToDateTime(linha["DTPREVISTA"]);
                ped.valor_total = ConvertValue.ToDecimal(linha["VLRTOTAL"]);
                ped.valor_desconto = ConvertValue.ToDecimal(linha["VLRDESC"]);
                ped.forma_pgto = FNC.getDescricaoPgto(ConvertValue.ToInt(linha["IDVDAPDV"]), ref pagamentos);
                ped.status = FNC.getStatusFinanceiro(pagamentos);
                // An order is identified by the triple COO (numero), CODPDV (ordem) and DTMOVTO
                // (data). The same COO on another till or date is a different order.
                ped.id = FNC.getIdPedido(lst, ped.numero, ped.ordem, ped.data);
                bsPedido.Tab = ped;
                // An existing order is updated and no read-back is needed, because its id is
                // already known.
                if (ped.id != -1)
                    return bsPedido.Save(enmCrud.upd) ? null : "Houve uma falha ao atualizar dados do pedido : " + ped.numero + " | " + ped.ordem;
                if (!bsPedido.Save(enmCrud.ins))
                    return "Houve uma falha ao inserir dados do pedido : " + ped.numero + " | " + ped.ordem;
                // Save does not return the new id, so it is read back with a query on the same
                // triple. If that finds nothing, getIdPedido gives -1 and the order is still added
                // with that id.
                ped.id = FNC.getIdPedido(getPedidos(" AND `numero` = @p1 AND `ordem` = @p2 AND `data` = @p3", ped.numero, ped.ordem, ped.data), ped.numero, ped.ordem, ped.data);
                // Adding it makes a later row with the same triple count as existing and be
                // updated instead of inserted again.
                lst.Add(ped);
                return null;
            });
        }

        /// <summary>Grava os produtos das vendas: uma linha por pedido e produto, com as linhas do produto somadas</summary>
        public void GravarDadosPedidosProdutos(DataTable tbItens, ref int countErros, List<dadosPEDIDO> lstPedidos)
        {
            // lstPedidos must be the list produced by GravarDadosPedidos in this run, or new
            // orders will not be found. Products are reloaded from PWS, so items can refer to
            // products written by GravarDadosProdutos.
            List<dadosPRODUTO> lstProdutos = new DADOS_PRODUTOS(DataBasePWS, id_empresa).getProdutos();
            bsDadosPEDIDO_PRODUTO bsItem = new bsDadosPEDIDO_PRODUTO(DataBasePWS, sqlAss);
            countErros = Etapa.Gravar("Produtos dos pedidos", tbItens, linha =>
            {
                dadosPEDIDO_PRODUTO item = new dadosPEDIDO_PRODUTO();
                // Finds the order by the same triple that GravarDadosPedidos used. If nothing
                // matches, id_pedido is -1.
                item.id_pedido = FNC.getIdPedido(lstPedidos, ConvertValue.ToString(linha["COO"]), ConvertValue.ToString(linha["CODPDV"]), ConvertValue.ToDateTime(linha["DTMOVTO"]));
                item.id_produto = FNC.getIdProduto(lstProdutos, ConvertValue.ToString(linha["CODBARRA"]));
                item.quantidade = ConvertValue.ToDecimal(linha["QTDE"]);
                item.valor_unitario = ConvertValue.ToDecimal(linha["VLRUNIT"]);
                item.valor_ipi = ConvertValue.ToDecimal(linha["VLRIPI"]);
                item.desconto = ConvertValue.ToDecimal(linha["VLRDESC"]);
                bsItem.Tab = item;
                // Existence is checked in PWS for each row on the pair of order and product.
                bool existe = Solus.SolusSQL.Consulta(DataBasePWS, "SELECT 1 FROM `" + DataBasePWS.Conn.Database + "`.`pedidos_produtos` WHERE `id_pedido` = @p0 AND `id_produto` = @p1",
                    item.id_pedido, item.id_produto).Rows.Count > 0;
                // When a second row has the same order and product, it finds the first row's
                // record and updates it with its own values.
                if (bsItem.Save(existe ? enmCrud.upd : enmCrud.ins))
                    return null;
                return "Houve uma falha ao gravar o produto " + linha["CODBARRA"] + " do pedido : " + linha["COO"] + " | " + linha["CODPDV"];
            });
        }

        /// <summary>Grava as parcelas das vendas, depois de apagar as que o pedido já tinha no PWS</summary>
        public void GravarDadosPedidosParcelas(DataTable tbParcelas, ref int countErros, List<dadosPEDIDO> lstPedidos)
        {
            // Parcels are always inserted. Replacing them is done by the delete below, not by
            // updates.
            bsDadosPEDIDO_PARCELA bsParcela = new bsDadosPEDIDO_PARCELA(DataBasePWS, sqlAss, formatoDataDBPWS);
            // Captured by the lambda, so it keeps its value from one row to the next. It starts at
            // -1, so the first row with a found order deletes that order's old parcels.
            int idPedidoAnterior = -1;
            countErros = Etapa.Gravar("Parcelas dos pedidos", tbParcelas, linha =>
            {
                DateTime data = ConvertValue.ToDateTime(linha["DTMOVTO"]);
                dadosPEDIDO_PARCELA parcela = new dadosPEDIDO_PARCELA();
                parcela.id_pedido = FNC.getIdPedido(lstPedidos, ConvertValue.ToString(linha["COO"]), ConvertValue.ToString(linha["CODPDV"]), data);
                // Old parcels are deleted only when the order changes from the previous row, so
                // each order's parcels must be contiguous in tbParcelas. Rows for A, A, B delete A
                // once and B once. Rows for A, B, A delete A a second time, which removes the A
                // parcel just inserted.
                if (parcela.id_pedido != idPedidoAnterior)
                    FNC.ApagaPedidoParcelasByIdPedido(DataBasePWS, idPedidoAnterior = parcela.id_pedido);
                parcela.data = ConvertValue.ToDateTime(linha["DTVENCTO"]);
                // The day count runs from the sale date to the due date, as FNC.getQtdeDias
                // computes it.
                parcela.dias = FNC.getQtdeDias(data, parcela.data);
                parcela.valor_parcela = ConvertValue.ToDecimal(linha["VLRPARCELA"]);
                bsParcela.Tab = parcela;
                if (bsParcela.Save(enmCrud.ins))
                    return null;
                return "Houve uma falha ao inserir a parcela do pedido : " + linha["COO"] + " | " + linha["CODPDV"];
            });
        }
    }
}
