#!/bin/sh
# Builds MainWebsite.dll (and copies its packages) into site/bin/.
set -e
cd "$(dirname "$0")/.."
dotnet build MainWebsite.csproj -c Release -nologo -v q "$@"
