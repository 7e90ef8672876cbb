#!/bin/bash
# Builds MainWebsite.dll (and copies its packages) into site/bin/, and the SQL Server stand-in.
set -e
cd "$(dirname "$0")/.."
dotnet build MainWebsite.csproj -c Release -nologo -v q "$@"
dotnet build stubs/SqlServer/SqlServer.csproj -c Release -nologo -v q -o stubs/SqlServer/bin
