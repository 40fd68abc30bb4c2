#!/usr/bin/env bash
# Builds ELMERA Panel and the licence server stand-in, starts the stand-in on a free local port,
# runs the tests with the per-user settings in a temporary folder, then stops the stand-in.
set -euo pipefail
cd "$(dirname "$0")/.."

dotnet build src/ValriFen.csproj
dotnet build stubs/LicenseServer/LicenseServer.csproj -o stubs/LicenseServer/bin/run

port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
dotnet stubs/LicenseServer/bin/run/LicenseServer.dll "$port" &
server=$!
config=$(mktemp -d)
trap 'kill $server 2>/dev/null || true; rm -rf "$config"' EXIT

export ELMERA_SERVER_URL="http://localhost:$port/"
export XDG_CONFIG_HOME="$config"
for _ in $(seq 100); do
    curl -sf "${ELMERA_SERVER_URL}api/health" >/dev/null && break
    sleep 0.2
done

dotnet test tests/ValriFen.Tests/ValriFen.Tests.csproj 2>&1 | tee "$config/test.log"
status=${PIPESTATUS[0]}
sed -nE 's/.*Failed: +([0-9]+), Passed: +([0-9]+).*/\2 passed, \1 failed/p' "$config/test.log" | tail -n 1
exit "$status"
