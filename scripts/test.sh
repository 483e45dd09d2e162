#!/usr/bin/env bash
# Builds everything and runs the xunit tests under Mono against the private PostgreSQL.
set -euo pipefail
REPO=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$REPO/.run"
"$REPO/scripts/db.sh" reset
dotnet build "$REPO/tests/TalbeLio.Tests/TalbeLio.Tests.csproj" -nologo -v q
PACKAGES=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
RUNNER="$PACKAGES/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
cd "$REPO/tests/TalbeLio.Tests/bin/Debug/net48"
set +e
MONO_IOMAP=all mono "$RUNNER" TalbeLio.Tests.dll -parallel none | tee "$REPO/.run/test.log"
rc=${PIPESTATUS[0]}
set -e
# The plain closing line: N passed, N failed.
sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' "$REPO/.run/test.log" |
  awk '{ print $1-$2-$3-$4 " passed, " $2+$3 " failed, " $4 " skipped" }'
exit $rc
