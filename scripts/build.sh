#!/bin/bash
# Builds MainWebsite.dll (and copies its packages) into site/bin/, the SQL Server stand-in and RallerexExcel's.
set -e
cd "$(dirname "$0")/.."
dotnet build MainWebsite.csproj -c Release -nologo -v q "$@"
dotnet build stubs/SqlServer/SqlServer.csproj -c Release -nologo -v q -o stubs/SqlServer/bin
dotnet build stubs/RallerexExcel/RallerexExcel.csproj -c Release -nologo -v q -o stubs/RallerexExcel/bin
