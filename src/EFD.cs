/*
 * Builds an EFD ICMS/IPI text file in memory and then writes it to disk. geraArquivoEFD stores the
 * period, store and accountant codes, then calls one generator per record in fixed file order.
 * Each generator builds a Registro_* object, takes its lines through an out list, appends them to
 * linhasArquivo and, for blocks 0 and H, bumps a per-block counter. The closing records (0990,
 * C990, H990, E990, 9900, 9990, 9999) get their counts from those counters or by rescanning
 * linhasArquivo, so each must run after every line it counts. gravarArquivo and gravarArquivoEFD
 * only write what linhasArquivo already holds, so they must follow geraArquivoEFD.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draberix.Database;
using Draberix.Log_Events;
using Draberix.Functions;


namespace Draberix.Arquivos
{
    public class EFD
    {
        /// <summary>
        /// Products returned by the 0200 generator, kept so that H010 can list inventory for the
        /// same products; this is why 0200 must run before H010.
        /// </summary>
        List<StructsEFD.stcProdutos> listaProdutos = new List<StructsEFD.stcProdutos>();
        /// <summary>
        /// Every line of the output file, in write order. Block 0, block H and the 9001/9990/9999
        /// lines are wrapped in pipes before they are added, while C, E and 9900 lines are appended
        /// exactly as their Registro objects return them. Nothing in this class clears the list, so
        /// a second geraArquivoEFD call on the same instance appends after the first file's lines.
        /// </summary>
        List<string> linhasArquivo = new List<string>();
        /// <summary>
        /// Output buffers of the record generators; each one is replaced through the out parameter
        /// when its record is generated and is then copied into linhasArquivo.
        /// </summary>
        List<string> R0000 = new List<string>();
        List<string> R0001 = new List<string>();
        List<string> R0005 = new List<string>();
        List<string> R0100 = new List<string>();
        List<string> R0190 = new List<string>();
        List<string> R0200 = new List<string>();
        List<string> R0205 = new List<string>();
        List<string> R0990 = new List<string>();
        /// <summary>
        /// Counts the strings added to block 0 before 0990; the 0990 generator receives this value
        /// plus one so the count includes the 0990 line itself.
        /// </summary>
        int linhasBloco0 = 0;
        List<string> RC001 = new List<string>();
        List<string> RC350 = new List<string>();
        List<string> RC400 = new List<string>();
        List<string> RC990 = new List<string>();
        /// <summary>
        /// Filled by scanning linhasArquivo in geraRegistroRC990, not incremented as C lines are
        /// added.
        /// </summary>
        int linhasBlocoC = 0;
        List<string> RE001 = new List<string>();
        List<string> RE100 = new List<string>();
        List<string> RE110 = new List<string>();
        List<string> RE116 = new List<string>();
        List<string> RE990 = new List<string>();
        List<string> RH001 = new List<string>();
        List<string> RH005 = new List<string>();
        List<string> RH010 = new List<string>();
        List<string> RH990 = new List<string>();
        /// <summary>
        /// Counts the block H strings added by H001, H005 and H010; H990 receives this value plus
        /// one.
        /// </summary>
        int linhasBlocoH = 0;
        List<string> R9001 = new List<string>();
        List<string> R9900 = new List<string>();
        List<string> R9990 = new List<string>();
        List<string> R9999 = new List<string>();
        int linhasBloco9 = 0;

        /// <summary>
        /// Request data (period, inventory flag, layout version code) that the parameterless
        /// generators read from here.
        /// </summary>
        StructsEFD.stcRegEFD estruturaEFD;
        int codLoja;
        int codContabilista;
        /// <summary>
        /// Set only in geraRegistroRH005, so it stays false unless H005 ran and reported a nonzero
        /// stock total; it alone decides whether H010 is generated.
        /// </summary>
        bool geraH010;

        /// <param name="oDb">Conexão com banco de dado Draberix.Database.DatabaseConnection</param>
        public EFD(DatabaseConnection oDb) : this(oDb, new LogEvents()) { }

        /// <param name="oDb">Conexão com banco de dado Draberix.Database.DatabaseConnection</param>
        /// <param name="oLogEvents">Log Events</param>
        public EFD(DatabaseConnection oDb, LogEvents oLogEvents)
        {
            // The connection and the log go into static Global fields, so constructing another EFD
            // replaces them for every instance.
            Global.db = oDb;
            Global.log = oLogEvents;
        }

       
        /// <param name="aStructcRegEFD">Estrutura da EFD a ser gerada</param>
        /// <returns>True se gerou o arquivo com sucesso</returns>
        public bool geraArquivoEFD(StructsEFD.stcRegEFD aStructcRegEFD, int oCodLoja, int oCodContabilista, enmVersaoEFD aVersaoEFD)
        {
            try
            {
                
                // The inputs are stored in fields because the block 0 and block H generators take
                // no parameters and read them from here.
                estruturaEFD = aStructcRegEFD;
                codLoja = oCodLoja;
                codContabilista = oCodContabilista;
                // An enum value not handled in getVersao gives an empty version code, which is
                // stored in the structure handed to Registro_0000.
                estruturaEFD.codigoVersao = getVersao(aVersaoEFD);

                // Every step is combined with &=, which evaluates both operands for bool. Every
                // generator therefore still runs after one fails, and the method returns true only
                // if all of them succeeded. Each generator catches and logs its own exceptions and
                // returns false, so a failing record leaves the other records' lines in the file.
                bool flgGerou = true;

                // Geração  do bloco 0.
                flgGerou &= geraRegistroR0000();
                flgGerou &= geraRegistroR0001();
                flgGerou &= geraRegistroR0005();                // Dados da Empresa
                flgGerou &= geraRegistroR0100();                // Contabilista
                flgGerou &= geraRegistroR0190();                // Unidades de medida comerciais
                flgGerou &= geraRegistroR0200();                // Lista de produtos vendidos ou érmuta no periodo: cod de barras, descricao, unidade, etc
                // Must stay last in block 0 because it reads linhasBloco0 as accumulated by the
                // calls above.
                flgGerou &= geraRegistroR0990();                // informa a qtde de linhas do bloco 0



                // Block C starts here. The dates come straight from the argument; they are the
                // same values stored in estruturaEFD.
                flgGerou &= geraRegistroRC001(aStructcRegEFD.dataInicial, aStructcRegEFD.dataFinal);

                // Linhas do registro C350
                flgGerou &= geraRegistroRC350(aStructcRegEFD.dataInicial, aStructcRegEFD.dataFinal);         // Vendas diárias de mercadorias não contribuintes do IPI
                flgGerou &= geraRegistroRC400();
                // Counts C lines across the whole file, so it must come after every C record.
                flgGerou &= geraRegistroRC990();              // finaliza o bloco C



                // Sem informações do bloco D
                linhasArquivo.Add("|D001|1|");  
                linhasArquivo.Add("|D990|2|"); 




                // Block E lines are appended as returned; E990 then counts them across the file,
                // so it must follow E116.
                flgGerou &= geraRegistroRE001();                                        // Inicio do bloco E
                flgGerou &= geraRegistroRE100(aStructcRegEFD.dataInicial, aStructcRegEFD.dataFinal);            // periodo de apuração (mensal, semanal, diario)
                flgGerou &= geraRegistroRE110(aStructcRegEFD.dataInicial, aStructcRegEFD.dataFinal);
                flgGerou &= geraRegistroRE116(aStructcRegEFD.dataInicial, aStructcRegEFD.dataFinal);
                flgGerou &= geraRegistroRE990();
                


                // H001 receives the inventory flag. H005 runs only when that flag is set, and H010
                // runs only if H005 also found a nonzero stock value.
                flgGerou &= geraRegistroRH001(aStructcRegEFD.informarInventario);

                if (aStructcRegEFD.informarInventario)
                    flgGerou &= geraRegistroRH005();
                // When informarInventario is false, H005 is skipped and geraH010 keeps its default
                // of false, so H010 is skipped as well.
                if (geraH010)
                    flgGerou &= geraRegistroRH010();

                flgGerou &= geraRegistroRH990();





                // Sem informações do bloco 1
                linhasArquivo.Add("|1001|1|");                  
                linhasArquivo.Add("|1990|2|");                  


                
                // Block 9 order matters. 9900 counts each record code present so far and adds
                // fixed entries for 9990 and 9999, which are written after it. 9990 and 9999 then
                // count lines in the nearly finished list.
                flgGerou &= geraRegistroR9001();                                        // Registros do bloco 9: contador de registros
                flgGerou &= geraRegistroR9900();
                flgGerou &= geraRegistroR9990();
                flgGerou &= geraRegistroR9999();


                
                return flgGerou;
            }
            catch (Exception e)
            {
                // Reached only for failures outside the per-record generators, since those catch
                // their own exceptions.
                Global.log.Save("Houve uma falha ao tentar gerar o arquivo EFD!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Retorna a sigla da versão do leiaute que será gerado o arquivo
        /// </summary>
        /// <param name="aVersaoEFD">Versão do leiaute da EFD</param>
        private string getVersao(enmVersaoEFD aVersaoEFD)
        {
            try
            {
                // Maps each layout enum value to its three-digit code; for example, VRS102 gives
                // "003". Any other value returns an empty string instead of throwing.
                switch (aVersaoEFD)
                {
                    case enmVersaoEFD.VRS100:
                        return "001";

                    case enmVersaoEFD.VRS101:
                        return "002";

                    case enmVersaoEFD.VRS102:
                        return "003";

                    case enmVersaoEFD.VRS103:
                        return "004";

                    default:
                        return "";
                }
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao setar a versão do layout EFD!\nSrc: " + e.Source, e);
                return "VRSINVALIDA";
            }
        }


        /// <summary>
        /// Registro 0000
        /// </summary>
        private bool geraRegistroR0000()
        {
            try
            {
                bool flg = false;
                // Receives the whole request structure and the store code.
                Registro_0000 oR0000 = new Registro_0000(estruturaEFD, codLoja);
                flg = oR0000.geraRegistro(out R0000);

                foreach (string l in R0000)
                {
                    // Each returned string is wrapped in pipes before it enters the file and is
                    // counted toward 0990.
                    linhasArquivo.Add("|" + l + "|");
                    linhasBloco0++;
                }
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro R0000!\nSrc: " + e.Source, e);
                return false;
            }
        }



        /// <summary>
        /// Registro 0001
        /// </summary>
        private bool geraRegistroR0001()
        {
            try
            {
                bool flg = false;
                Registro_0001 oR0001 = new Registro_0001();
                flg = oR0001.geraRegistro(out R0001);

                foreach (string l in R0001)
                {
                    linhasArquivo.Add("|" + l + "|");
                    linhasBloco0++;
                }

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro 0001!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 0005
        /// </summary>
        private bool geraRegistroR0005()
        {
            try
            {
                bool flg = false;
                Registro_0005 oR0005 = new Registro_0005(codLoja);
                flg = oR0005.geraRegistro(out R0005);


                foreach (string l in R0005)
                {
                    linhasArquivo.Add("|" + l + "|");
                    linhasBloco0++;
                }
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro 0005!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 0100
        /// </summary>
        private bool geraRegistroR0100()
        {
            try
            {
                bool flg = false;
                Registro_0100 oR0100 = new Registro_0100(codContabilista);
                flg = oR0100.geraRegistro(out R0100);


                foreach (string l in R0100)
                {
                    linhasArquivo.Add("|" + l + "|");
                    linhasBloco0++;
                }
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro 0005!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 0190
        /// </summary>
        private bool geraRegistroR0190()
        {
            try
            {
                bool flg = false;
                // Built from the request period, like 0200 below.
                Registro_0190 oR0190 = new Registro_0190(estruturaEFD.dataInicial, estruturaEFD.dataFinal);
                flg = oR0190.geraRegistro(out R0190);


                foreach (string l in R0190)
                {
                    linhasArquivo.Add("|" + l + "|");
                    linhasBloco0++;
                }
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro 0005!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 0200
        /// </summary>
        private bool geraRegistroR0200()
        {
            try
            {
                bool flg = false;
                Registro_0200 oR0200 = new Registro_0200(estruturaEFD.dataInicial, estruturaEFD.dataFinal);
                flg = oR0200.geraRegistro(out R0200);
                // Captured regardless of the flag returned, so H010 later sees whatever list this
                // Registro_0200 object holds.
                listaProdutos = oR0200.produtos;

                foreach (string l in R0200)
                {
                    linhasArquivo.Add("|" + l + "|");
                    linhasBloco0++;
                }
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro R0200!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 0990
        /// </summary>
        private bool geraRegistroR0990()
        {
            try
            {
                bool flg = false;
                // Example: if the generators above added 17 strings, Registro_0990 gets 18, the
                // extra one being the 0990 line itself. The 0990 lines are not added to
                // linhasBloco0.
                Registro_0990 oR0990 = new Registro_0990((linhasBloco0 + 1));
                flg = oR0990.geraRegistro(out R0990);

                foreach (string l in R0990)
                    linhasArquivo.Add("|" + l + "|");

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro R0990!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro C001
        /// </summary>
        private bool geraRegistroRC001(DateTime dtInicio, DateTime dtFim)
        {
            try
            {
                bool flg = false;
                Registro_C001 oC001 = new Registro_C001(dtInicio, dtFim);
                flg = oC001.geraRegistro(out RC001);

                // C lines are added as returned, without the pipe wrapping used in block 0.
                foreach (string l in RC001)
                    linhasArquivo.Add(l);

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro C001!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro C350
        /// </summary>
        private bool geraRegistroRC350(DateTime dtInicio, DateTime dtFim)
        {
            try
            {
                bool flg = false;
                Registro_C350 oC350 = new Registro_C350(dtInicio, dtFim);
                flg = oC350.geraRegistro(out RC350);

                foreach (string l in RC350)
                    linhasArquivo.Add(l);

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro C350!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro C400
        /// </summary>
        private bool geraRegistroRC400()
        {
            try
            {
                bool flg = false;
                Registro_C400 oC400 = new Registro_C400(estruturaEFD.dataInicial, estruturaEFD.dataFinal);
                flg = oC400.geraRegistro(out RC400);

                foreach (string l in RC400)
                    linhasArquivo.Add(l);

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro C350!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro C990
        /// </summary>
        private bool geraRegistroRC990()
        {
            try
            {
                
                // An entry may hold several lines joined with '\n', so each entry is split. Each
                // piece longer than two characters counts when its second character is 'C', the
                // first being the leading delimiter. Lines of blocks 0 and D carry a digit or 'D'
                // there, so only block C lines count. Example: an entry holding two C lines joined
                // by '\n' adds 2.
                linhasArquivo.ForEach(delegate(string match)
                {
                    string[] l = match.Split('\n');
                    foreach (string s in l)
                    {
                        if (s.Length > 2)
                            linhasBlocoC += s.Substring(1, 1) == "C" ? 1 : 0;
                    }
                });
                // Adds one for the C990 line itself. linhasBlocoC is a field that is never reset,
                // so a second run on the same instance adds to the first total.
                linhasBlocoC ++;

                // Cria o Registro C990
                bool flg = false;
                // The count passed in already includes C990, for example 41 when the file holds 40
                // C lines.
                Registro_C990 oC990 = new Registro_C990(linhasBlocoC);
                flg = oC990.geraRegistro(out RC990);

                foreach (string l in RC990)
                    linhasArquivo.Add(l);
               
                return flg;
            }

            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro C350!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro H001
        /// </summary>
        private bool geraRegistroRH001(bool geraInventario)
        {
            try
            {
                bool flg = false;
                Registro_H001 oH001 = new Registro_H001(geraInventario);
                flg = oH001.geraRegistro(out RH001);


                // Wrapped in pipes and counted toward H990.
                foreach (string l in RH001)
                {
                    linhasArquivo.Add("|" + l + "|");
                    linhasBlocoH++;
                }
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro H001!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro H005
        /// </summary>
        private bool geraRegistroRH005()
        {
            try
            {
                bool flg = false;
                Registro_H005 oH005 = new Registro_H005();
                flg = oH005.geraRegistro(out RH005);

                foreach (string l in RH005)
                {
                    linhasArquivo.Add("|" + l + "|");
                    linhasBlocoH++;
                }
                // A zero total stock value leaves geraH010 false, so no H010 detail lines follow.
                geraH010 = oH005.VlrTotalEstoque != 0;
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro H005!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro H010
        /// </summary>
        private bool geraRegistroRH010()
        {
            try
            {
                bool flg = false;
                // Uses the products captured from 0200, so H010 covers the same product set as the
                // 0200 lines.
                Registro_H010 oH010 = new Registro_H010(listaProdutos);
                flg = oH010.geraRegistro(out RH010);

                foreach (string l in RH010)
                {
                    linhasArquivo.Add("|" + l + "|");
                    linhasBlocoH++;
                }
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro H010!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro H990
        /// </summary>
        private bool geraRegistroRH990()
        {
            try
            {
                bool flg = false;
                // Example: one H001 line, one H005 line and 30 H010 lines make linhasBlocoH 32, so
                // H990 gets 33.
                Registro_H990 oH990 = new Registro_H990((linhasBlocoH + 1));
                flg = oH990.geraRegistro(out RH990);

                foreach (string l in RH990)
                    linhasArquivo.Add("|" + l + "|");
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro H990!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 9001
        /// </summary>
        private bool geraRegistroR9001()
        {
            try
            {
                bool flg = false;
                Registro_9001 oR9001 = new Registro_9001();
                flg = oR9001.geraRegistro(out R9001);


                foreach (string l in R9001)
                {
                    linhasArquivo.Add("|" + l + "|");
                    // This counter is incremented here, but 9990 below gets its count from
                    // FNC.getQtdeLinhas instead.
                    linhasBloco9++;
                }
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro 9001!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 9990
        /// </summary>
        private bool geraRegistroR9990()
        {
            try
            {
                bool flg = false;
                // The count returned for '9' plus one for the 9990 line. It runs after 9900, so
                // the 9900 lines already in the list are part of the count.
                Registro_9990 oR9990 = new Registro_9990((FNC.getQtdeLinhas(linhasArquivo, '9') + 1));
                flg = oR9990.geraRegistro(out R9990);

                foreach (string l in R9990)
                    linhasArquivo.Add("|" + l + "|");

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao gerar o registro 9990\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 9999
        /// </summary>
        private bool geraRegistroR9999()
        {
            try
            {
                bool flg = false;
                // The total returned for the whole list plus one for the 9999 line itself, which
                // is why this must be the last record.
                Registro_9999 oR9999 = new Registro_9999((FNC.getQtdeLinhas(linhasArquivo) + 1));
                flg = oR9999.geraRegistro(out R9999);

                foreach (string l in R9999)
                    linhasArquivo.Add("|" + l + "|");

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao gerar o registro 9999\nSrc: " + e.Source, e);
                return false;
            }
        }


        // Gerar o caminho do arquivo EFD
        public bool gravarArquivo(string oPathEFD)
        {
            // Directory mode: oPathEFD is treated as a folder and the file name is generated.
            return gravarArquivo(oPathEFD, false);
        }

        public bool gravarArquivo(string oPathEFD, bool oPathCompleto)
        {
            try
            {
                //Verifica se o diretorio ja existe
                if (!Directory.Exists(oPathEFD) && !oPathCompleto)
                    Directory.CreateDirectory(oPathEFD);


                if (!oPathCompleto)
                {
                    DateTime d = DateTime.Now;
                    // Each time part is left-padded so the name has a fixed width; for example,
                    // month 3 becomes "03" and millisecond 7 becomes "007". The name is a fixed
                    // ten-character prefix, then 17 timestamp digits, then ".txt".
                    string ano = d.Year.ToString().PadLeft(4, '0');
                    string mes = d.Month.ToString().PadLeft(2, '0');
                    string dia = d.Day.ToString().PadLeft(2, '0');
                    string hora = d.Hour.ToString().PadLeft(2, '0');
                    string min = d.Minute.ToString().PadLeft(2, '0');
                    string seg = d.Second.ToString().PadLeft(2, '0');
                    string mseg = d.Millisecond.ToString().PadLeft(3, '0');

                    string prefixo = "1112223333";


                    string nomeArquivo = prefixo + ano + mes + dia + hora + min + seg + mseg + ".txt";

                    //Adiciona o nome do arquivo
                    oPathEFD = oPathEFD + @"\" + nomeArquivo;
                }


                //Escreve os dados no arquivo
                Functions.Files.Write(oPathEFD, linhasArquivo, false);
                return true;
            }
            catch (Exception e)
            {
                Global.log.Save("Ocorreu um falha ao tentar gravar o arquivo sintegra!\nSrc:" + e.Source, e);
                return false;
            }
        }


        // Gera o arquivo EFD
        public bool gravarArquivoEFD(string pathGravacaoArquivo)
        {
            try
            {
                // An empty path returns false without writing anything.
                if (pathGravacaoArquivo != "")
                {
                    //Escreve os dados no arquivo
                    Functions.Files.Write(pathGravacaoArquivo, linhasArquivo, false);
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gravar o arquivo EFD!\nSrc:" + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro 9900
        /// </summary>
        private bool geraRegistroR9900()
        {
            try
            {
                bool flg = false;
                List<string> registros = new List<string>();

                // First pass: collects the four-character code at positions 1 to 4 of every
                // non-blank line across all entries; Distinct then keeps one copy of each, in
                // order of first appearance.
                foreach (string s in linhasArquivo)
                {
                    string[] l = s.Split('\n');
                    foreach (string re in l)
                        if (re.Trim() != "" && re.Trim() != "\r")
                            registros.Add(re.Substring(1, 4));
                }

                registros = registros.Distinct().ToList();

                // Second pass: counts the lines for each code and rewrites the entry as
                // "code:count". For example, "0200" found on 10 lines becomes "0200:10". Pieces of
                // two characters or fewer are skipped.
                for (int i = 0; i < registros.Count; i++)
                {
                    int counterRegistro = 0;
                    linhasArquivo.ForEach(delegate(string match)
                    {
                        string[] l = match.Split('\n');
                        foreach (string s in l)
                        {
                            if (s.Length > 2)
                                counterRegistro += (s.Substring(1, 4) == registros[i] ? 1 : 0);
                        }
                    });
                    registros[i] = registros[i] + ":" + counterRegistro;
                }

                // 9990 and 9999 are written after this record, so an entry with a count of 1 is
                // added by hand for each.
                registros.Add("9990:1");
                registros.Add("9999:1");

                // Cria o Registro 9900
                Registro_9900 oR9900 = new Registro_9900(registros);
                flg = oR9900.geraRegistro(out R9900);

                // 9900 lines are added as Registro_9900 returns them, without pipe wrapping.
                foreach (string l in R9900)
                    linhasArquivo.Add(l);

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao tentar gerar o registro H990!\nSrc: " + e.Source, e);
                return false;
            }
        }


        /// <summary>
        /// Registro E001
        /// </summary>
        private bool geraRegistroRE001()
        {
            try
            {
                bool flg = false;
                Registro_E001 oE001 = new Registro_E001();
                flg = oE001.geraRegistro(out RE001);

                foreach (string l in RE001)
                    linhasArquivo.Add(l);

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao gerar o registro E001\nSrc: " + e.Source, e);
                return false;
            }
        }

        /// <summary>
        /// Registro E100
        /// </summary>
        private bool geraRegistroRE100(DateTime DtInicio, DateTime DtFim)
        {
            try
            {
                bool flg = false;
                Registro_E100 oE100 = new Registro_E100(DtInicio, DtFim);
                flg = oE100.geraRegistro(out RE100);

                foreach (string l in RE100)
                    linhasArquivo.Add(l);

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao gerar o registro E100\nSrc: " + e.Source, e);
                return false;
            }
        }

        /// <summary>
        /// Registro E110
        /// </summary>
        private bool geraRegistroRE110(DateTime dtInicial, DateTime dtFinal)
        {
            try
            {
                // ==================================================
                // Registro E110    (Informação da Apuração do ICMS)
                // ==================================================
                bool flg = false;
                Registro_E110 oE110 = new Registro_E110(dtInicial, dtFinal);
                flg = oE110.geraRegistro(out RE110);

                foreach (string l in RE110)
                    linhasArquivo.Add(l);

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao gerar o registro E110\nSrc: " + e.Source, e);
                return false;
            }
        }

        /// <summary>
        /// Registro E116
        /// </summary>
        private bool geraRegistroRE116(DateTime dtInicial, DateTime dtFinal)
        {

            try
            {
                // ================================================================
                // Registro E116 (Informações de recolhimento do imposto por UF)
                // ================================================================
                bool flg = false;
                Registro_E116 oE116 = new Registro_E116(dtInicial, dtFinal);
                flg = oE116.geraRegistro(out RE116);

                foreach (string l in RE116)
                    linhasArquivo.Add(l);

                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao gerar o registro E116\nSrc: " + e.Source, e);
                return false;
            }
        }

        /// <summary>
        /// Registro E990
        /// </summary>
        private bool geraRegistroRE990()
        {
            try
            {
                bool flg = false;

                // Passes the count FNC.getQtdeLinhas returns for 'E' over the whole file,
                // unchanged.
                Registro_E990 oE990 = new Registro_E990((FNC.getQtdeLinhas(linhasArquivo, 'E')));
                flg = oE990.geraRegistro(out RE990);

                foreach (string l in RE990)
                    linhasArquivo.Add(l);
                return flg;
            }
            catch (Exception e)
            {
                Global.log.Save("Houve uma falha ao gerar o registro E990\nSrc: " + e.Source, e);
                return false;
            }
        }





    }
}
