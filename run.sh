#!/usr/bin/env bash
# Starts the program: the stand-in of the game's HTTP server in the background on 127.0.0.1:8787,
# then the console host, which reads its lines from standard input; the server stops with it.
set -e
cd "$(dirname "$0")"
dotnet build stubs/GameServer -v q -nologo -clp:ErrorsOnly
dotnet build example -v q -nologo -clp:ErrorsOnly
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll < /dev/null > /dev/null &
trap "kill $!" EXIT
for i in {1..50}; do (: > /dev/tcp/127.0.0.1/${SPADES_API_PORT:-8787}) 2>/dev/null && break; sleep 0.2; done
dotnet example/bin/Debug/net10.0/example.dll
