// Stand-in for the SEFAZ MDF-e web services (authorization and events), written for local runs and tests:
// the event service MDFeRecepcaoEvento (cancellation, closing, driver inclusion).
using System;
using System.Xml;
using static SefazServer.Assinatura;
using static SefazServer.Programa;

namespace SefazServer
{
    /// <summary>
    /// MDFeRecepcaoEvento: takes the signed eventoMDFe, checks it against the manifest's state and answers
    /// retEventoMDFe with cStat 135, or a rejection (215, 297, 227 Id, 252, 217, 218, 609, 222, 580, 631).
    /// </summary>
    public class ServicoEvento
    {
        /// <summary>tpEvento of the cancellation.</summary>
        public const string Cancelamento = "110111";

        /// <summary>tpEvento of the closing (encerramento).</summary>
        public const string Encerramento = "110112";

        /// <summary>tpEvento of the driver inclusion.</summary>
        public const string InclusaoCondutor = "110114";

        private readonly Estado fEstado;
        private readonly string fAmbiente;

        /// <summary>Service over the given state, accepting tpAmb <paramref name="ambiente"/>.</summary>
        public ServicoEvento(Estado estado, string ambiente)
        {
            fEstado = estado;
            fAmbiente = ambiente;
        }

        /// <summary>Handles one mdfeDadosMsg (null when the envelope was bad) and answers retEventoMDFe.</summary>
        public string Processar(XmlElement dados)
        {
            XmlElement evento = Ler(dados);
            XmlElement inf = evento?["infEvento", NsMDFe];
            if (evento?.LocalName != "eventoMDFe" || evento.NamespaceURI != NsMDFe || inf == null)
            {
                return Retorno("43", "215", "Rejeição: Falha no schema XML", "");
            }
            string cOrgao = Texto(inf, "cOrgao");
            string id = inf.GetAttribute("Id");
            if (!Assinatura.Valida(evento, id))
            {
                return Retorno(cOrgao, "297", "Rejeição: Assinatura difere do calculado", "");
            }
            string tpEvento = Texto(inf, "tpEvento");
            string chave = Texto(inf, "chMDFe");
            string seq = Texto(inf, "nSeqEvento");
            if (!int.TryParse(seq, out int numeroSeq) || id != "ID" + tpEvento + chave + numeroSeq.ToString("D2"))
            {
                return Retorno(cOrgao, "227",
                    "Rejeição: Id do evento difere da concatenação dos campos correspondentes", "");
            }
            string grupo = tpEvento == Cancelamento ? "evCancMDFe" : tpEvento == Encerramento ? "evEncMDFe"
                : tpEvento == InclusaoCondutor ? "evIncCondutorMDFe" : null;
            XmlElement detalhe = grupo == null ? null : inf["detEvento", NsMDFe]?[grupo, NsMDFe];
            if (detalhe == null)
            {
                return Retorno(cOrgao, "215", "Rejeição: Falha no schema XML (tpEvento ou detEvento inválido)", "");
            }
            if (Texto(inf, "tpAmb") != fAmbiente)
            {
                return Retorno(cOrgao, "252", "Rejeição: Ambiente informado diverge do Ambiente de recebimento", "");
            }
            if (!fEstado.Manifestos.TryGetValue(chave, out Manifesto manifesto))
            {
                return Retorno(cOrgao, "217", "Rejeição: MDF-e não consta na base de dados da SEFAZ", "");
            }
            if (manifesto.Cancelado)
            {
                return Retorno(cOrgao, "218", "Rejeição: MDF-e já está cancelado na base de dados da SEFAZ", "");
            }
            if (manifesto.Encerrado)
            {
                return Retorno(cOrgao, "609", "Rejeição: MDF-e já está encerrado na base de dados da SEFAZ", "");
            }
            if (tpEvento != InclusaoCondutor && Texto(detalhe, "nProt") != manifesto.Protocolo)
            {
                return Retorno(cOrgao, "222", "Rejeição: Protocolo de Autorização de Uso difere do cadastrado", "");
            }
            int tamanho = Texto(detalhe, "xJust").Length;
            if (tpEvento == Cancelamento && (tamanho < 15 || tamanho > 255))
            {
                return Retorno(cOrgao, "580", "Rejeição: Justificativa deve ter de 15 a 255 caracteres", "");
            }
            if (fEstado.Eventos.Contains(id))
            {
                return Retorno(cOrgao, "631", "Rejeição: Duplicidade de evento", "");
            }

            string dhRegEvento = DataHoraAgora();
            string protocolo = fEstado.RegistrarEvento(id, tpEvento, chave, dhRegEvento,
                Texto(detalhe, "condutor/CPF"), Texto(detalhe, "condutor/xNome"));
            string descricao = tpEvento == Cancelamento ? "Cancelamento"
                : tpEvento == Encerramento ? "Encerramento" : "Inclusao Condutor";
            return Retorno(cOrgao, "135", "Evento registrado e vinculado a MDF-e", Tag("chMDFe", chave)
                + Tag("tpEvento", tpEvento) + Tag("xEvento", descricao) + Tag("nSeqEvento", seq)
                + Tag("dhRegEvento", dhRegEvento) + Tag("nProt", protocolo));
        }

        /// <summary>
        /// The eventoMDFe element in a document of its own (so that the envelope's namespaces do not enter
        /// the canonical form); it may come as the element itself or as its text. Null when malformed.
        /// </summary>
        private static XmlElement Ler(XmlElement dados)
        {
            try
            {
                XmlNode filho = dados.FirstChild;
                while (filho != null && !(filho is XmlElement))
                {
                    filho = filho.NextSibling;
                }
                var documento = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                documento.LoadXml(filho != null ? filho.OuterXml : dados.InnerText.Trim());
                return documento.DocumentElement;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The retEventoMDFe element with its fields and the optional event data.</summary>
        private string Retorno(string cOrgao, string cStat, string motivo, string extras)
        {
            return "<retEventoMDFe versao=\"3.00\" xmlns=\"" + NsMDFe + "\"><infEvento>"
                + Tag("tpAmb", fAmbiente) + Tag("verAplic", VerAplic)
                + Tag("cOrgao", cOrgao) + Tag("cStat", cStat) + Tag("xMotivo", motivo)
                + extras + "</infEvento></retEventoMDFe>";
        }
    }
}
