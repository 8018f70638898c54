#!/usr/bin/env bash
# Builds everything, starts the database afresh and the site (scripts/start.sh --fresh), runs every test
# under Mono, ends what it started and prints "N passed, N failed".
. "$(dirname "$0")/settings.sh"
[ ! -f "$data/fastcgi.pid" ] && [ ! -f "$data/mariadb.pid" ] || { echo "the site or database is running: scripts/stop.sh first"; exit 1; }
set -e
dotnet build "$top/tests/MilaVia.Tests.csproj" -nologo -v q
rm -rf "$top/MilaVia/Files/Admin/"*.xml
"$top/scripts/start.sh" --fresh
trap '"$top/scripts/stop.sh"' EXIT
set +e
MONO_IOMAP=all mono "$top/tests/bin/xunit.console.exe" "$top/tests/bin/MilaVia.Tests.dll" -noshadow -parallel none -appdomains denied | tee "$data/test.log"
rc=${PIPESTATUS[0]}
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$data/test.log" | tail -1)
read -r total errors failed skipped <<< "$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed"
exit $rc
