#!/bin/bash
# Builds the site, starts it, runs the tests against it, and stops it.
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
"$ROOT/scripts/install.sh"
"$ROOT/scripts/build.sh"
"$ROOT/scripts/start.sh" -d
trap '"$ROOT/scripts/stop.sh"' EXIT
dotnet test "$ROOT/tests/SiteTests.csproj" -nologo
