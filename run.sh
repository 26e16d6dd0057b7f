#!/usr/bin/env bash
# Inicia o programa: o MariaDB local com os bancos, depois a janela "Gerar Arquivos" no Mono.
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/db/start.sh
dotnet build src -v q -nologo
cd src/bin/Debug/net48
MONO_IOMAP=all exec mono Draberix.Arquivos.exe
