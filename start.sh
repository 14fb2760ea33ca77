#!/usr/bin/env bash
# Starts SOPToSOE on the SOP stand-in's sample data, under Mono.
# The work folder (default /tmp/soptosoe, or $SOP_WORK) gets a fresh copy of the sample data with
# its database, and the window's default document path, which under Mono is a folder named
# 'C:\Users\Public\MiteRen\SOEDOCPath' in the current folder.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
work=${SOP_WORK:-/tmp/soptosoe}
dotnet build "$root/003_SOPToSOE/src/SOPToSOE.csproj" -nologo -v q
rm -rf "$work/sop"
mkdir -p "$work"
cp -r "$root/stubs/SOP/data" "$work/sop"
sqlite3 "$work/sop/sop.db" < "$work/sop/sop.sql"
export SOP_DATA="$work/sop"
cd "$work"
mkdir -p 'C:\Users\Public\MiteRen\SOEDOCPath'
mono "$root/003_SOPToSOE/src/bin/Debug/net48/SOPToSOE.exe"
