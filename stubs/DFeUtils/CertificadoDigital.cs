// Stand-in for the DFe.Utils library (not served by any package registry), written from the one call
// the program makes: it answers whether the ICP-Brasil v5 root certificate is installed.
using System.Security.Cryptography.X509Certificates;

namespace DFe.Utils.Assinatura
{
    /// <summary>
    /// Verificações dos certificados digitais instalados na máquina.
    /// </summary>
    public static class CertificadoDigital
    {
        /// <summary>
        /// Diz se a raiz "AC Raiz Brasileira v5" está entre as autoridades raiz confiáveis do usuário ou da máquina.
        /// </summary>
        public static bool Certificado_ICP_Brasil_V5_Instalado()
        {
            foreach (StoreLocation local in new[] { StoreLocation.CurrentUser, StoreLocation.LocalMachine })
            {
                X509Store store = new X509Store(StoreName.Root, local);
                store.Open(OpenFlags.ReadOnly);
                try
                {
                    foreach (X509Certificate2 certificado in store.Certificates)
                    {
                        if (certificado.Subject.Contains("CN=AC Raiz Brasileira v5")) return true;
                    }
                }
                finally
                {
                    store.Close();
                }
            }
            return false;
        }
    }
}
