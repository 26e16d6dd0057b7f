#!/usr/bin/env bash
# Compila e roda os testes: inicia o MariaDB local com os bancos, depois os testes no Mono.
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/db/start.sh
MONO_IOMAP=all xvfb-run -a dotnet test tests -nologo
