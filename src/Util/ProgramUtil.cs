using System;
using System.IO;
using System.Linq;

namespace Garlavel
{
    /// <summary>
    /// Utilidades do processo do programa.
    /// </summary>
    public static class ProgramUtil
    {
        /// <summary>
        /// Encerra o processo do programa.
        /// </summary>
        public static void Kill()
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// Pasta do executável do programa.
        /// </summary>
        public static string CurrentLocation
        {
            get { return Path.GetDirectoryName(typeof(ProgramUtil).Assembly.Location); }
        }

        /// <summary>
        /// Caminho relativo à pasta do programa como caminho completo.
        /// </summary>
        public static string CaminhoCompleto(string caminho)
        {
            return Path.GetFullPath(Path.Combine(CurrentLocation, caminho));
        }

        /// <summary>
        /// Versão do programa, com as partes depois da primeira em dois dígitos (9.01.06).
        /// </summary>
        public static string GetVersaoAtual()
        {
            Version v = typeof(ProgramUtil).Assembly.GetName().Version;
            return v.Major + "." + v.Minor.ToString("00") + "." + v.Build.ToString("00");
        }
    }

    /// <summary>
    /// Utilidades de arquivos.
    /// </summary>
    public static class ArquivoUtil
    {
        /// <summary>
        /// Tamanho do arquivo em bytes, KB, MB ou GB, com duas casas decimais.
        /// </summary>
        public static string GetTamanhoArquivoFormatado(string arquivo)
        {
            double tamanho = File.Exists(arquivo) ? new FileInfo(arquivo).Length : 0;
            string[] unidades = { "bytes", "KB", "MB", "GB" };
            int i = 0;
            while (tamanho >= 1024 && i < unidades.Length - 1)
            {
                tamanho /= 1024;
                i++;
            }
            return i == 0 ? tamanho + " bytes" : tamanho.ToString("0.00") + " " + unidades[i];
        }
    }

    /// <summary>
    /// Utilidades de texto.
    /// </summary>
    public static class StringUtil
    {
        /// <summary>
        /// Só a primeira letra do texto em maiúscula.
        /// </summary>
        public static string SomentePrimeiraMaiuscula(string texto)
        {
            if (string.IsNullOrEmpty(texto)) return texto;
            return texto.Substring(0, 1).ToUpper() + texto.Substring(1).ToLower();
        }

        /// <summary>
        /// Só os dígitos do texto.
        /// </summary>
        public static string SomenteNumeros(string texto)
        {
            return new string((texto ?? "").Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Valida o CPF, formatado ou não, pelos dois dígitos verificadores (módulo 11).
        /// </summary>
        public static bool ValidaCPF(string cpf)
        {
            string n = SomenteNumeros(cpf);
            if (n.Length != 11 || n.Distinct().Count() == 1) return false;
            for (int d = 9; d <= 10; d++)
            {
                int soma = 0;
                for (int i = 0; i < d; i++) soma += (n[i] - '0') * (d + 1 - i);
                int resto = soma * 10 % 11;
                if (resto == 10) resto = 0;
                if (resto != n[d] - '0') return false;
            }
            return true;
        }

        /// <summary>
        /// CPF no formato 000.000.000-00.
        /// </summary>
        public static string FormatarCPF(string cpf)
        {
            string n = SomenteNumeros(cpf);
            if (n.Length != 11) return cpf;
            return n.Substring(0, 3) + "." + n.Substring(3, 3) + "." + n.Substring(6, 3) + "-" + n.Substring(9, 2);
        }
    }
}
