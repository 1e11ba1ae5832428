#!/bin/bash
# TalteFen: build, test and start.
#   ./run.sh test    installs what is missing, builds, starts the server replacement on 127.0.0.1,
#                    runs the tests under Xvfb and stops the server (non-zero exit on a failure)
#   ./run.sh start   builds, starts the server replacement and runs TalteFen.exe (needs a display)
set -e
cd "$(dirname "$0")"
PORT=8085

install_missing() {
    if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel xvfb xauth libgdiplus >/dev/null
    fi
}

build() {
    dotnet build TalteFen.csproj -c Release -nologo -v q
    dotnet build stubs/server/TalteFen.Server.csproj -c Release -nologo -v q
}

SERVERS=()
start_server() {   # start_server PORT [--Name=value ...]
    local port=$1; shift
    if (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; then
        echo "port $port is already in use" >&2; return 1
    fi
    dotnet stubs/server/bin/Release/net10.0/TalteFen.Server.dll --Url=http://127.0.0.1:$port "$@" &
    SERVERS+=($!)
    for i in $(seq 100); do
        (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && return 0
        sleep 0.2
    done
    echo "server on port $port did not start" >&2; return 1
}
stop_servers() { [ ${#SERVERS[@]} -eq 0 ] || kill "${SERVERS[@]}" 2>/dev/null || true; }
trap stop_servers EXIT

case "${1:-test}" in
test)
    install_missing
    build
    dotnet build tests/TalteFen.Tests -c Release -nologo -v q
    start_server $PORT
    start_server $((PORT + 1)) --VerzeKlienta=0.9.0.0
    xvfb-run -a -s "-screen 0 1024x768x24" dotnet test tests/TalteFen.Tests -c Release --no-build "${@:2}"
    ;;
start)
    install_missing
    build
    start_server $PORT
    mono bin/Release/net48/TalteFen.exe
    ;;
*)
    echo "usage: $0 [test|start]" >&2; exit 2 ;;
esac
