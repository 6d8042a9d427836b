namespace LanreRio.Utils
{
    using System;
    using System.Text;

    /// <summary>
    /// Chave de acesso de 44 dígitos dos documentos fiscais eletrônicos e seu dígito verificador.
    /// </summary>
    public static class ChaveAcessoUtil
    {
        /// <summary>
        /// Monta a chave: cUF(2) AAMM(4) CNPJ(14) modelo(2) série(3) número(9) tpEmis(1)
        /// código(8) e o dígito verificador.
        /// </summary>
        public static string Gerar(int cUF, DateTime emissao, string cnpj, int modelo, int serie, int numero, int tipoEmissao, int codigo)
        {
            StringBuilder chave = new StringBuilder(44);
            chave.Append(cUF.ToString("00"));
            chave.Append(emissao.ToString("yyMM"));
            chave.Append(cnpj.PadLeft(14, '0'));
            chave.Append(modelo.ToString("00"));
            chave.Append(serie.ToString("000"));
            chave.Append(numero.ToString("000000000"));
            chave.Append(tipoEmissao.ToString("0"));
            chave.Append(codigo.ToString("00000000"));
            if (chave.Length != 43)
            {
                throw new ArgumentException("Dados da chave de acesso com tamanho inválido: " + chave);
            }

            chave.Append(CalcularDV(chave.ToString()));
            return chave.ToString();
        }

        /// <summary>
        /// Dígito verificador por módulo 11, pesos 2 a 9 da direita para a esquerda; resto 0 ou 1
        /// dá 0, senão 11 menos o resto.
        /// </summary>
        public static int CalcularDV(string digitos)
        {
            int soma = 0;
            int peso = 2;
            for (int i = digitos.Length - 1; i >= 0; i--)
            {
                soma += (digitos[i] - '0') * peso;
                peso = peso == 9 ? 2 : peso + 1;
            }

            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
