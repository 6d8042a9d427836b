/*
 * Builds MDF-e documents and their events as signed XML, sends them to SEFAZ web services, and
 * records the outcome on the TABELA_MDFE row. Each public command runs inside Proteger, which
 * turns any exception into an InfoResult with Sucesso false, and opens its own DbSql for the whole
 * operation. Transmission reads the business unit, vehicle and linked invoices, builds and signs
 * the MDFe with MontarMDFe, and on status 100 stores the key, the protocol and an mdfeProc
 * wrapping both. Cancellation, closing and driver inclusion share Evento, which builds an
 * eventoMDFe from the stored 44-digit key and lets one callback fill the event group. Only on
 * status 135 does a second callback change the row before it is saved. A rejected reply returns
 * before the record is saved, so the row stays as it was.
 */
namespace Garlavel
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Xml;
    using Custom.Data;
    using LanreRio.Servico.Webservice.Config;
    using LanreRio.Utils;

    /// <summary>
    /// Resultado de um comando do MDF-e: se deu certo e a mensagem para o usuário (na falha, o
    /// código e o motivo da SEFAZ ou o texto do erro).
    /// </summary>
    public class InfoResult
    {
        /// <summary>
        /// Verdadeiro quando o comando foi concluído (autorização 100 ou evento 135).
        /// </summary>
        public bool Sucesso { get; set; }

        /// <summary>
        /// Mensagem do resultado, por exemplo "100 - Autorizado o uso do MDF-e - Protocolo: ...".
        /// </summary>
        public string Mensagem { get; set; }
    }

    /// <summary>
    /// Comandos do MDF-e (modal rodoviário) sobre um registro de TABELA_MDFE: transmissão,
    /// eventos de cancelamento, encerramento e inclusão de condutor, e exclusão.
    /// </summary>
    public partial class Comandos
    {
        /// <summary>
        /// Every element created by Adicionar and every lookup in a SEFAZ reply uses this
        /// namespace, so a reply in another namespace yields no elements and Texto throws.
        /// </summary>
        const string Ns = ConfiguracaoServico.NamespaceMDFe;
        /// <summary>
        /// Written into the versao, versaoModal and versaoEvento attributes of every document built
        /// here.
        /// </summary>
        const string Versao = ConfiguracaoServico.Versao;
        /// <summary>
        /// Dates and decimals use the invariant culture, so the decimal point and the separators do
        /// not depend on the machine's regional settings.
        /// </summary>
        static readonly CultureInfo Invariante = CultureInfo.InvariantCulture;

        #region Comandos

        /// <summary>
        /// Monta, assina e envia o MDF-e à SEFAZ (MDFeRecepcaoSinc). Com cStat 100 grava o status
        /// Autorizado, a chave, o protocolo e o mdfeProc; senão devolve "cStat - xMotivo" ou o erro
        /// e o registro fica como estava, para ser enviado de novo com o mesmo número.
        /// </summary>
        public InfoResult Transmitir(int codigoMDFe)
        {
            // Any exception thrown below comes back as a failed InfoResult carrying its message,
            // for example a missing record or a reply without cStat.
            return Proteger(() =>
            {
                using (DbSql db = new DbSql())
                {
                    ConfiguracaoServico configuracao = new ConfiguracaoServico();
                    // Throws when no row has this code; Proteger reports "MDF-e N não
                    // encontrado.".
                    Tabela_MDFe registro = CarregarMDFe(db, codigoMDFe);
                    string chave;
                    // The returned document is already signed over its infMDFe Id, so it is sent
                    // and stored without further changes.
                    XmlDocument mdfe = MontarMDFe(db, registro, configuracao, out chave);

                    // The signed MDFe's outer XML goes through ClienteSoap.CompactarBase64 before
                    // posting, unlike events, which send their XML as is.
                    XmlDocument resposta = ClienteSoap.Enviar(configuracao.UrlRecepcao, "MDFeRecepcaoSinc",
                        ClienteSoap.CompactarBase64(mdfe.DocumentElement.OuterXml));
                    XmlElement protocolo = Elemento(resposta, "protMDFe");
                    // An authorized reply carries protMDFe with its own cStat; a rejection may
                    // carry only retMDFe, so the status is read from whichever exists, and a reply
                    // with neither makes Texto throw.
                    XmlElement retorno = protocolo ?? Elemento(resposta, "retMDFe");
                    string status = Texto(retorno, "cStat");
                    string motivo = Texto(retorno, "xMotivo");
                    // Both checks are needed: a protMDFe with a status other than 100 is a
                    // rejection, and without protMDFe there is no protocol to store.
                    if (status != "100" || protocolo == null)
                    {
                        // Returning before Gravar leaves status, key and number as they were, so
                        // the same number can be sent again.
                        return Resultado(false, status + " - " + motivo);
                    }

                    // mdfeProc: o MDF-e assinado com o protocolo de autorização.
                    XmlDocument processado = new XmlDocument();
                    XmlElement raiz = processado.CreateElement("mdfeProc", Ns);
                    raiz.SetAttribute("versao", Versao);
                    processado.AppendChild(raiz);
                    // ImportNode copies the signed MDFe and the protocol into the new document,
                    // because a node owned by another XmlDocument cannot be appended directly.
                    raiz.AppendChild(processado.ImportNode(mdfe.DocumentElement, true));
                    raiz.AppendChild(processado.ImportNode(protocolo, true));

                    registro.StatusMDFe = StatusMDFe.Autorizado;
                    registro.ChaveMDFe = chave;
                    registro.ProtocoloMDFe = Texto(protocolo, "nProt");
                    registro.XmlMDFe = processado.OuterXml;
                    // Clears any earlier error text once the authorization has succeeded.
                    registro.ErroMDFe = "";
                    registro.Gravar(db);
                    // Produces a message such as "100 - <xMotivo> - Protocolo: <nProt>".
                    return Resultado(true, String.Format("{0} - {1} - Protocolo: {2}", status, motivo, registro.ProtocoloMDFe));
                }
            });
        }

        /// <summary>
        /// Monta e assina o MDF-e como na transmissão, sem enviar à SEFAZ, e grava o status
        /// Autorizado, a chave e o XML assinado (autorização para testes, sem protocolo).
        /// </summary>
        public InfoResult TransmitirTestes(int codigoMDFe)
        {
            return Proteger(() =>
            {
                using (DbSql db = new DbSql())
                {
                    Tabela_MDFe registro = CarregarMDFe(db, codigoMDFe);
                    string chave;
                    // The same building, certificate loading and signing as in Transmitir, so a
                    // test run still fails on missing data or a missing certificate.
                    XmlDocument mdfe = MontarMDFe(db, registro, new ConfiguracaoServico(), out chave);

                    string mensagem = "MDF-e autorizado para testes (não enviado à SEFAZ) - Chave: " + chave;
                    registro.StatusMDFe = StatusMDFe.Autorizado;
                    registro.ChaveMDFe = chave;
                    // Only the signed MDFe is stored, with no mdfeProc wrapper and no protocol;
                    // ProtocoloMDFe keeps whatever value it had.
                    registro.XmlMDFe = mdfe.DocumentElement.OuterXml;
                    // ErroMDFe receives the informational message, which marks the record as a
                    // test authorization.
                    registro.ErroMDFe = mensagem;
                    registro.Gravar(db);
                    return Resultado(true, mensagem);
                }
            });
        }

        /// <summary>
        /// Evento de cancelamento (110111). Com 135 o MDF-e fica Cancelado e SITUACAO verdadeiro,
        /// e suas notas voltam à lista de notas sem MDF-e.
        /// </summary>
        public InfoResult Cancelar(int codigoMDFe, string justificativa)
        {
            // Cancellation always uses sequence 1, so its ID ends in "01".
            return Evento(codigoMDFe, "110111", 1, "evCancMDFe", "Cancelamento",
                (db, registro, ev) =>
                {
                    // The protocol is read from the stored record.
                    Adicionar(ev, "nProt", registro.ProtocoloMDFe);
                    Adicionar(ev, "xJust", justificativa);
                },
                registro =>
                {
                    registro.StatusMDFe = StatusMDFe.Cancelado;
                    // Cancellation also sets SITUACAO to true, which the closing and driver events
                    // leave untouched.
                    registro.SITUACAO = true;
                });
        }

        /// <summary>
        /// Evento de encerramento (110112) com a data de hoje e o município de descarregamento
        /// das notas. Com 135 o MDF-e fica Encerrado.
        /// </summary>
        public InfoResult Encerrar(int codigoMDFe)
        {
            return Evento(codigoMDFe, "110112", 1, "evEncMDFe", "Encerramento",
                (db, registro, ev) =>
                {
                    // The notes are read again when the event is sent, so notes linked or unlinked
                    // after transmission change which municipality is reported.
                    DataRow[] notas = ConsultarNotas(db, registro.CodigoMDFe).Rows.Cast<DataRow>().ToArray();
                    if (notas.Length == 0)
                    {
                        throw new InvalidOperationException("O MDF-e não tem notas fiscais.");
                    }

                    // Uses the first note in LINK order whose UF matches the record's UFDescarga,
                    // ignoring case; with no match, it uses the first note.
                    DataRow descarga = notas.FirstOrDefault(n => String.Equals(Campo(n, "UF"), registro.UFDescarga, StringComparison.OrdinalIgnoreCase)) ?? notas[0];
                    string municipio = Campo(descarga, "CODIGO_CIDADE");
                    Adicionar(ev, "nProt", registro.ProtocoloMDFe);
                    // dtEnc is today's local date in yyyy-MM-dd form.
                    Adicionar(ev, "dtEnc", DateTime.Today.ToString("yyyy-MM-dd", Invariante));
                    // cUF is the first two digits of the municipality code; a code shorter than
                    // two characters throws and comes back as a failed result.
                    Adicionar(ev, "cUF", municipio.Substring(0, 2));
                    Adicionar(ev, "cMun", municipio);
                },
                registro => registro.StatusMDFe = StatusMDFe.Encerrado);
        }

        /// <summary>
        /// Evento de inclusão de condutor (110114), sequência SeqEvento + 1. Com 135 grava a
        /// sequência e o novo motorista no registro.
        /// </summary>
        public InfoResult Condutor(int codigoMDFe, string nome, string cpf)
        {
            // Name and CPF are normalized once, outside the callbacks, so the XML sent and the
            // values saved match; null inputs become "".
            string nomeCondutor = (nome ?? "").Trim();
            string cpfCondutor = StringUtil.SomenteNumeros(cpf ?? "");
            // Sequence 0 makes Evento use SeqEvento + 1, so with SeqEvento 2 the event goes as
            // sequence 3 and its ID ends in "03".
            return Evento(codigoMDFe, "110114", 0, "evIncCondutorMDFe", "Inclusao Condutor",
                (db, registro, ev) =>
                {
                    XmlElement condutor = Adicionar(ev, "condutor");
                    Adicionar(condutor, "xNome", nomeCondutor);
                    Adicionar(condutor, "CPF", cpfCondutor);
                },
                registro =>
                {
                    // Incremented only after a 135 reply, so a rejected inclusion reuses the same
                    // sequence on the next attempt.
                    registro.SeqEvento++;
                    registro.RodMot_Nome = nomeCondutor;
                    registro.RodMot_CPF = cpfCondutor;
                });
        }

        /// <summary>
        /// Exclui o MDF-e e seus vínculos com as notas, que voltam à lista de notas.
        /// </summary>
        public InfoResult Deletar(int codigoMDFe)
        {
            return Proteger(() =>
            {
                using (DbSql db = new DbSql())
                {
                    // The links are removed before the MDF-e row, so no TABELA_MDFE_NOTA row is
                    // left pointing at a deleted record.
                    db.Executar("DELETE FROM TABELA_MDFE_NOTA WHERE CodigoMDFe = @p0", codigoMDFe);
                    db.Executar("DELETE FROM TABELA_MDFE WHERE CodigoMDFe = @p0", codigoMDFe);
                    // Reports success even when the code matched no rows.
                    return Resultado(true, "MDF-e deletado.");
                }
            });
        }

        #endregion

        #region Montagem do MDF-e

        /// <summary>
        /// Monta o documento MDFe 3.00 do registro (emitente, veículo, motorista, notas agrupadas
        /// pelo município de descarregamento) e o assina; devolve a chave de acesso.
        /// </summary>
        static XmlDocument MontarMDFe(DbSql db, Tabela_MDFe registro, ConfiguracaoServico configuracao, out string chave)
        {
            // The emitter data comes from the current business unit, not from the MDF-e record.
            DataTable tabelaEmitente = db.Consultar("SELECT * FROM TABELA_UNIDADE_NEGOCIO WHERE CODIGO = @p0", db.IdUnidadeAtual);
            if (tabelaEmitente.Rows.Count == 0)
            {
                throw new InvalidOperationException("Unidade de negócio " + db.IdUnidadeAtual + " não encontrada.");
            }

            DataRow emitente = tabelaEmitente.Rows[0];
            // Looks the vehicle up by the record's RodVeiculo and uses the first match.
            Tabela_MDFe_Veiculo veiculo = DbTabelaDef.Carregar<Tabela_MDFe_Veiculo>(db, "Codigo = " + registro.RodVeiculo.ToString()).FirstOrDefault();
            if (veiculo == null)
            {
                throw new InvalidOperationException("Veículo do MDF-e não encontrado.");
            }

            // The notes arrive in LINK order, and GroupBy keeps first-appearance order, so that
            // order fixes the municipalities and keys in infDoc.
            List<DataRow> notas = ConsultarNotas(db, registro.CodigoMDFe).Rows.Cast<DataRow>().ToList();
            if (notas.Count == 0)
            {
                throw new InvalidOperationException("O MDF-e não tem notas fiscais.");
            }

            string ufEmitente = Campo(emitente, "UF").ToUpperInvariant();
            string municipioEmitente = Campo(emitente, "CODIGO_CIDADE");
            // Requires exactly seven characters; the Int32.Parse below also needs the first two to
            // be digits.
            if (municipioEmitente.Length != 7)
            {
                throw new InvalidOperationException("Código IBGE do município do emitente inválido: " + municipioEmitente);
            }

            // Os dois primeiros dígitos do código IBGE do município são o código da UF.
            int cUF = Int32.Parse(municipioEmitente.Substring(0, 2));

            DateTime emissao = DateTime.Now;
            string cnpj = StringUtil.SomenteNumeros(Campo(emitente, "CNPJ"));
            // Código numérico derivado do registro: um reenvio no mesmo mês repete a chave.
            int codigoNumerico = (int)((registro.CodigoMDFe * 48271L + 10000019L) % 100000000L);
            // The key is built from cUF, the emission time, the CNPJ, model 58, series, number, 1
            // and the numeric code. For example, CodigoMDFe 2000 gives 2000*48271+10000019 =
            // 106542019, and mod 100000000 that is 6542019, written in cMDF as "06542019".
            chave = ChaveAcessoUtil.Gerar(cUF, emissao, cnpj, 58, registro.Serie, registro.Numero, 1, codigoNumerico);

            XmlDocument documento = new XmlDocument();
            XmlElement raiz = documento.CreateElement("MDFe", Ns);
            documento.AppendChild(raiz);
            XmlElement inf = Adicionar(raiz, "infMDFe");
            inf.SetAttribute("versao", Versao);
            // The Id "MDFe"+key is the reference that the signature points to at the end.
            inf.SetAttribute("Id", "MDFe" + chave);

            XmlElement ide = Adicionar(inf, "ide");
            // Pads to two digits, so a municipality code starting "05" parses to 5 and is written
            // back as "05".
            Adicionar(ide, "cUF", cUF.ToString("00"));
            Adicionar(ide, "tpAmb", configuracao.Ambiente.ToString());
            Adicionar(ide, "tpEmit", "1");
            Adicionar(ide, "mod", "58");
            Adicionar(ide, "serie", registro.Serie.ToString());
            Adicionar(ide, "nMDF", registro.Numero.ToString());
            Adicionar(ide, "cMDF", codigoNumerico.ToString("00000000"));
            // The 44th character of the key is its check digit.
            Adicionar(ide, "cDV", chave.Substring(43));
            Adicionar(ide, "modal", "1");
            // The zzz part appends the local UTC offset, such as "-03:00".
            Adicionar(ide, "dhEmi", emissao.ToString("yyyy-MM-dd'T'HH:mm:sszzz", Invariante));
            Adicionar(ide, "tpEmis", "1");
            Adicionar(ide, "procEmi", "0");
            Adicionar(ide, "verProc", "GarlavelMDFe " + ProgramUtil.GetVersaoAtual());
            Adicionar(ide, "UFIni", ufEmitente);
            // A null UFDescarga becomes an empty UFFim element.
            Adicionar(ide, "UFFim", (registro.UFDescarga ?? "").ToUpperInvariant());
            XmlElement carrega = Adicionar(ide, "infMunCarrega");
            Adicionar(carrega, "cMunCarrega", municipioEmitente);
            Adicionar(carrega, "xMunCarrega", Campo(emitente, "CIDADE"));

            XmlElement emit = Adicionar(inf, "emit");
            Adicionar(emit, "CNPJ", cnpj);
            string ie = StringUtil.SomenteNumeros(Campo(emitente, "IE"));
            // An IE with no digits is sent as "ISENTO".
            Adicionar(emit, "IE", ie.Length > 0 ? ie : "ISENTO");
            Adicionar(emit, "xNome", Campo(emitente, "RAZAO_SOCIAL"));
            // Opcional omits xFant when the column is empty or null, since Campo turns DBNull into
            // "".
            Opcional(emit, "xFant", Campo(emitente, "FANTASIA"));
            XmlElement endereco = Adicionar(emit, "enderEmit");
            Adicionar(endereco, "xLgr", Campo(emitente, "ENDERECO"));
            string numero = Campo(emitente, "NUMERO_ENDERECO");
            // An empty address number is sent as "S/N".
            Adicionar(endereco, "nro", numero.Length > 0 ? numero : "S/N");
            Adicionar(endereco, "xBairro", Campo(emitente, "BAIRRO"));
            Adicionar(endereco, "cMun", municipioEmitente);
            Adicionar(endereco, "xMun", Campo(emitente, "CIDADE"));
            Opcional(endereco, "CEP", StringUtil.SomenteNumeros(Campo(emitente, "CEP")));
            Adicionar(endereco, "UF", ufEmitente);
            Opcional(endereco, "fone", StringUtil.SomenteNumeros(Campo(emitente, "FONE")));

            XmlElement modal = Adicionar(inf, "infModal");
            modal.SetAttribute("versaoModal", Versao);
            XmlElement tracao = Adicionar(Adicionar(modal, "rodo"), "veicTracao");
            // Strips hyphens and spaces and upper-cases the letters, so "abc-1234" becomes
            // "ABC1234".
            Adicionar(tracao, "placa", (veiculo.Placa ?? "").Replace("-", "").Replace(" ", "").ToUpperInvariant());
            Opcional(tracao, "RENAVAM", StringUtil.SomenteNumeros(veiculo.RENAVAM ?? ""));
            Adicionar(tracao, "tara", veiculo.Tara.ToString());
            Adicionar(tracao, "capKG", veiculo.CapKG.ToString());
            Adicionar(tracao, "capM3", veiculo.CapM3.ToString());
            string cpfMotorista = StringUtil.SomenteNumeros(registro.RodMot_CPF ?? "");
            string nomeMotorista = (registro.RodMot_Nome ?? "").Trim();
            // A vehicle not marked Proprio gets a prop group filled from the driver's name and
            // CPF.
            if (veiculo.prop != TipoPropriedade.Proprio)
            {
                // Sem cadastro do proprietário, o motorista (TAC) é informado como proprietário.
                XmlElement proprietario = Adicionar(tracao, "prop");
                Adicionar(proprietario, "CPF", cpfMotorista);
                Adicionar(proprietario, "RNTRC", "00000000");
                Adicionar(proprietario, "xNome", nomeMotorista);
                Adicionar(proprietario, "IE", "ISENTO");
                Adicionar(proprietario, "UF", veiculo.UF);
                // tpProp is the enum value minus one, so an enum value of 1 is sent as "0".
                Adicionar(proprietario, "tpProp", ((int)veiculo.prop - 1).ToString());
            }

            // The driver is always written as condutor, even when the driver also appears above as
            // owner.
            XmlElement condutor = Adicionar(tracao, "condutor");
            Adicionar(condutor, "xNome", nomeMotorista);
            Adicionar(condutor, "CPF", cpfMotorista);
            // Enum values are padded to two digits, so 3 becomes "03".
            Adicionar(tracao, "tpRod", ((int)veiculo.tpRod).ToString("00"));
            Adicionar(tracao, "tpCar", ((int)veiculo.tpCar).ToString("00"));
            Adicionar(tracao, "UF", veiculo.UF);

            XmlElement documentos = Adicionar(inf, "infDoc");
            // Adds one infMunDescarga per distinct CODIGO_CIDADE, takes its xMunDescarga from the
            // group's first note, and lists each note's key under its municipality.
            foreach (IGrouping<string, DataRow> municipio in notas.GroupBy(n => Campo(n, "CODIGO_CIDADE")))
            {
                XmlElement descarga = Adicionar(documentos, "infMunDescarga");
                Adicionar(descarga, "cMunDescarga", municipio.Key);
                Adicionar(descarga, "xMunDescarga", Campo(municipio.First(), "CIDADE"));
                foreach (DataRow nota in municipio)
                {
                    Adicionar(Adicionar(descarga, "infNFe"), "chNFe", Campo(nota, "CHAVENFE"));
                }
            }

            XmlElement total = Adicionar(inf, "tot");
            Adicionar(total, "qNFe", notas.Count.ToString());
            // Null VALOR and PESO_BRUTO count as 0; values 1000.5 and 250 give vCarga "1250.50",
            // and a weight of 1500.25 gives qCarga "1500.2500".
            Adicionar(total, "vCarga", notas.Sum(n => Valor(n, "VALOR")).ToString("0.00", Invariante));
            Adicionar(total, "cUnid", "01");
            Adicionar(total, "qCarga", notas.Sum(n => Valor(n, "PESO_BRUTO")).ToString("0.0000", Invariante));

            // infAdic is added only when Observacoes has non-blank text, and that text is trimmed.
            if (!String.IsNullOrWhiteSpace(registro.Observacoes))
            {
                Adicionar(Adicionar(inf, "infAdic"), "infCpl", registro.Observacoes.Trim());
            }

            // Signing comes after every element has been added, so the signature covers the
            // finished infMDFe; the certificate is disposed right after.
            using (X509Certificate2 certificado = configuracao.CarregarCertificado())
            {
                AssinaturaXmlUtil.Assinar(documento, "MDFe" + chave, certificado);
            }

            return documento;
        }

        /// <summary>
        /// Notas do MDF-e com chave, valor, peso e o município de descarregamento, na mesma
        /// precedência da consulta de notas: unidade de negócio (transferência), fornecedor,
        /// cliente.
        /// </summary>
        static DataTable ConsultarNotas(DbSql db, int codigoMDFe)
        {
            // Builds one select expression per column: TRANS when not null, then FORN, then
            // TABELA_CLI, aliased with the bare column name so that Campo can read "UF", "CIDADE"
            // or "CODIGO_CIDADE".
            Func<string, string> precedencia = coluna =>
                db.Con_IIf(db.Con_IsNull("TRANS." + coluna, false),
                    db.Con_IIf(db.Con_IsNull("FORN." + coluna, false), "TABELA_CLI." + coluna, "FORN." + coluna, false),
                    "TRANS." + coluna, false) + " AS " + coluna;

            // The INNER JOIN keeps only links whose note exists. The LEFT JOINs keep notes that
            // lack a client, business unit or supplier row, whose address then falls through to
            // the next source. TRANS matches the note's CLIENTE against business unit codes.
            string sql = "SELECT TABELA_NOTA1.LINK, TABELA_NOTA1.CHAVENFE, TABELA_NOTA1.VALOR, TABELA_NOTA1.PESO_BRUTO, " +
                precedencia("UF") + ", " + precedencia("CIDADE") + ", " + precedencia("CODIGO_CIDADE") +
                " FROM (((TABELA_MDFE_NOTA INNER JOIN TABELA_NOTA1 ON TABELA_MDFE_NOTA.LINK = TABELA_NOTA1.LINK)" +
                " LEFT JOIN TABELA_CLI ON TABELA_NOTA1.CLIENTE = TABELA_CLI.CODIGO)" +
                " LEFT JOIN TABELA_UNIDADE_NEGOCIO AS TRANS ON TABELA_NOTA1.CLIENTE = TRANS.CODIGO)" +
                " LEFT JOIN TABELA_FOR AS FORN ON TABELA_NOTA1.FORNECEDOR = FORN.CODIGO" +
                " WHERE TABELA_MDFE_NOTA.CodigoMDFe = @p0 ORDER BY TABELA_NOTA1.LINK";
            return db.Consultar(sql, codigoMDFe);
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Monta, assina e envia um eventoMDFe do registro. <paramref name="preencher"/> completa
        /// o grupo do evento e <paramref name="aplicar"/> altera o registro, gravado só com 135.
        /// Sequência 0: SeqEvento + 1 (inclusão de condutor).
        /// </summary>
        InfoResult Evento(int codigoMDFe, string tipo, int sequencia, string grupo, string descricao,
            Action<DbSql, Tabela_MDFe, XmlElement> preencher, Action<Tabela_MDFe> aplicar)
        {
            return Proteger(() =>
            {
                using (DbSql db = new DbSql())
                {
                    ConfiguracaoServico configuracao = new ConfiguracaoServico();
                    Tabela_MDFe registro = CarregarMDFe(db, codigoMDFe);
                    string chave = registro.ChaveMDFe;
                    // A missing key, or one that is not 44 characters long, returns a failure
                    // without contacting SEFAZ.
                    if (String.IsNullOrEmpty(chave) || chave.Length != 44)
                    {
                        return Resultado(false, "O MDF-e não tem chave de acesso: transmita-o primeiro.");
                    }

                    // Cancelar and Encerrar pass 1, giving sequence 1; Condutor passes 0, so
                    // SeqEvento 4 gives 5.
                    int numeroSequencia = sequencia > 0 ? sequencia : registro.SeqEvento + 1;
                    // The ID is "ID", the 6-digit type, the 44-digit key and the 2-digit sequence,
                    // 54 characters in all; the same string is the signature reference.
                    string id = "ID" + tipo + chave + numeroSequencia.ToString("00");
                    XmlDocument documento = new XmlDocument();
                    XmlElement raiz = documento.CreateElement("eventoMDFe", Ns);
                    raiz.SetAttribute("versao", Versao);
                    documento.AppendChild(raiz);
                    XmlElement inf = Adicionar(raiz, "infEvento");
                    inf.SetAttribute("Id", id);
                    // In the access key the first two digits are the UF code and digits 7 to 20
                    // the emitter's CNPJ, so cOrgao and CNPJ follow the key rather than the
                    // current configuration.
                    Adicionar(inf, "cOrgao", chave.Substring(0, 2));
                    Adicionar(inf, "tpAmb", configuracao.Ambiente.ToString());
                    Adicionar(inf, "CNPJ", chave.Substring(6, 14));
                    Adicionar(inf, "chMDFe", chave);
                    Adicionar(inf, "dhEvento", DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:sszzz", Invariante));
                    Adicionar(inf, "tpEvento", tipo);
                    Adicionar(inf, "nSeqEvento", numeroSequencia.ToString());
                    XmlElement detalhe = Adicionar(inf, "detEvento");
                    detalhe.SetAttribute("versaoEvento", Versao);
                    XmlElement ev = Adicionar(detalhe, grupo);
                    Adicionar(ev, "descEvento", descricao);
                    // The callback runs before signing, so its elements are covered by the
                    // signature; it may query the database or throw, as Encerrar does when there
                    // are no notes.
                    preencher(db, registro, ev);

                    using (X509Certificate2 certificado = configuracao.CarregarCertificado())
                    {
                        AssinaturaXmlUtil.Assinar(documento, id, certificado);
                    }

                    XmlDocument resposta = ClienteSoap.Enviar(configuracao.UrlEvento, "MDFeRecepcaoEvento", raiz.OuterXml);
                    XmlElement retorno = Elemento(resposta, "retEventoMDFe");
                    string status = Texto(retorno, "cStat");
                    string motivo = Texto(retorno, "xMotivo");
                    // Any other status returns before aplicar and Gravar, leaving the record
                    // unchanged.
                    if (status != "135")
                    {
                        return Resultado(false, status + " - " + motivo);
                    }

                    // aplicar only changes the record in memory, and Gravar then saves it.
                    aplicar(registro);
                    registro.Gravar(db);
                    // The event protocol appears only in the message and is not stored in the
                    // record.
                    return Resultado(true, String.Format("{0} - {1} - Protocolo: {2}", status, motivo, Texto(retorno, "nProt")));
                }
            });
        }

        #endregion

        #region Auxiliares

        /// <summary>
        /// Executa o comando e transforma qualquer erro em resultado sem sucesso.
        /// </summary>
        static InfoResult Proteger(Func<InfoResult> comando)
        {
            // WebException is caught before the general handler, so network failures get their own
            // prefix and can be told apart from SEFAZ rejections and data errors.
            try
            {
                return comando();
            }
            catch (WebException ex)
            {
                return Resultado(false, "Falha de comunicação com a SEFAZ: " + ex.Message);
            }
            catch (Exception ex)
            {
                return Resultado(false, ex.Message);
            }
        }

        static InfoResult Resultado(bool sucesso, string mensagem)
        {
            return new InfoResult() { Sucesso = sucesso, Mensagem = mensagem };
        }

        static Tabela_MDFe CarregarMDFe(DbSql db, int codigoMDFe)
        {
            // Takes the first row matching the code and throws when there is none, so callers
            // never receive null.
            Tabela_MDFe registro = DbTabelaDef.Carregar<Tabela_MDFe>(db, "CodigoMDFe = " + codigoMDFe.ToString()).FirstOrDefault();
            if (registro == null)
            {
                throw new InvalidOperationException("MDF-e " + codigoMDFe + " não encontrado.");
            }

            return registro;
        }

        static XmlElement Adicionar(XmlElement pai, string nome, string valor = null)
        {
            // Creating each element in the MDF-e namespace stops the children from being
            // serialized with empty xmlns declarations under the namespaced root.
            XmlElement elemento = pai.OwnerDocument.CreateElement(nome, Ns);
            // With a null valor the element stays empty and serves as a container for children, as
            // with ide or condutor.
            if (valor != null)
            {
                elemento.InnerText = valor;
            }

            pai.AppendChild(elemento);
            return elemento;
        }

        static void Opcional(XmlElement pai, string nome, string valor)
        {
            // Both null and "" skip the element entirely.
            if (!String.IsNullOrEmpty(valor))
            {
                Adicionar(pai, nome, valor);
            }
        }

        static string Campo(DataRow linha, string coluna)
        {
            // Null and DBNull values convert to "", and surrounding spaces are trimmed.
            return Convert.ToString(linha[coluna], Invariante).Trim();
        }

        static decimal Valor(DataRow linha, string coluna)
        {
            // DBNull counts as 0, so sums over the notes treat missing values as zero.
            return linha[coluna] == DBNull.Value ? 0m : Convert.ToDecimal(linha[coluna], Invariante);
        }

        /// <summary>
        /// Primeiro elemento do namespace do MDF-e com o nome dado, ou null.
        /// </summary>
        static XmlElement Elemento(XmlNode no, string nome)
        {
            // GetElementsByTagName searches every descendant in document order within the
            // namespace, so the first match may sit deeper than a direct child; on an element, the
            // element itself is not tested.
            XmlNodeList lista = no is XmlDocument ? ((XmlDocument)no).GetElementsByTagName(nome, Ns) : ((XmlElement)no).GetElementsByTagName(nome, Ns);
            return lista.Count > 0 ? (XmlElement)lista[0] : null;
        }

        static string Texto(XmlNode no, string nome)
        {
            // A null node, such as a reply without retMDFe, gets the same exception as a missing
            // child, naming the element that was wanted.
            XmlElement elemento = no == null ? null : Elemento(no, nome);
            if (elemento == null)
            {
                throw new InvalidOperationException("Resposta da SEFAZ sem " + nome + ".");
            }

            return elemento.InnerText;
        }

        #endregion
    }
}
