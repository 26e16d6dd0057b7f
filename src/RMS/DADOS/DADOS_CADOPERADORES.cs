/*
 * Imports operator records from a DataTable into two tables. For each row with a valid
 * PDVOC_CODIGO, it first writes a collaborator to CDCOLABORADORES using that code as its key. Only
 * if that write succeeds does it write the operator to CDOPERADORES, with a password and
 * permission flags derived from the row. Each write is an update when a count query finds the key
 * already stored, and an insert otherwise. Failures add to countErros and to one StringBuilder,
 * which is handed to the progress display after every row.
 */
using System;
using System.Text;
using System.Data;
using Draberix.Database;
using Draberix.Sql_Assistant;
using Draberix.Class;
using Draberix.Security;

namespace Draberix.Arquivos.RMS.DADOS
{
    class DADOS_CADOPERADORES
    {
        /// <summary>
        /// Created once in the constructor over Global.db and passed to every bsCDOPERADORES and
        /// bsCDCOLABORADORES this class creates.
        /// </summary>
        private SqlAssistant sqlAss;

        /// <summary>
        /// Maps one CDOPERADORES record onto SqlAssistant fields and runs the INSERT or UPDATE for
        /// it.
        /// </summary>
        private class bsCDOPERADORES : mdlCrud
        {
            public bsCDOPERADORES(DatabaseConnection adb, SqlAssistant asa) : base(adb, asa)
            {
                Tab = new CDOPERADORES();
            }

            public CDOPERADORES Tab { get; set; }

            public void Assign(bsCDOPERADORES bs)
            {
                Tab.Assign(bs.Tab);
            }

            public override void Open(int id)
            {

            }

            /// <summary>
            /// An update writes only IDCDCOLABORADORES, NOME, DTALTER and HRALTER, so a re-import
            /// keeps the stored password and permission flags. An insert also writes SENHA, every
            /// flag and CODOPER.
            /// </summary>
            public override bool Save(enmCrud tp)
            {
                sa.Clear();
                sa.Table = "CDOPERADORES";

                sa.AddField("IDCDCOLABORADORES", Tab.IDCDCOLABORADORES);
                sa.AddField("NOME", Tab.NOME);

                // Password and permission columns are sent only on insert.
                if (tp == enmCrud.Inserting)
                {
                    sa.AddField("SENHA", Tab.SENHA);
                    sa.AddField("FECHAPDV", Tab.FECHAPDV);
                    sa.AddField("FECHAMENTODIA", Tab.FECHAMENTODIA);
                    sa.AddField("CANCELAITEM", Tab.CANCELAITEM);
                    sa.AddField("CANCELACUPOM", Tab.CANCELACUPOM);
                    sa.AddField("CANCELAESPECIAL", Tab.CANCELAESPECIAL);
                    sa.AddField("ABREGAVETA", Tab.ABREGAVETA);
                    sa.AddField("LIBERADESCONTO", Tab.LIBERADESCONTO);
                    sa.AddField("LIBERACLIENTE", Tab.LIBERACLIENTE);
                    sa.AddField("CANCELACOMANDA", Tab.CANCELACOMANDA);
                    sa.AddField("GERENCIA", Tab.GERENCIA);
                    sa.AddField("INATIVO", Tab.INATIVO);
                    sa.AddField("TRANSFERECOMANDA", Tab.TRANSFERECOMANDA);
                    sa.AddField("ALTERPDV", Tab.ALTERPDV);
                    sa.AddField("OUTROS_SERVICOS", Tab.OUTROS_SERVICOS);
                    sa.AddField("CANCELAR_ITEM_COMANDA", Tab.CANCELAR_ITEM_COMANDA);
                    sa.AddField("BLOQUEAR_COMANDA", Tab.BLOQUEAR_COMANDA);
                    sa.AddField("SAIR_COMANDA", Tab.SAIR_COMANDA);
                    sa.AddField("CONSULTA_MAPA_MESAS", Tab.CONSULTA_MAPA_MESAS);
                    sa.AddField("BAIXAR_TITULO", Tab.BAIXAR_TITULO);
                }

                sa.AddField("DTALTER", enmTypeDateField.Date, Tab.DTALTER);
                sa.AddField("HRALTER", enmTypeDateField.Time, Tab.HRALTER);

                bool rtn = false;
                // CODOPER is the key. It is added as a column only on insert; on update it goes
                // into the WHERE clause by string concatenation instead.
                if (tp == enmCrud.Inserting)
                {
                    sa.AddField("CODOPER", Tab.CODOPER);
                    rtn = sa.Insert();
                }
                else
                    rtn = sa.Update(" where CODOPER = " + Tab.CODOPER);

                return rtn;
            }
        }

        /// <summary>
        /// Same pattern for CDCOLABORADORES, except that every data column is written on both
        /// insert and update.
        /// </summary>
        private class bsCDCOLABORADORES : mdlCrud
        {
            public bsCDCOLABORADORES(DatabaseConnection adb, SqlAssistant asa) : base(adb, asa)
            {
                Tab = new CDCOLABORADORES();
            }

            public CDCOLABORADORES Tab { get; set; }

            public void Assign(bsCDCOLABORADORES bs)
            {
                Tab.Assign(bs.Tab);
            }

            public override void Open(int id)
            {

            }

            /// <summary>
            /// IDCDCOLABORADORES is the key. It is added as a column only on insert and is
            /// otherwise used in the UPDATE's WHERE clause.
            /// </summary>
            public override bool Save(enmCrud tp)
            {

                sa.Clear();
                sa.Table = "CDCOLABORADORES";

                sa.AddField("NR_MATRICULA", Tab.NR_MATRICULA);
                sa.AddField("CODLOJA", Tab.CODLOJA);
                sa.AddField("NOME", Tab.NOME);
                sa.AddField("DTNASC", enmTypeDateField.Date, Tab.DTNASC);
                sa.AddField("RG", Tab.RG);
                sa.AddField("CPF", Tab.CPF);
                sa.AddField("CNPJ", Tab.CNPJ);
                sa.AddField("IE", Tab.IE);
                sa.AddField("TIPO_PESSOA", Tab.TIPO_PESSOA);
                sa.AddField("ENDERECO", Tab.ENDERECO);
                sa.AddField("BAIRRO", Tab.BAIRRO);
                sa.AddField("CIDADE", Tab.CIDADE);
                sa.AddField("UF", Tab.UF);
                sa.AddField("CEP", Tab.CEP);
                sa.AddField("DTADMISSAO", enmTypeDateField.Date, Tab.DTADMISSAO);
                sa.AddField("DTDEMISSAO", enmTypeDateField.Date, Tab.DTDEMISSAO);
                sa.AddField("EMAIL", Tab.EMAIL);
                sa.AddField("TELEFONE1", Tab.TELEFONE1);
                sa.AddField("TELEFONE2", Tab.TELEFONE2);
                sa.AddField("OBS", Tab.OBS);
                sa.AddField("INATIVO", Tab.INATIVO);
                sa.AddField("DTALTER", enmTypeDateField.Date, Tab.DTALTER);
                sa.AddField("HRALTER", enmTypeDateField.Time, Tab.HRALTER);
                sa.AddField("DIA_PGTO", Tab.DIA_PGTO);
                sa.AddField("NRCASA", Tab.NRCASA);

                bool rtn = false;
                if (tp == enmCrud.Inserting)
                {
                    sa.AddField("IDCDCOLABORADORES", Tab.IDCDCOLABORADORES);
                    rtn = sa.Insert();
                }
                else
                    rtn = sa.Update(" where IDCDCOLABORADORES = " + Tab.IDCDCOLABORADORES);

                return rtn;
            }
        }

        /// <summary>
        /// Every database access in this class goes through Global.db, including the SqlAssistant
        /// built here.
        /// </summary>
        public DADOS_CADOPERADORES()
        {
            sqlAss = new SqlAssistant(Global.db);
        }

        /// <summary>
        /// Both fields are replaced with fresh instances at the start of each row, so no values
        /// carry over from the previous row.
        /// </summary>
        bsCDOPERADORES bsOperadores;
        bsCDCOLABORADORES bsColaboradores;

        /// <summary>
        /// countErros is reset to 0 on entry. A null or empty table writes nothing, and any
        /// exception outside the per-row handler aborts the whole import.
        /// </summary>
        public void GravarDadosOperadores(DataTable dtOperadores, ref int countErros)
        {
            countErros = 0;
            try
            {
                // A single server timestamp is read once and used as DTALTER and HRALTER for every
                // row written in this run.
                DateTime dtaTime = Global.db.DateTimeServer();

                if (dtOperadores != null && dtOperadores.Rows.Count > 0)
                {
                    // Never cleared inside the loop, so each progress call and each log save
                    // receives every message gathered so far.
                    StringBuilder sb = new StringBuilder();

                    RMS.MostrarCabecalhoProcesso("     Operadores", dtOperadores.Rows.Count);

                    int cont = 0;
                    int cont_gravados = 0;

                    while (cont < dtOperadores.Rows.Count)
                    {
                        // Counts this row's successful saves: 1 after the collaborator, 2 after
                        // the operator as well.
                        int contRegistro = 0;

                        bsOperadores = new bsCDOPERADORES(Global.db, sqlAss);
                        bsColaboradores = new bsCDCOLABORADORES(Global.db, sqlAss);

                        int codRefOperador = ConvertValue.ToInt(dtOperadores.Rows[cont]["PDVOC_CODIGO"]);

                        // The assignment stores the code in CODOPER and passes the same value to
                        // the check. A row that fails the check is skipped without counting an
                        // error, but cont still advances.
                        if (RMS.HasValidValue(bsOperadores.Tab.CODOPER = codRefOperador))
                        {
                            try
                            {
                                //Colaborador
                                bsColaboradores.Tab.IDCDCOLABORADORES = bsOperadores.Tab.CODOPER;
                                // The collaborator key reuses the operator code, so operator 15 is
                                // linked to collaborator 15.
                                bsColaboradores.Tab.NR_MATRICULA = ConvertValue.ToString(dtOperadores.Rows[cont]["PDVOC_MATRICULA"]);
                                bsColaboradores.Tab.NOME = ConvertValue.ToString(dtOperadores.Rows[cont]["PDVOC_NOME"]);
                                // Only matrícula and name come from the row; the store is fixed at
                                // "1" and the other personal fields get empty strings or
                                // default(DateTime).
                                bsColaboradores.Tab.CODLOJA = "1";
                                bsColaboradores.Tab.DTNASC = new DateTime();
                                bsColaboradores.Tab.RG = "";
                                bsColaboradores.Tab.CPF = "";
                                bsColaboradores.Tab.CNPJ = "";
                                bsColaboradores.Tab.IE = "";
                                bsColaboradores.Tab.TIPO_PESSOA = "";
                                bsColaboradores.Tab.ENDERECO = "";
                                bsColaboradores.Tab.BAIRRO = "";
                                bsColaboradores.Tab.CIDADE = "";
                                bsColaboradores.Tab.UF = "";
                                bsColaboradores.Tab.CEP = "";
                                bsColaboradores.Tab.DTADMISSAO = new DateTime();
                                bsColaboradores.Tab.DTDEMISSAO = new DateTime();
                                bsColaboradores.Tab.EMAIL = "";
                                bsColaboradores.Tab.TELEFONE1 = "";
                                bsColaboradores.Tab.TELEFONE2 = "";
                                bsColaboradores.Tab.OBS = "";
                                bsColaboradores.Tab.INATIVO = false;
                                bsColaboradores.Tab.DTALTER = dtaTime;
                                bsColaboradores.Tab.HRALTER = dtaTime;
                                bsColaboradores.Tab.DIA_PGTO = 0;
                                bsColaboradores.Tab.NRCASA = 0;

                                // A name that fails the check skips the collaborator and, because
                                // contRegistro stays 0, the operator as well.
                                if (RMS.HasValidValue(bsColaboradores.Tab.NOME))
                                {
                                    // Decides between update and insert by whether a collaborator
                                    // with this id already exists.
                                    bool isUpdating = Global.db.SQL("select count(idcdcolaboradores) from cdcolaboradores where idcdcolaboradores = " + bsColaboradores.Tab.IDCDCOLABORADORES).ToInt() > 0;

                                    if (isUpdating)
                                    {
                                        if (bsColaboradores.Save(enmCrud.Updating))
                                        {
                                            contRegistro++;
                                        }
                                        else
                                        {
                                            countErros++;
                                            sb.Append("Houve uma falha ao atualizar Colaborador : " + bsColaboradores.Tab.IDCDCOLABORADORES + " " + bsColaboradores.Tab.NOME);
                                        }
                                    }
                                    else
                                    {
                                        if (bsColaboradores.Save(enmCrud.Inserting))
                                            contRegistro++;
                                        else
                                        {
                                            countErros++;
                                            sb.Append("Houve uma falha ao inserir Colaborador : " + bsColaboradores.Tab.IDCDCOLABORADORES + " " + bsColaboradores.Tab.NOME);
                                        }
                                    }
                                }
                                else
                                {
                                    // The placeholder only makes the message readable. NOME is
                                    // replaced by "vazio" or "nulo" after the check, so this value
                                    // is never saved.
                                    if (bsColaboradores.Tab.NOME == "")
                                        bsColaboradores.Tab.NOME = "vazio";
                                    else if (bsColaboradores.Tab.NOME == null)
                                        bsColaboradores.Tab.NOME = "nulo";

                                    countErros++;
                                    sb.Append("O valor de NOME do Operador " + bsColaboradores.Tab.IDCDCOLABORADORES + " não pode ser " + bsColaboradores.Tab.NOME + "\n");
                                    Global.log.Save(sb.ToString() + "\nSrc: GravarDadosOperadores();");
                                }

                                //Operador
                                if (contRegistro > 0)
                                {
                                    // Runs only when the collaborator was saved; the operator
                                    // points to that collaborator's id.
                                    bsOperadores.Tab.IDCDCOLABORADORES = bsColaboradores.Tab.IDCDCOLABORADORES;
                                    bsOperadores.Tab.CODOPER = ConvertValue.ToInt(dtOperadores.Rows[cont]["PDVOC_CODIGO"]);
                                    // The operator's NOME is the PDV login, not the person's name.
                                    bsOperadores.Tab.NOME = ConvertValue.ToString(dtOperadores.Rows[cont]["PDVOC_LOGIN_PDV"]);
                                    // INATIVO is false only when PDVOC_ATIVO is exactly "S". For
                                    // example, "S" becomes "N" and so false, while "N", "s" or ""
                                    // become "S" and so true.
                                    bsOperadores.Tab.INATIVO = (ConvertValue.ToString(dtOperadores.Rows[cont]["PDVOC_ATIVO"]) == "S" ? "N" : "S") == "S"; //PDVOC_ATIVO Nao/Sim
                                    string senhaPDV = ConvertValue.ToString(dtOperadores.Rows[cont]["PDVOC_SENHA_PDV"]);
                                    string tipo_pdvoc_adm = ConvertValue.ToString(dtOperadores.Rows[cont]["PDVOC_ADM"]);//PDVOC_ADM: T=true ou F=false
                                    string tipo_pdvoc_tipo = ConvertValue.ToString(dtOperadores.Rows[cont]["PDVOC_TIPO"]);//PDVOC_TIPO: O=Operador;S=Supervisor;
                                    // The comparison ignores case: ADM "t" alone, or TIPO "s" or
                                    // "g", makes the operator a supervisor, whatever the other
                                    // column holds.
                                    bool supervisor = tipo_pdvoc_adm.ToUpper() == "T" || tipo_pdvoc_tipo.ToUpper() == "S" || tipo_pdvoc_tipo.ToUpper() == "G";
                                    // When PDVOC_SENHA_PDV is empty, the operator code is used as
                                    // the password, so operator 15 gets Crypto("15").
                                    string senhaCriptografada = Criptografy.Crypto(senhaPDV != "" ? senhaPDV : ConvertValue.ToString(bsOperadores.Tab.CODOPER));
                                    bsOperadores.Tab.SENHA = senhaCriptografada;
                                    // FECHAPDV, ABREGAVETA, TRANSFERECOMANDA, OUTROS_SERVICOS,
                                    // BLOQUEAR_COMANDA, SAIR_COMANDA, CONSULTA_MAPA_MESAS and
                                    // BAIXAR_TITULO are granted to every operator; the remaining
                                    // flags follow supervisor.
                                    bsOperadores.Tab.FECHAPDV = true;
                                    bsOperadores.Tab.FECHAMENTODIA = supervisor;
                                    bsOperadores.Tab.CANCELAITEM = supervisor;
                                    bsOperadores.Tab.CANCELACUPOM = supervisor;
                                    bsOperadores.Tab.CANCELAESPECIAL = supervisor;
                                    bsOperadores.Tab.ABREGAVETA = true;
                                    bsOperadores.Tab.LIBERADESCONTO = supervisor;
                                    bsOperadores.Tab.LIBERACLIENTE = supervisor;
                                    bsOperadores.Tab.CANCELACOMANDA = supervisor;
                                    bsOperadores.Tab.GERENCIA = supervisor;
                                    bsOperadores.Tab.TRANSFERECOMANDA = true;
                                    bsOperadores.Tab.ALTERPDV = supervisor;
                                    bsOperadores.Tab.OUTROS_SERVICOS = true;
                                    bsOperadores.Tab.CANCELAR_ITEM_COMANDA = supervisor;
                                    bsOperadores.Tab.BLOQUEAR_COMANDA = true;
                                    bsOperadores.Tab.SAIR_COMANDA = true;
                                    bsOperadores.Tab.CONSULTA_MAPA_MESAS = true;
                                    bsOperadores.Tab.BAIXAR_TITULO = true;
                                    bsOperadores.Tab.DTALTER = dtaTime;
                                    bsOperadores.Tab.HRALTER = dtaTime;

                                    if (string.IsNullOrEmpty(tipo_pdvoc_tipo))
                                        tipo_pdvoc_tipo = "O";
                                    else
                                        switch (tipo_pdvoc_tipo.ToUpper())
                                        {
                                            case "S": break; //GERENCIA                                           
                                            case "G": break;//GERENCIA                                         
                                        }

                                    // Both the code and the collaborator id must match. A stored
                                    // operator with this code but a different collaborator takes
                                    // the insert path.
                                    bool isUpdating = Global.db.SQL("select count(codoper) from cdoperadores where codoper = " + bsOperadores.Tab.CODOPER + " and idcdcolaboradores = " + bsOperadores.Tab.IDCDCOLABORADORES).ToInt() > 0;

                                    if (isUpdating)
                                    {
                                        if (bsOperadores.Save(enmCrud.Updating))
                                        {
                                            contRegistro++;
                                        }
                                        else
                                        {
                                            countErros++;
                                            sb.Append("Houve uma falha ao atualizar Operador : " + bsOperadores.Tab.CODOPER + " " + bsOperadores.Tab.NOME);
                                        }
                                    }
                                    else
                                    {
                                        if (bsOperadores.Save(enmCrud.Inserting))
                                        {
                                            contRegistro++;
                                        }
                                        else
                                        {
                                            countErros++;
                                            sb.Append("Houve uma falha ao inserir Operador : " + bsOperadores.Tab.CODOPER + " " + bsOperadores.Tab.NOME);
                                        }
                                    }

                                    // A row counts as written only when both the collaborator and
                                    // the operator were saved.
                                    if (contRegistro >= 2)
                                    {
                                        cont_gravados++;
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                sb.Append(ex.Message);
                                Global.log.Save(ex);

                                countErros++;
                            }
                        }

                        // Advances for skipped and failed rows too, so each input row is visited
                        // exactly once.
                        cont++;
                        RMS.MostrarRegistroAtual(true, cont_gravados, sb);
                    } //while

                    RMS.MostrarRegistrosNaoProcessados(countErros);
                }
            }
            catch (Exception ex)
            {
                // Reached only when the failure is outside the per-row handler, for example while
                // reading the server time. It logs and flags the overall progress as aborted.
                string msg = "Processo de gravação de cadastro de operadores abortado pelo sistema!";
                Global.log.Save(msg, ex);
                RMS.SetaProgressoTotal(-1, -1, true, "\n" + msg, -1);
            }
        }
    }
}
