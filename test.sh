#!/usr/bin/env bash
# Builds everything and runs the tests under Xvfb.
set -e
cd "$(dirname "$0")"
dotnet build tests/Garlavel.Tests/Garlavel.Tests.csproj -nologo -v q
export USERPROFILE=${USERPROFILE:-$HOME}
runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
set +e
timeout 1500 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/Garlavel.Tests/bin/Debug/net48/Garlavel.Tests.dll -noshadow "$@" | tee /tmp/garlavel-testes.log
rc=${PIPESTATUS[0]}
pkill -f "SefazServer.exe [0-9]* /tmp/garlavel-testes" || true
total=$(grep -o 'Total: [0-9]*' /tmp/garlavel-testes.log | tail -1 | grep -o '[0-9]*')
falhas=$(grep -o 'Failed: [0-9]*' /tmp/garlavel-testes.log | tail -1 | grep -o '[0-9]*')
erros=$(grep -o 'Errors: [0-9]*' /tmp/garlavel-testes.log | tail -1 | grep -o '[0-9]*')
echo "$(( ${total:-0} - ${falhas:-0} )) passed, $(( ${falhas:-0} + ${erros:-0} )) failed"
exit $rc
