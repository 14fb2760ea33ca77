#!/usr/bin/env bash
# Starts the SOE replacement on http://127.0.0.1:$SOE_PORT/ (default 8085), then SOPToSOE on the
# SOP stand-in's sample data, under Mono, and stops the replacement when the program ends.
# The work folder (default /tmp/soptosoe, or $SOP_WORK) gets a fresh copy of the SOP sample data
# with its database, the SOE replacement's data folder (soe/, kept between runs), and the
# window's default document path, which under Mono is a folder named
# 'C:\Users\Public\MiteRen\SOEDOCPath' in the work folder.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
work=${SOP_WORK:-/tmp/soptosoe}
port=${SOE_PORT:-8085}
dotnet build "$root/SOPToSOE/src/SOPToSOE.csproj" -nologo -v q
dotnet build "$root/stubs/SOE/SOE.csproj" -nologo -v q
rm -rf "$work/sop"
mkdir -p "$work"
cp -r "$root/stubs/SOP/data" "$work/sop"
sqlite3 "$work/sop/sop.db" < "$work/sop/sop.sql"
export SOP_DATA="$work/sop"
cd "$work"
mkdir -p 'C:\Users\Public\MiteRen\SOEDOCPath'
mono "$root/stubs/SOE/bin/Debug/net48/SOEServer.exe" "$port" "$work/soe" > "$work/soe.log" 2>&1 &
soe=$!
trap 'kill $soe' EXIT
echo "SOE replacement: URL http://127.0.0.1:$port/ user admin password soe (log: $work/soe.log)"
mono "$root/SOPToSOE/src/bin/Debug/net48/SOPToSOE.exe"
