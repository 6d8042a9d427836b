namespace LanreRio.Servico.Webservice.Config
{
    using System;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;
    using Garlavel;

    /// <summary>
    /// Configuração dos web services do MDF-e, lida das chaves MDFe.* das configurações atuais
    /// (Config.Atual) no momento em que é criada.
    /// </summary>
    public class ConfiguracaoServico
    {
        /// <summary>
        /// Versão do leiaute do MDF-e, do modal rodoviário e dos eventos.
        /// </summary>
        public const string Versao = "3.00";

        /// <summary>
        /// Namespace dos documentos do MDF-e.
        /// </summary>
        public const string NamespaceMDFe = "http://www.portalfiscal.inf.br/mdfe";

        /// <summary>
        /// Lê as configurações de global::Garlavel.Config.Atual.
        /// </summary>
        public ConfiguracaoServico()
        {
            global::Garlavel.Config config = global::Garlavel.Config.Atual;
            int ambiente;
            Ambiente = Int32.TryParse(config["MDFe.Ambiente"], out ambiente) ? ambiente : 2;
            UrlRecepcao = config["MDFe.UrlRecepcao"];
            UrlEvento = config["MDFe.UrlEvento"];
            ArquivoCertificado = config["MDFe.Certificado"];
            SenhaCertificado = config["MDFe.CertificadoSenha"];
        }

        /// <summary>
        /// Ambiente (tpAmb): 1 produção, 2 homologação. Sem configuração, homologação.
        /// </summary>
        public int Ambiente { get; private set; }

        /// <summary>
        /// Endereço do serviço MDFeRecepcaoSinc (autorização).
        /// </summary>
        public string UrlRecepcao { get; private set; }

        /// <summary>
        /// Endereço do serviço MDFeRecepcaoEvento (cancelamento, encerramento, condutor).
        /// </summary>
        public string UrlEvento { get; private set; }

        /// <summary>
        /// Arquivo PFX do certificado; um caminho relativo é relativo à pasta do programa.
        /// </summary>
        public string ArquivoCertificado { get; private set; }

        /// <summary>
        /// Senha do arquivo PFX.
        /// </summary>
        public string SenhaCertificado { get; private set; }

        /// <summary>
        /// Abre o certificado com a chave privada; sem configuração ou arquivo, lança a exceção
        /// com a mensagem para o usuário.
        /// </summary>
        public X509Certificate2 CarregarCertificado()
        {
            if (String.IsNullOrEmpty(ArquivoCertificado))
            {
                throw new InvalidOperationException("Certificado digital não configurado (MDFe.Certificado).");
            }

            string arquivo = Path.IsPathRooted(ArquivoCertificado)
                ? ArquivoCertificado
                : Path.Combine(ProgramUtil.CurrentLocation, ArquivoCertificado);
            if (!File.Exists(arquivo))
            {
                throw new FileNotFoundException("Certificado digital não encontrado: " + arquivo, arquivo);
            }

            return new X509Certificate2(arquivo, SenhaCertificado ?? "", X509KeyStorageFlags.Exportable);
        }
    }
}
