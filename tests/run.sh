#!/usr/bin/env bash
# Builds the solution and runs the tests under mono, on an Xvfb display of their own; the program's
# data folder is a fresh temporary one. Prints "N passed, N failed" last; fails when a test fails.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build BRIVODOR.sln -nologo -v q || exit 1
n=90; while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done; display=:$n
Xvfb "$display" -screen 0 1280x800x24 >/dev/null 2>&1 &
xvfb=$!
trap 'kill $xvfb 2>/dev/null' EXIT
sleep 2
out=$(mktemp)
cd tests/BRIVODOR.Tests/bin/Debug
DISPLAY=$display MONO_IOMAP=all MONO_WINFORMS_XIM_STYLE=disabled XDG_CONFIG_HOME=$(mktemp -d) \
  timeout 1200 mono xunit.console.exe BRIVODOR.Tests.dll -noappdomain -noshadow -xml "$out" "$@"
status=$?
total=$(grep -o 'total="[0-9]*"' "$out" | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' "$out" | head -1 | grep -o '[0-9]*')
errors=$(grep -o 'errors="[0-9]*"' "$out" | head -1 | grep -o '[0-9]*')
skipped=$(grep -o 'skipped="[0-9]*"' "$out" | head -1 | grep -o '[0-9]*')
failed=$(( ${failed:-0} + ${errors:-0} ))
echo "$(( ${total:-0} - failed - ${skipped:-0} )) passed, $failed failed"
[ "$status" -eq 0 ] && [ -n "$total" ] && [ "$failed" -eq 0 ]
