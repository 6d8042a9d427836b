// Stand-in for the SEFAZ MDF-e web services (authorization and events), written for local runs and tests:
// the "database" of the stand-in, a plain text file that a restart reads back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SefazServer
{
    /// <summary>An authorized manifest as the stand-in knows it.</summary>
    public class Manifesto
    {
        /// <summary>The 44-digit access key.</summary>
        public string Chave;

        /// <summary>The authorization protocol (nProt).</summary>
        public string Protocolo;

        /// <summary>True once a cancellation (110111) was registered.</summary>
        public bool Cancelado;

        /// <summary>True once a closing (110112) was registered.</summary>
        public bool Encerrado;

        /// <summary>Drivers included by events 110114, as "CPF xNome".</summary>
        public List<string> Condutores = new List<string>();
    }

    /// <summary>
    /// What the stand-in authorized and registered. The state file is an append-only UTF-8 text log, one
    /// record a line, fields separated by tabs:
    /// <c>AUT chave nProt dhRecbto</c> (authorization) and
    /// <c>EVT Id tpEvento chave nProt dhRegEvento [CPF xNome]</c> (event). Each record is written as soon
    /// as it happens and replayed at start; the protocol counter continues from the highest nProt read.
    /// </summary>
    public class Estado
    {
        private readonly string fArquivo;
        private long fContador;

        /// <summary>Manifests by access key.</summary>
        public Dictionary<string, Manifesto> Manifestos = new Dictionary<string, Manifesto>();

        /// <summary>Ids of the registered events.</summary>
        public HashSet<string> Eventos = new HashSet<string>();

        /// <summary>Loads the state file when it exists.</summary>
        public Estado(string arquivo)
        {
            fArquivo = arquivo;
            if (File.Exists(arquivo))
            {
                foreach (string linha in File.ReadAllLines(arquivo, Encoding.UTF8).Where(l => l.Length > 0))
                {
                    Aplicar(linha.Split('\t'));
                }
            }
        }

        /// <summary>Registers an authorization and answers its new protocol number.</summary>
        public string Autorizar(string chave, string dhRecbto)
        {
            string protocolo = NovoProtocolo();
            Gravar("AUT", chave, protocolo, dhRecbto);
            return protocolo;
        }

        /// <summary>
        /// Registers an event (and the manifest's new state) and answers its new protocol number.
        /// </summary>
        public string RegistrarEvento(string id, string tpEvento, string chave, string dhRegEvento, string cpf,
            string nome)
        {
            string protocolo = NovoProtocolo();
            Gravar("EVT", id, tpEvento, chave, protocolo, dhRegEvento, cpf, nome);
            return protocolo;
        }

        /// <summary>15-digit protocol number, counted up across restarts.</summary>
        private string NovoProtocolo()
        {
            return (900000000000000L + fContador + 1).ToString("D15");
        }

        /// <summary>Appends one record to the file at once, then applies it in memory.</summary>
        private void Gravar(params string[] campos)
        {
            string[] limpos = campos.Select(c => c.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ')).ToArray();
            File.AppendAllText(fArquivo, string.Join("\t", limpos) + "\n", new UTF8Encoding(false));
            Aplicar(limpos);
        }

        /// <summary>Applies one record (read from the file or just written).</summary>
        private void Aplicar(string[] campos)
        {
            if (campos[0] == "AUT" && campos.Length >= 3)
            {
                Manifestos[campos[1]] = new Manifesto { Chave = campos[1], Protocolo = campos[2] };
                Contar(campos[2]);
            }
            else if (campos[0] == "EVT" && campos.Length >= 5)
            {
                Eventos.Add(campos[1]);
                Contar(campos[4]);
                if (Manifestos.TryGetValue(campos[3], out Manifesto manifesto))
                {
                    if (campos[2] == ServicoEvento.Cancelamento)
                    {
                        manifesto.Cancelado = true;
                    }
                    else if (campos[2] == ServicoEvento.Encerramento)
                    {
                        manifesto.Encerrado = true;
                    }
                    else if (campos[2] == ServicoEvento.InclusaoCondutor && campos.Length >= 8)
                    {
                        manifesto.Condutores.Add(campos[6] + " " + campos[7]);
                    }
                }
            }
        }

        /// <summary>Keeps the counter at the highest protocol seen.</summary>
        private void Contar(string protocolo)
        {
            if (long.TryParse(protocolo, out long numero))
            {
                fContador = Math.Max(fContador, numero - 900000000000000L);
            }
        }
    }
}
