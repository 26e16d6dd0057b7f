using System;

namespace Draberix.Arquivos
{
    #region StructsEFD
    public static class StructsEFD
    {
        public struct stcEmpresa
        {
            public string CNPJ;
            public string IE;
            public string RazaoSocial;
            public string Fantasia;
            public string Municipio;
            public string UF;
            public string Telefone;
            public string Fax;
            public string Logradouro;
            public string Numero;
            public string Complemento;
            public string Bairro;
            public string CEP;
            public string NomeContato;
            public string IM;
        }

        public struct stcProdutos
        {
            public string CodBarra;    
            public string Descricao;   
            public string Unidade;     
            public string CodNCM;      
            public decimal AliqICMS;       
            public decimal EstoqueAtual;   
            public decimal PrecoCusto;     
            public decimal ValorItem;  
        }

        #region BLOCO 0
        public struct stcR0000
        {
            //campos
	         public string REG; //TEXTO FIXO 0000 2
	         public string COD_VER; //001-ID, Código da versão do leiaute conforme a tabela indicada no item 3.1.1 4.5
                                    //Atenção: Nos arquivos gerados em desacordo com a versão vigente, o código 
                                    //a ser informado será “XXX” , conforme Note 74.
	         public int COD_FIN; //002-ID, Código da finalidade do arquivo:
                                 //0 - Remessa do arquivo original;
                                 //1 - Remessa do arquivo substituto.
	         public System.DateTime DT_INI; //003-ID, Data inicial das informações contidas no arquivo ddmmaaaa 8
	         public System.DateTime DT_FIN; //004-ID, Data final das informações contidas no arquivo ddmmaaaa 8
	         public string NOME; //005-ID, Nome empresarial 100
	         public string CNPJ; //006-OC, CNPJ 14
	         public string CPF; //007-OC, CPF 11
	         public string UF; //008-OC, Sigla da unidade da federação do contribuinte 2
	         public string IE; //009-OC, Inscrição Estadual do contribuinte 14
	         public int COD_MUN; //010-ID, Código do município de acordo com a tabela do IBGE 7
	         public string IM; //011-OC, Inscrição Municipal 14
	         public string SUFRAMA; //012-OC, Inscrição Suframa 9
	         public string IND_PERFIL; //013-ID, Perfil de apresentação do arquivo fiscal 1
	         public int IND_ATIV; //014-ID, Indicador de tipo de atividade 1 
	        //regras
	        //- COD_VER: Campo deve ser válido e deve corresponder ao código da versão desta especificação que está sendo utilizada no arquivo. Valor na versão 3.0.0 será “007”.
	        //- DT_INI: Deve ser menor que DT_FIN.
	        //- CNPJ: Informar neste campo o número do CNPJ da empresa, caso o CNPJ da empresa não seja válido, indicar CNPJ igual a 99.999.999/9999-99.REGR(CNPJ não informado corretamente, o desenvolvedor do PVA deve gerar a informação CNPJ com valor 99.999.999/9999-99 no Registro 9900)
	        //- CPF: Informar neste campo o número do CPF da empresa, caso o CPF da empresa não seja válido, indicar CPF igual a 99.999.999-99.REGR(CPF não informado corretamente, o desenvolvedor do PVA deve gerar a informação CPF com valor 99.999.999-99 no Registro 9900)
	        //- IE: 1) Deve ser compatível com a Unidade da Federação. É facultado o preenchimento com “ISENTA”, nas hipóteses em que as leis que disciplinam o ICMS na unidade federada prevejam a citada isenção para o contribuinte. (Caráter limitador)2) Caso o campo IE não esteja preenchido ou o valor do campo IE não seja conhe-cido, utilizar “ISENTO”.
	        //- IND_PERFIL: Informar no campo IND_PERFIL o perfil desejado. Os valores válidos para este campo podem variar conforme o ato normativo emitido pela SEFAZs. Caso a SEFAZ não tenha publi-cado o ato normativo com todas as tabelas que compõem a EFD, o PVA deve usar a tabela completa publicada no Guia Prático da EFD do ICMS e IPI.
	        //- IND_ATIV: Informar no campo IND_ATIV o tipo de atividade preponderante no campo Perfil A do Estado. Po-derão ser afixadas regras para os valores desse campo na apuração de ICMS e do IPI na ocorrência de mais de um contribuinte associado a mesma IE. Os valores válidos para este campo podem variar conforme o ato normativo emitido pela SEFAZs. Caso a SEFAZ não tenha publicado o ato normativo com todas as tabelas que compõem a EFD, o PVA deve usar a tabela completa publicada no Guia Prático da EFD do ICMS e IPI.
        }
        
        public struct stcR0001
        {
            //campos
            public string REG; //TEXTO FIXO 0001 4
            public int IND_MOV; //001-ID, Indicador de movimento
            //         0 - Bloco com dados informados;
            //         1 - Bloco sem dados informados
            //regras
            //- IND_MOV: Deve ser válido.
        }

        public struct stcR0005
        {
            //campos
            public string REG; //TEXTO FIXO 0005 4
            public string FANTASIA; //002-OC, Nome de fantasia 60
            public int CEP; //003-ID, CEP 8
            public string END; //004-ID, Logradouro e endereço do imóvel 60
            public string NUM; //005-OC, Número 10
            public string COMPL; //006-OC, Complemento 60
            public string BAIRRO; //007-OC, Bairro 60
            public string FONE; //008-OC, Telefone 10
            public string FAX; //009-OC, Fax 10
            public string EMAIL; //010-OC, Correio eletrônico 60
            //regras
            //- Sem validação
        }

        public struct stcR0100
        {
            //campos
            public string REG; //TEXTO FIXO 0100 4
            public string NOME; //002-ID, Nome do contabilista 100
            public string CPF; //003-ID, CPF 11
            public string CRC; //004-ID, Número de inscrição do contabilista no Conselho Regional de Contabilidade 15
            public string CNPJ; //005-OC, CNPJ do escritório de contabilidade 14
            public string CEP; //006-ID, CEP 8
            public string END; //007-ID, Logradouro e endereço do imóvel 60
            public string NUM; //008-OC, Número 10
            public string COMPL; //009-OC, Complemento 60
            public string BAIRRO; //010-ID, Bairro 60
            public string FONE; //011-OC, Telefone 10
            public string FAX; //012-OC, Fax 10
            public string EMAIL; //013-OC, Correio eletrônico 60
            public int COD_MUN; //014-ID, Código do município, conforme tabela do IBGE 7
            //regras
            //- CPF: Informar o número do CPF do contabilista constante no cadastro da RFB, o campo que indica falha nesta informação é o CPF.
            //- CPF do contabilista não válido: registrar neste campo o valor 99.999.999-99.REGR(CPF não informado corretamente, o desenvolvedor do PVA deve gerar a informação CPF com valor 99.999.999-99 no Registro 9900)
            //- CNPJ_tf: contabilidade terceirizada: CNPJ do escritório de contabilidade constante no cadastro da RFB.
        }
        
        public struct stcR0190
        {
            //campos
            public string REG; //TEXTO FIXO 0190 4
	         public string UNID; //002-ID, Unidade de medida 6
	         public string DESCR; //003-ID, Descrição da unidade de medida 60
	        //regras
	        //- UNID: As unidades de medida devem obedecer as regras das Notas #14 e #16.
        }

        public struct stcR0200
        {
            //campos
            public string REG; //TEXTO FIXO 0200 4
	         public string COD_ITEM; //002-ID, Código do item (campo 02 do Registro 0200) 60
	         public string DESCR_ITEM; //003- OC no PE e AP, ID demais UF, Descrição do item 53
	         public string COD_BARRA; //004-OC, Representação alfanumérico do código de barra do produto, se houver 14
	         public string COD_ANT_ITEM; //005-OC, Código anterior do item com relação à última informação apresentada 60
	         public string UNID_INV; //006-ID, Unidade de medida utilizada na quantificação de estoques 6
	         public string TIPO_ITEM; //007-OC no PE e AP, ID demais UF, Tipo do item 2
	         public string COD_NCM; //008-OC no SC e RJ, ID demais UF, Código da Nomenclatura Comum do Mercosul 8
	         public string EX_IPI; //009-OC, Código EX da TIPI 3
	         public string COD_GEN;//010-OC, Código do gênero do item, conforme a Tabela 4.2.1 2
	         public string COD_LST; //011-OC no PE e AP, ID demais UF, Código do serviço conforme lista do Anexo I da LC 116 em vigor a partir de 01 de janeiro de 2009 5
	         public string ALIQ_ICMS; //012-OC, 013-OC, Alíquota de ICMS aplicável ao item nas operações internas 6
	        
              	        //regras
	        //- COD_ITEM: Não poderá haver códigos repetidos para o mesmo declarante na declaração de um mesmo mês. Informar neste campo o código adotado pelo declarante para o item mercadoria, matéria-prima, produto intermediário, material de embalagem, produto acabado, serviço prestado, serviço tomado, outros insumos; ou seja, deve abranger todos os itens identificados nos registros tipo 0200 (campo 02), 0205 (campo 06), 0450 (campo 03), 2600 (campo 02).
	        //- DESCR_ITEM: Quando utilizar as tabelas de tipos de produtos que constam na versão 2.1.1 ou anterior, não será necessário informar este campo para registros com campo 07 com valor “00”, “01”, “02”, “03”,“04” e “05”, sendo obrigatório seu preenchimento para demais registros; para as UF SC, RJ e AC, mandatório; e quando utilizada a tabela que consta na versão 2.1.1 ou anterior, para as demais UF pode ser dispensado o preenchimento deste campo.
	        //- COD_BARRA: Tabela 4.3.2 – Tabela de Códigos de Produtos; Conforme Nota 89
	        //- UNID_INV: 2) Este campo não será validado se o campo 07 for igual a “09” – “Serviços”.....REGR3) Esta unidade será a utilizada na informação dos documentos fiscais de entrada e saída e do inventário. Ver Notas #14 e #16 .....REGR
	        //- TIPO_ITEM: Atualizar os itens “00” a “05” conforme Note 91.; Obs.: Os códigos infor-mados neste campo atualizam a Tabela 4.2.2. 8) Para as UF SC e RJ, este campo é obrigatório quando o campo 08 não estiver preenchido.
	        //- COD_NCM: Quando campo 07 = 07 (Serviços), obrigatório NP; 2) Este campo é obrigatório se o campo 07 estiver preenchido com “00” (mercadoria para revenda), “01”(matéria-prima), “02” (embalagem), “04” (produto acabado), “05” (subproduto) ou “10” (outros insumos); facultativo nos demais casos. 4) Deve haver compatibilidade da NCM com a descrição e com o código EX da TIPI e Tipo de Item....REGR (Alerta)5) Atualizar a Tabela 4.2.3.- Tabela de Código da Nomenclatura Comum do Mercosul conforme Nota 72.
	        //- COD_GEN: 1) Ao gênero 07 corresponde efetivamente ao NCM 27101259 (resíduos de óleos lubrificantes) ou ao NCM 27101921 (Aguarrás). Não é validado o caso de Gênero = 07 e NCM 27101931.REGR
        }

        public struct stcR0205
        {
            //campos
            public string REG; //TEXTO FIXO 0205 4
	         public string DESCR_ANT_ITEM; //002-ID, Descrição anterior do item 60
	         public System.DateTime DT_INI; //003-ID, Data inicial de utilização da descrição do item
	         public string COD_ANT_ITEM; //OC, Código anterior do item com relação ao informado no campo 02 60
             //0200 - Tabela de Identificação do Item (Produtos e Serviços)
	        //regras
	        //- DESCR_ANT_ITEM: Registrar neste campo somente as descrições do item distintas da informada no registro 0200.
	        //- DT_INI: DT_INI de um determinado 0205 tem que ser maior que a DT_INI do 0205 anterior, quando houver mais de 1 registro do mesmo tipo no Bloco 0.....REGR
	        //- COD_ANT_ITEM: 1) Registrar neste campo somente os códigos distintos do informado no registro 0200. 2) Preenchimento obrigatório caso exista registrado no Bloco H, campo 08 – COD_PART com valor preenchido.....REGR
        }
        
        public struct stcR0990
        {
            //campos
	         public string REG; //TEXTO FIXO 0990 4
	         public int QTD_LIN_0; //002-ID, Quantidade total de linhas do Bloco 0
	        //regras
	        //- QTD_REG: Registrar nesse campo a quantidade total de linhas do Bloco 0 .....REGR
        }
        #endregion
        
        #region BLOCO 9
        public struct stcR9001
        {
            //campos
            public string REG; //TEXTO FIXO 9001 4
            public int IND_MOV; //001-ID, Indicador de movimento
            //         0 - Bloco com dados informados;
            //         1 - Bloco sem dados informados
            //regras
            //- IND_MOV: 1) Informar "0" se houver pelo menos um registro de cada tipo obrigatório ("Estrutura, OBG NP") e facultativo ("Estrutura, OBG FA") que devam ser preenchidos neste ECD conforme tabela em REGR (9001).
            //- FRS: B20.2.0; OUT
        }
        
        public struct stcR9900
        {
            //campos
            public string REG; //TEXTO FIXO 9900 4
            public string REG_BLC; //002-ID, Registro que será totalizado no arquivo
            public int QTDE_REG_BLC; //003-ID, Total de registros do tipo informado no campo 02
            //regras
            //- REG_BLC: Valor válido e correspondente a um registro existente no PVA
            //- QTDE_REG_BLC: Com exceção do Registro 9999, se o Registro  ... não  ocorre no arquivo, o PVA deve gerar este registro com QTDE_REG_BLC igual a 0. 4) O número de registros 9900 deve ser igual ao número de tipos distintos de registros utilizados (todos, inclusive o 9999 e o 9900) mais 3 (três). Ou seja, número de registros 9900 deve ser igual à quantidade de tipos de registros que constam no arquivo. Tipos de registros que constam no arquivo independentemente de possuírem informações nos campos do registro.
        }
        
        public struct stcR9990
        {
            //campos
            public string REG; //TEXTO FIXO 9990 4
            public int QTD_LIN_9; //002-ID, Quantidade total de linhas do Bloco 9
            //regras
            //- QTD_LIN_9: Registrar neste campo a quantidade de linhas do Bloco 9.
        }
        
        public struct stcR9999
        {
            //campos
            public string REG; //TEXTO FIXO 9999 4
            public int QTD_LIN; //001-ID, Quantidade total de linhas do arquivo digital
            //regras
            //- QTD_LIN: 1) Registrar neste campo a quantidade de linhas total do arquivo transmitido. 2) As chamadas Notas Fiscais Fatura não devem ser contabilizadas na totalização de linhas de arquivo e nem no total de qualquer Registro de totalização 9900.; 3) As chamadas Notas Fiscais Complementares, que determinam saldo a Receber ou a Pagar em duplicatas, não devem ser contabilizadas na totalização de linhas de arquivo e nem no total de qualquer Registro de totalização 9900.
        }
        #endregion

        #region BLOCO C
        public struct stcRC001
        {
            //campos
            public string REG; //TEXTO FIXO C001 4
            public string IND_MOV; //001-ID, Indicador de movimento:

                //0- dados informados;
                //1- sem dados informados;
                //2- não houve emissão de cupom fiscal.
            //regras
            //- IND_MOV: Deve ser válido
        }

        public struct stcRC350
        {
            //campos
            public string REG; //TEXTO FIXO C350 4
            public string SER; //002-ID, Número de série fabricação do ECF 20
            public string SUB_SER; //003-OC, Subsérie do ECF 2
            public string NUM_DOC; //004-ID, Número do documento fiscal 6
            public System.DateTime DT_DOC; //005-ID, Data da emissão do documento fiscal

            public string CNPJ_CPF; //006-OC, CNPJ ou CPF do destinatário.
                                    //Observação: Este campo não recebe dados de cupons do tipo CF-e; 14
	         public string VL_MERC; //007-ID, Valor Total da Mercadoriaem caso de cupom fiscal eletrônico (CF-e), representa o valor dos itens (Σ(Qtd. * VL_UNIT)) 14
	         public string VL_DOC; //008-ID, Valor de venda bruto 14
	         public string VL_DESC; //009-OC, Valor do desconto 14
	         public string VL_PIS; //010-OC, Valor do PIS 14
	         public string VL_COFINS; //011-OC, Valor da COFINS 14
	         public string COD_CTA; //012-OC, Código da conta analítica contábil débito obrigatório se o preenchimento for exigido pela UF, nos termos do Ajuste SINIEF 02/09. 36
                                    //regras
	        //- SER: Mandatório quando valor do campo 03 ('COD_MOD') igual a 18 ou 59. Para cupom fiscal eletrônico - CF-e (Convênio ICMS 85/09), informar neste campo o número de série do SAT - eXyy, onde: e corresponde a série do SAT, x será "E" quando for ambiente de Homologação e "P" para ambiente de Produção, yy será o modelo do SAT "06" ....
	        //- CNPJ_CPF: Para cupom fiscal eletrônico: – CF-e (campo 06), para CPF repetir informação do campo 3 do Registro H005. REGR (OBS: CUPONS DO TIPO CF-E NÃO RECEBERÃO DADOS NESTE REGISTRO)
        }
        
        public struct stcRC370
        {
            //campos
            public string REG; //TEXTO FIXO C370 4
            public int NUM_ITEM; //002-ID, Número de ordem
            public string COD_ITEM; //003-ID, Código do item (campo 02 do Registro 0200) 60
	         public string QTD; //004-ID, Quantidade do item 14
	         public string UNID; //005-ID, Unidade do item (campo 02 do registro 0190) 6
	         public string VL_ITEM; //006-OC, Valor total do item (mercadorias, ou serviços) 14
	         public string VL_DESC; //007-OC, Valor do desconto 14
	        //regras
	        //- NUM_ITEM: Obs.: 1) Este número será sequencial por item, até o limite da informação do modelo do ECF. 2) As emissões de NF-Fatura e Parcelas não terão a informação deste registro.
	        //- COD_ITEM: Atualizar a Tabela 4.3.1 conforme Nota 89; Incluir na Tabela 4.3.1. a partir da versão 1.0.15 da EFD, o Código '999' Outras Operações - Caso codificação Específica dos Contribuintes. 12) Nos casos de documentos interestaduais sujeitos ao regime de substituição tributária ou antecipação do recolhimento do imposto, sem retenção do tributo (art. 274 c/c 298  do RICMS/SC) a codi-ficação deste campo deve ser “999”, caso o Conv. ICMS 85/09 não tenha sido integralmente acatado pela UF......GVR
	        //- UNID: Deve ser a de menor grandeza utilizada pelo emitente e pelo destinatário nos cupons t 
	        //- VL_ITEM: Considerações sobre serviços: 1) Para as UF SC e RJ, este campo é obrigatório somente em caso de serviço tributado pelo ICMS. 2) O campo IND_BICMS será em 3 (Outros) quando: a)  COD_ITEM não for serviço de telecomunicação ou de comunicação e não estiver marcado também o campo IND_DIF (diferimento); b) COD_ITEM for serviço de telecomunicação ou de comunicação e não estiver marcado também o campo IND_DIF (diferimento) e cuja alíquota for inferior a alíquota interna (ver nota 3). Ex. Em SC serviço de telecomunicação, a alíquota interna é 25%, IND_ICMS deverá ter preenchidos os campos 15, 16 e 17; 3) Quando preenchidos os campos 08 e 09, o resultado da multiplicação dos valores informados nos campos 06 (alíquota) e 05 (redução percentual da Base de Cálculo) deve ser igual ou  superior ao resultado da multiplicação da alíquota interna pelo percentual de redução da base de cálculo mínimo, OU seja, IND_ICMS = 3 e CFOP = 5933 (prestação de serviço de comunicação) e VL_ICMS = VL_BC_ICMS x 0,30 (alíquota citada no Conv. ICMS 69/98); 6) Válido se preenchido por unidade diferente de RJ e SC, para estas UF configura informação obrigatória. Ver também Nota #22.
	        //- VL_DESC: Campo facultativo, dependendo da natureza dos valores, podendo acarre-tar observações divergentes dos DFTC
        }
        
        public struct stcRC390
        {
            //campos
            public string REG; //TEXTO FIXO C390 4
	         public string CST_ICMS; //002-ID, Código da Situação Tributária, conforme a Tabela indicada no item 4.3.2
	         public int CFOP; //003-ID, Código Fiscal de Operação e Prestação 4
	         public string ALIQ_ICMS; //004-ID, Alíquota do ICMS 6
	         public string VL_OPR; //005-ID, Valor da operação na combinação de CST_ICMS, CFOP e alíquota do ICMS
                                   //006-ID, Valor correspondente à base de cálculo do ICMS 14
	         public string VL_BC_ICMS; 
	         public string VL_ICMS; //007-ID, Valor do ICMS creditado/debitado 14
	         public string VL_RED_BC; //008-OC, Valor não tributado em função da redução da base de cálculo do ICMS 14
	         public string COD_OBS; //009-OC, Código da observação do lançamento fiscal (campo 02 do Registro 0460)
                                    //regras
	        //- CST_ICMS: 1) Deve existir na tabela PAI com data de vigência abrangendo a data do documento fiscal. 2) E torna obrigatória a análise dos campos 06 a 11 deste Registro.
	        //- CFOP: Deve ser informado de acordo com as tabelas contidas no Manual do Usuário do Projeto S.P.E.D. Fiscal.
	        //- ALIQ_ICMS:  Caso a alíquota de um item varie em função do produto, conforme legislação específica de determinados estados, o contribuinte será responsável pela geração de tantos registros quantos forem aqueles que refletem as alíquotas envolvidas, conforme o previsto por Registro......REGR3) O campo “ALIQ_ICMS” 4) Alíquota de ICMS zerada ou não informada pode ser alvo de preenchimento pelo PVA......REGR ou homologador (Situação Nota 12).
	        //- VL_OPR: 1) Deve ser igual a soma dos campos 04; 7) Em caso de documento interestadual sujeito ao regime de substituição tributária ou antecipação de recolhimento do imposto sem retenção (art. 274 c/c 298  do RICMS/SC) a soma do valor da operação deve ter seu resultado igual ao valor total do documento fiscal de venda ao consumidor (informado no campo 05 do registro C380) - Este campo (VL_OPR) deve ter o valor total dos itens de venda ao destinatário descontado o ICMS-ST e o valor de antecipação de ICMS.
	        //- VL_BC_ICMS: Deve ser igual a soma dos campos 05
	        //- VL_ICMS: Deve ser igual a soma dos campos 06 e ser igual ao resultado de: ALIQ_ICMS x VL_BC_ICMS, com tolerância de 2%
	        //- VL_RED_BC: Deve ser igual a soma dos campos 07
	        //- COD_OBS: Caso CFOP corresponda a Situação Especial (Cód. OBS = ZF794), o PVA pode gerar os campos 06 a 09 com valor zero nas linhas em que o campo 2 é igual a CIE.
        }
        
        public struct stcRC400
        {
            //campos
            public string REG; //TEXTO FIXO C400 4
            public string COD_MOD; //002-ID, Código do modelo do documento fiscal, conforme a Tabela 4.1.1 2
	         public string ECF_MOD; //003-ID, Modelo do equipamento 20
	         public string ECF_FAB; //004-ID, Número de série de fabricação do ECF 21
	         public int ECF_CX; //OC, Número do Caixa atribuido ao ECF pelo estabelecimento
            //regras
	        //- COD_MOD: Deve ser o mesmo informado no registro C405, campo 2.
	        //- FRS: 4290831
        }
        
        public struct stcRC405
        {
            //campos
            public string REG; //TEXTO FIXO C405 4
            public System.DateTime DT_DOC; //002-ID, Data do movimento a que se refere a redução Z. 8
	        public int CRO; //003-ID, Posição do Contador de Reinício de Operação 3
	        public int CRZ; //004-ID, Posição do Contador de Redução Z 4
            public int NUM_COO_FIN; //005-ID, Número do Contador de ordem de operação do último documento emitido no dia. 6
	        public string GT_FIN; //006-ID, Valor do Totalizador Geral final 16
	        public string VL_BRT; //007-ID, Valor da venda bruta 14
	        //regras
	        //- CRO: Número do Contador de Reinício de Operação - Não é o número do caixa na empresa.......REGR
	        //- CRZ: 2) No caso de falha na leitura/impressão pelo equipamento atribuir o valor “999999”.
	        //- NUM_COO_FIN: 1) Este campo deve conter o número de ordem do cupom fiscal (COO) do último cupom fiscal do dia. Nos casos de cupons de venda não finalizados, deverá ser informado o COO do último cupom finalizado.; 2) Caso o ECF não propicie a informação do Número do cupom fiscal gerado na Redução Z, o PVA deve atribuir valor mil (1.000) para este campo.
	        //- GT_FIN: Esse campo tem o mesmo significado do campo 09 do Registro C460, exceto quando se trate de movimento de cupons cancelados.; 2) Nesta versão, essa média é considerada como um registro tipo Nota Fiscal, que deve conter os campos previstos para tais documentos, que devem ser informados neste registro.; Ex. D 1 1 CA1 2 ; D 1 2 CB1 4 ; D 1 3 CB2 4 ; ...; D 1 n CCn 2 ; Onde CA1 é um caractere “A” indicativo de que é o primeiro campo a seguir após o tipo do registro; onde CBn é um caractere numérico, onde n é o número de ordem que indica a posição relativa do campo a seguir após o tipo de registro; onde CCn é um caractere numérico que informa o código da informação, conforme tabela no manual
        }
        
        public struct stcRC420
        {
            //campos
	         public string REG; //TEXTO FIXO C420 4
	         public string COD_TOT_PAR; //002-ID, Código do totalizador parcial correspondente à situação tributária do ECF 7
	         public string VLR_ACUM_TOT; //003-ID, Valor acumulado no totalizador acumulado/parcial 16
	         public int NR_TOT; //004-ID, Número do totalizador – sequenciamento 2
	         public string DESCR_NR_TOT; //005-ID, Descrição da situação tributária correspondente ao totalizador parcial
            //regras
	        //- COD_TOT_PAR: Fazer uma análise deste campo com o campo 5.
	        //- VLR_ACUM_TOT: 1) Este valor é o valor acumulado pelo totalizador parcial/semipar-cial, entendido como valor final ao término do dia.
	        //- NR_TOT: 1) Este campo refere-se a informações complementares associadas ao totali 
	        //- DESCR_NR_TOT: 1) Este campo refere-se à gravação da descrição associada ao totali-zador parcial ou semiparcial.; 2) Nesta versão, essa mídia é considerada como um registro tipo Nota Fiscal, que deve conter os campos previstos para tais documentos, que devem ser informados neste registro Ex. D 1 1 CU1 7 ; D 1 2 CV1 16 ; D 1 3 CW1 2 ; D 1 4 CX1 50; Onde CUn, CVn, CW e CXn são caracteres numéricos, onde n é o número de ordem que indica a posição relativa do campo a seguir após o tipo de registro.
        }
        
        public struct stcRC460
        {
            //campos
            public string REG; //TEXTO FIXO C460 4
            public string COD_MOD; //002-ID, Código do modelo do documento fiscal, conforme a Tabela 4.1.1 2
	         public string COD_SIT; //003-ID, Código da situação do documento fiscal, conforme a Tabela 4.1.2, exceto para o mod 59 (usar Tab. específica, não publicada na extensão deste arquivo) 2
	         public int NUM_DOC; //004-ID, Número de ordem do documento fiscal se não informado pelo ECF, deve ser gerado automaticamente, ainda que ignorado no arquivo final. 6
	         public string DT_DOC; //005-ID, Data da emissão do documento fiscal 8
	         public string VL_DOC; //006-ID, Valor de venda bruto 14
	         public string VL_PIS; //007-OC, Valor do PIS 14
	         public string VL_COFINS; //008-OC, Valor da COFINS 14
	         public string CPF_CNPJ; //009-OC, CNPJ ou CPF do adquirente 14
	         public string NOM_ADQ; //010-OC, Nome do adquirente, empresa ou pessoa física.
            //regras
	        //- NUM_DOC: Se o campo 03 ('COD_SIT') for 02, os campos 06 a 11 deverão ser informados com valor igual a zero e o campos 04 ('NUM_DOC') 5 poderá ser 999999. Toda alteração em validador ou de preenchimento que venha a ser moti-vada por uma emissão de documento sob a capa do mod. 2D (cupom cancelado) deve ser compatibilizado com o preenchimento deste campo.
	        //- VL_Doc: Cupons cancelados com VL_DOC maior que 0 (ZERO)......REGR Obs:  Cupons fiscais cancelados não devem ter o valor do cancelamento computado em qualquer totalizador, exceto nos casos de cancelamentos de item de cupom sendo que neste caso deve ser gerado o registro C470.;  Como exemplo real em C460 Valor total é 0 e em C490 câmbios deve ter os valores zerados. T C470: VL_ITEM e VL_PIS e VL_COFINS = 0 T C490: VL_OPR e VL_ICMS e VL_BC_ICMS = 0;  Consistência VALOR DOCUMENTO ZERO
            
        }
        
        public struct stcRC470
        {
            //campos
            public string REG; //TEXTO FIXO C470 4
            public string COD_ITEM; //002-ID, Código do item (campo 02 do Registro 0200) 60
            public string QTD; //003-ID, Quantidade do item 14
	         public string QTD_CANC;  //004-OC, Quantidade cancelada, truncada, de item do cupom. 7
	         public string UNID; //005-ID, Unidade do item (campo 02 do registro 0190) 6
	         public string VL_ITEM; //006-ID, Valor líquido do item, conf. art. 177 parágrafo 2o inciso 3 do RIR/99 14
	         public string CST_ICMS; //007-ID, Código da Situação Tributária, conforme a Tabela indicada no item 4.3.2 3
	         public int CFOP; //008-ID, Código Fiscal de Operação e Prestação 4

	         public string ALIQ_ICMS; //009-ID, Alíquota do ICMS 6
	         public string VL_PIS; //010-OC, Valor do PIS 14
	         public string VL_COFINS; //011-OC, Valor da COFINS 14
	        //regras
	        //- VL_ITEM: 1) Campo deve ser igual ao resultado de QTD x VL_UNIT + ACMO – ROUND(DESC); 2) Quando exigido, campo que se refere ao valor líquido do item, conforme artigo 177 parágrafo 2o inciso 3 do Decreto 3.000/99 RIR/99.Obs.: 1) Este campo tem o mesmo significado da variável VAL registrada na memória do ECF. 2) Deve ser calculado pelo PVA para os ECF que não gravam essa  informação.
	        //- CST_ICMS: Deve constar entre os estabelecidos para o Tipo de Tributação informado no campo 2 do Registro C405.
	        //- CFOP: Deve ser informado de acordo com as tabelas contidas no Manual do Usuário do Projeto S.P.E.D. Fiscal.
	        //- ALIQ_ICMS: Este campo deve ser validado considerando que haverá uma ou mais alímentas que podem ser mutuamente exclusivas e que haverá uma possibilidade de campos não preenchidos (ex. se CST_ICMS = 20 e outro dado do cupom é 5,000 então o programa deveria arredondar para 50% e ter o zero como completar juntado a segunda casa vazia; se CST_ICMS =10 para frente e a alíquota for 27,85 considera-se que é um campo de dois dígitos no lugar de 3. E se678 a alíquota for por exemplo 6,50 neste caso não poderá arredondar para 65%, mas sim 0,65% e considerar como abrangência de 2 campos não utilizados, considerando que nenhum item possa ser vendido a 650%) .....REGR (Alerta)OBS: O PVA deve tratar o campo da alíquota que podem ter um ou dois dígitos (p.e. 13,5% e 7%) atribuindo-lhes os zeros não significativos (p.e. 013,5 e 07,0) - OBPOS: Para os cupons fiscais eletrônicos -CF-e o campo alíquota passa a ser válido por item, pois nesse modelo a composição do ICMS por item é Valor Item/ CST/ Alíquota. Nesse modelo a alíquota pode variar por item.
	        //- VL_PIS: Deve ser calculado pelo PVA para os ECF que não gravam essa informação.....REGR
	        //- VL_COFINS: Deve ser calculado pelo PVA para os ECF que não gravam essa informação.....REGR
        }
        
        public struct stcRC490
        {
            //campos
            public string REG; //TEXTO FIXO C490 4
	         public string CST_ICMS; //002-ID, Código da Situação Tributária, conforme a Tabela indicada no item 4.3.2
	         public int CFOP; //003-ID, Código Fiscal de Operação e Prestação 4
	         public string ALIQ_ICMS; //004-ID, Alíquota do ICMS 6
	         public string VL_OPR; //005-ID, Valor da operação na combinação de CST_ICMS, CFOP e alíquota do ICMS 16
	         public string VL_BC_ICMS; //006-ID, Valor correspondente à base de cálculo do ICMS 14
	         public string VL_ICMS; //007-ID, Valor do ICMS creditado/debitado 14
	         public string COD_OBS; //008-OC, Código da observação do lançamento fiscal (campo 02 do Registro 0460) 6
            //regras
	        //- CST_ICMS: Deve existir na tabela PAI com data de vigência abrangendo o período do arquivo.
	        //- CFOP: Deve ser informado de acordo com as tabelas contidas no Manual do Usuário do Projeto S.P.E.D. Fiscal.
	        //- VL_OPR: 1) Deve ser igual à soma dos campos 07 – VL_ITEM do Registro C470. FRS: 2528249......REGR
	        //- VL_BC_ICMS: Deve ser igual a soma dos campos 07 – VL_ITEM do Registro C470. FRS: 2528249......REGR
	        //- VL_ICMS: Deve ser igual a soma dos campos 09 – VL_ICMS do Registro C470.
        }
        
        public struct stcRC990
        {
            //campos
            public string REG; //TEXTO FIXO C990 4
            public int QTD_LIN_C; //002-ID, Quantidade total de linhas do Bloco C
            //regras
	        //- QTD_REG: 1) Por ECF registrar neste campo a quantidade total de linhas do Bloco C. 2) Deve abranger todos os blocos 'C' de um dado ECF, ainda que o período apresentado pelo contribuinte não coincida com o período de trabalho do equipamento.
        }
        #endregion
        
        #region BLOCO E
        public struct stcRE001
        {
            //campos
            public string REG; //TEXTO FIXO E001 4
            public string IND_MOV; //001-ID, Indicador de movimento: 0- Bloco com dados informados; 1- Bloco sem dados informados.
            //regras
	        //- IND_MOV: deve ser válido.
        }

        public struct stcRE100
        {
            //campos
            public string REG; //TEXTO FIXO E100 4
            public System.DateTime DT_INI; //002-ID, Data inicial a que a apuração se refere
            public System.DateTime DT_FIN; //003-ID, Data final a que a apuração se refere
        }
        
        public struct stcRE110
        {
            //campos
            public string REG; //TEXTO FIXO E110 4
	         public string VL_TOT_DEBITOS; //002-ID, Valor total dos débitos por “Saídas e prestações com débito do imposto” 14
	         public string VL_AJ_DEBITOS; //003-ID, Valor total dos ajustes a débito decorrentes do documento fiscal 14
	         public string VL_TOT_AJ_DEBITOS; //004-ID, Valor total de ‘Ajustes a débito’ 14
	         public string VL_ESTORNOS_CRED; //005-ID, Valor total de ‘Estornos de créditos’ 14
	         public string VL_TOT_CREDITOS; //006-ID, Valor total dos créditos por “Entradas e aquisições com crédito do imposto” 14
	         public string VL_AJ_CREDITOS; //007-ID, Valor total dos ajustes a crédito decorrentes do documento fiscal 14
	         public string VL_TOT_AJ_CREDITOS; //008-ID, Valor total de ‘Ajustes a crédito’ 14
	         public string VL_ESTORNOS_DEB; //009-ID, Valor total de ‘Estornos de débitos’ 14
	         public string VL_SLD_CREDOR_ANT; //010-ID, Valor total do “Saldo credor do período anterior” 14
	         public string VL_SLD_APURADO; //011-ID, Valor do saldo devedor apurado 14
	         public string VL_TOT_DED; //012-ID, Valor total de deduções 14
	         public string VL_ICMS_RECOLHER; //013-ID, Valor total de ICMS a recolher 14
	         public string VL_SLD_CREDOR_TRANSPORTAR; //014-ID, Saldo credor a transportar para o período seguinte 14
	         public string DEB_ESP; //015-OC no PE e AP, ID demais UF, Valores recolhidos ou a recolher, extra-apuração 14
            //regras
	        //- VL_TOT_DEBITOS: Valor total dos débitos por “Saídas e prestações com débito do imposto” ..... REGR
	        //- VL_AJ_DEBITOS: Registrar nesse campo o somatório dos registros E111 de ajustes de 'débitos' efetivos da apuração de ICMS  ..... REGR
	        //- VL_TOT_AJ_DEBITOS: Registrar nesse campo o somatório dos registros E111 de ajustes de 'débitos' meramente extra-apuração da apuração de ICMS..... REGR
	        //- VL_ESTORNOS_CRED: Registrar nesse campo o somatório dos registros E111 de 'estornos de créditos'.
	        //- VL_TOT_CREDITOS: Valor total dos créditos por “Entradas e aquisições com crédito do imposto” ..... REGR
	        //- VL_AJ_CREDITOS: Registrar nesse campo o somatório dos registros E111 de ajustes de 'créditos' efetivos da apuração de ICMS  ..... REGR
	        //- VL_TOT_AJ_CREDITOS: Registrar nesse campo o somatório dos registros E111 de ajustes de 'créditos' meramente extra-apuração da apuração de ICMS
	        //- VL_ESTORNOS_DEB: Registrar nesse campo o somatório dos registros E111 de 'estornos de débitos'.
	        //- VL_SLD_CREDOR_ANT: Valor total do “Saldo credor do período anterior” .....REGR
	        //- STATUS: Atualização do conteúdo e da numeração do campo 11: 1) Somatório dos débitos e daqueles ajustados a débito, compensados que les referentes a crédito (campo 02 + campo 03 e campo 02 + campo 04 do Registro E111). 2) Calculado a partir dos valores registrados  nos campos 02 a  08 do Registro E110: VL_SLD_APURADO = (VL_TOT_DEBITOS + VL_AJ_DEBITOS - VL_ESTORNOS_CRED - VL_TOT_CREDITOS - VL_AJ_CREDITOS - VL_SLD_CREDOR_ANT + VL_ESTORNOS_DEB), sendo este valor maior ou igual a zero. 3) Um campo de saldo devedor apurado somente conterá dados quando for verificada a condição; VL_SLD_APURADO maior que 0. Neste caso, deverão ser criados os Registros E200 e E210.
	        //- VL_TOT_DED: 1) Quando for caso de apuração da obrigação única (Apuração Mensal ST), registrar nesse campo o somatório dos registros E111 de 'deducões' de apuração de ICMS.
	        //- VL_ICMS_RECOLHER: Valor total de ICMS a recolher: 1) Caso a somatória seja menor ou igual a zero, registrar o valor zero neste campo e no campo 14. 2) Caso VL_SLD_APURADO menos VL_TOT_DED for maior  do que 0, então o campo VL_ICMS_RECOLHER será the maior ou igual a zero. 3) O campo VL_ICMS_RECOLHER será igual a VL_SLD_APURADO menos VL_TOT_DED....REGR
	        //- VL_SLD_CREDOR_TRANSPORTAR: 1) Registrar valor menor ou igual a zero caso campos 09 - VL_SLD_APURADO menos 11 – VL_TOT_DED seja menor ou igual a zero. 2) Registrar valor igual ao campo 09 - VL_SLD_APURADO menos 11 – VL_TOT_DED caso este valor seja menor ou igual a zero....REGR
        }
        
        public struct stcRE116
        {
            //campos
            public string REG; //TEXTO FIXO E116 4
	         public string COD_OR; //002-ID, Código de obrigação a recolher, conforme a Tabela 5.4 3
	         public string VL_OR; //003-ID, Valor da obrigação a recolher 14
	         public System.DateTime DT_VCTO; //004-ID, Data de vencimento da obrigação 8
	         public string COD_REC; //005-OC no PE e AP, ID demais UF, Código de receita referente à obrigação, próprio da unidade da federação, conforme legislação estadual 12
	         public string NUM_PROC; //006- OC no PE e AP, ID demais UF, Número do processo ou auto de infração ao qual a obrigação está vinculada, se houver. 15
	         public int IND_PROC; //007-OC no PE e AP, ID demais UF, Indicador de origem do processo: 1 – SEFAZ; 2 – Justiça Federal; 3 – Justiça Estadual; 9 – Outros 1
	         public string PROC; //008-OC no PE e AP, ID demais UF, Descrição resumida do processo que embasou o lançamento 100
	         public string TXT_COMPL; //009-OC, Descrição complementar do código de recolhimento.
            //regras
	        //- COD_REC: O preenchimento deste campo é OBRIGATÓRIO quando o campo 02 for diferente de “000”ou “200” (100) valores informados nos campos 05.
	        //- TXT_COM: Atualizar descrições com as informações fornecidas através do NTE 07/2009; Nota: 1) No caso de Obrigações a Recolher com Código de Receita informado no campo 5 que são geradas na parte C (C180/C190), D (D350/D360) ou C na(C590/C590) incluindo E113 informar neste campo o número da respectiva nota fiscal referente a NF. 2) No caso de Obrigações a Recolher geradas a partir de Ajustes (E111/E112/E113), o campo “Txt  Complementar” (campo 09) estará em branco.
        }

        public struct stcRE990
        {
            //campos
            public string REG; //TEXTO FIXO E990 4
            public int QTD_LIN_E; //002-ID, Quantidade total de linhas do Bloco E
            //regras
            //- QTD_LIN_E: Registrar neste campo a quantidade total de linhas do Bloco E
        }
        #endregion
        
        #region BLOCO H
        public struct stcRH001
        {
            //campos
            public string REG; //TEXTO FIXO H001 4
            public string IND_MOV; //001-ID, Indicador de movimento:
                                   //         0 - Bloco com dados informados;
                                   //         1 - Bloco sem dados informados.
        }
        public struct stcRH005
        {
            //campos
            public string REG; //TEXTO FIXO H005 4
            public System.DateTime DT_INV; //002-ID, Data do inventário físico. 8
            public string VL_INV; //003-ID, Valor total do inventário 14
            //regras
	        //- DT_INV: Corresponde a data de Fechamento do inventário.
        }
        public struct stcRH010
        {
            //campos
            public string REG; //TEXTO FIXO H010 4
            public string COD_ITEM; //002-ID, Código do item (campo 02 do Registro 0200) 60
            public string UNID; //003-ID, Unidade do item (campo 02 do registro 0190) 6
            public string QTD; //004-ID, Quantidade do item existente em estoque, reajustada conforme conversão para a unidade da tabela de padronização 14
            public string VL_UNIT; //005-ID, Valor unitário do item 14
            public string VL_ITEM; //006-ID, Valor do item 14
            public int IND_PROP; //007-OC, Indicador de propriedade/posse do item: 0 – Item de propriedade do informante e em seu poder; 1 – Item de propriedade do informante em posse de terceiros; 2 – Item de propriedade de terceiros em posse do informante.
            public string COD_PART; //008-OC, Código do participante (campo 02 do Registro 0150)
                                    //Preenchimento obrigatório quando campo 07 [IND_PROP] for diferente de 0
            public string TXT_COMPL; //009-OC, Descrição complementar do item no inventário. 53
            public string COD_CTA; //010-OC, Código da conta analítica contábil debitada/creditada Obrigatředio se o preenchimento for exigido pela UF, nos termos do Ajuste SINIEF 02/09. 36

            //regras
            //COD_ITEM: Devem assim ser informados todos os itens que tiveram movimentação no decorrer do período, excluindo aqueles totalmente cancelados ......REGR
            //UNID: As unidades de medida devem obedecer às regras das Notas #14 e #16.
            //QTD: 1) Nos casos em que o campo IND_PROP for “1”, o campo IND_ITEM deve representar a quantidade de insumos existentes nas dependências dos terceirizados; Estoque escriturado.
                //2) Nos casos em que o campo IND_PROP não for “0”, o campo VL_ITEM não deverá ser computado para fins de totalização das colunas K155, K255 e K280. 
                //3) As unidades de suporte Centro de Distribuição (CD) e Centro que executa a Operação (CO) não devem ser informadas neste registro. . Os inventários não escriturados não devem ser informados neste registro. Se um estoque em questão estiver em posse de terceiros para realização de uma operação o proprietário das mercadorias ou matérias primas ou outros insumos deverá incluir esses itens nos blocos H e/ou K referentes às operações em que estejam envolvidos os  produtos em questão.
                //4) Válido se este campo for informado por todas as UF, exceto se preenchido no campo 7 = "0"
            //VL_UNIT: O campo VALOR UNITÁRIO deve seguir o tratamento da Nota 44
        }

        public struct stcRH990
        {
            //campos
            public string REG; //TEXTO FIXO H990 4
            public int QTD_LIN_H;   //02 QTD_LIN_H N LOCALIZAÇÃO = C13; DOMÍNIO= N-10; DC= 0; Quantidade total de linhas do Bloco H
            //regras
            //QTD_LIN_H: Registrar neste campo a quantidade total de linhas do Bloco H
        }
        #endregion
        
        //configurações
        public struct stcRegEFD
        {
            public string nomeDoArquivo;        //nome que o arquivo terá
            public DateTime dataInicial;        //data inicial do periodo
            public DateTime dataFinal;         //data final do periodo
            public string codigoVersao;    //versão da efd
            public int codigoFinalidade;        //codigo da efd (1-substituta / 2-original)
            public string indicadorPerfil;        //perfil A,B...
            public int indicadorAtividade;       //(industrial,comercio,serviços,inst.financieras,outros)
            public string pathGravacao;            //path do arquivo
            public bool informarInventario;//informar o bloco 'H'
            //////////////////////////////////
            //BLOCO 0
            public bool R0000;
            public bool R0001;
            public bool R0005;
            public bool R0100;
            public bool R0190;
            public bool R0200;
            public bool R0205;
            public bool R0990;
            //////////////////////////////////
            //BLOCO C
            public bool RC001;
            public bool RC350;
            public bool RC370;
            public bool RC390;
            public bool RC400;
            public bool RC405;
            public bool RC420;
            public bool RC460;
            public bool RC470;
            public bool RC490;
            public bool RC990;
            //////////////////////////////////
            //BLOCO H
            public bool RH001;
            public bool RH005;
            public bool RH010;
            public bool RH990;
            //////////////////////////////////
            //BLOCO 9
            public bool R9001;
            public bool R9900;
            public bool R9990;
            public bool R9999;
        }
    }
    #endregion

    #region SINTEGRA
    public enum enmFinArquivoSintegra
    {
        Normal = 1,
        Retificação_Total = 2,
        Retificação_Aditiva = 3,
        Desfazimento = 5
    }

    public enum enmIdeNaturezaOperacao
    {
        Interestaduais_ST = 1,
        Interestaduais = 2,
        Totalidade = 3
    }
    #endregion
    
}
