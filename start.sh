#!/usr/bin/env bash
# Starts Garlavel MDF-e with what it needs from stubs/: the database (the program's schema plus the ERP stand-in
# data), a throwaway certificate, the printer (CUPS + cups-pdf), the SEFAZ stand-in server, USERPROFILE and the
# explorer.exe stand-in on PATH. Runs on $DISPLAY, or under xvfb-run when there is none.
set -e
cd "$(dirname "$0")"
top=$PWD
bin=$top/src/bin/Debug/net48
dotnet build src/GarlavelMDFe.csproj -nologo -v q
dotnet build stubs/SefazServer/SefazServer.csproj -nologo -v q

# Base de dados: um arquivo novo recebe os dados do ERP; o programa cria nele as tabelas do MDF-e.
[ -f "$bin/garlavel.db" ] || sqlite3 "$bin/garlavel.db" < stubs/erp.sql

# Certificado A1 descartável (autoassinado) quando não existe.
if [ ! -f "$bin/certificado.pfx" ]; then
  tmp=$(mktemp -d)
  openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/CN=TRANSPORTES EXEMPLO LTDA:12345678000195" \
    -keyout "$tmp/chave.pem" -out "$tmp/cert.pem" 2>/dev/null
  openssl pkcs12 -export -in "$tmp/cert.pem" -inkey "$tmp/chave.pem" -out "$bin/certificado.pfx" -passout pass:1234 \
    -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
  rm -rf "$tmp"
fi

# Impressora: CUPS com a impressora PDF (cups-pdf), que grava os PDFs em ~/PDF/.
if [ "$(id -u)" = 0 ] && [ -x /usr/sbin/cupsd ]; then
  pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
  lpstat -p PDF >/dev/null 2>&1 || { lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd && lpadmin -d PDF; }
fi

# Servidor substituto da SEFAZ na porta das configurações (App.config).
if ! pgrep -f "SefazServer.exe 8450" >/dev/null; then
  mono stubs/SefazServer/bin/Debug/net48/SefazServer.exe 8450 "$bin/sefaz-estado.txt" > "$bin/sefaz.log" 2>&1 &
  for i in $(seq 50); do grep -q pronto "$bin/sefaz.log" 2>/dev/null && break; sleep 0.2; done
fi

export USERPROFILE=${USERPROFILE:-$HOME}
export PATH=$top/stubs:$PATH
# Programa em português: a cultura pt-BR precisa do locale do sistema (sem ele, o teclado do X falha com acentos).
if ! locale -a 2>/dev/null | grep -qi '^pt_BR.utf8$' && [ "$(id -u)" = 0 ]; then localedef -i pt_BR -f UTF-8 pt_BR.UTF-8 2>/dev/null || true; fi
if locale -a 2>/dev/null | grep -qi '^pt_BR.utf8$'; then case "${LANG:-C}" in C|C.*|POSIX) export LANG=pt_BR.UTF-8 ;; esac; fi
if [ -n "$DISPLAY" ]; then
  exec mono "$bin/GarlavelMDFe.exe"
else
  exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$bin/GarlavelMDFe.exe"
fi
