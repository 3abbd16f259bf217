#!/usr/bin/env bash
# Builds and tests: starts the services as ./run.sh does (in the background), runs the tests in
# tests/ with dotnet test, then stops, by process id, what it started itself.
set -uo pipefail
cd "$(dirname "$0")"
export STARTED=$PWD/.run/started.test
export LANG=C.UTF-8 # the tests format dates as the site does (run.sh sets the same)
mkdir -p .run
: >"$STARTED"
stop() {
  tac "$STARTED" | while read -r name pid; do
    if [ "$name" = postgres ]; then kill -INT "$pid"; else kill "$pid"; fi 2>/dev/null
  done
}
trap stop EXIT
./run.sh || exit 1
dotnet test tests -nologo
