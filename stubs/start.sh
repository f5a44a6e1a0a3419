#!/usr/bin/env bash
# Starts the service stand-in and the phone together, and stops the service when the phone ends.
# Extra arguments go to the service stand-in (e.g. --data FILE); the phone reads standard input.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/AdministrationService -v q -nologo >&2
dotnet build stubs/Phone -v q -nologo >&2
dotnet stubs/AdministrationService/bin/Debug/net10.0/AdministrationService.dll "$@" &
service=$!
trap 'kill $service 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; do
  kill -0 $service 2>/dev/null || exit 1
  sleep 0.3
done
dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
