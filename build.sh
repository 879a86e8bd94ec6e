#!/bin/bash
# Builds the solution and runs the NUnit tests under Mono (and Xvfb where there is no display).
# Prints a closing line "N passed, N failed"; exits non-zero if the build or a test fails.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build EVRALIX.sln -nologo -v q -clp:NoSummary
RUNNER="$HOME/.nuget/packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe"
RESULT="$PWD/tests/TestResult.xml"
XVFB=(); [ -z "$DISPLAY" ] && XVFB=(xvfb-run -a -s "-screen 0 1600x1200x24")
set +e
MONO_IOMAP=all "${XVFB[@]}" mono "$RUNNER" tests/bin/Debug/net48/EVRALIX.Tests.dll --noheader --inprocess "--result=$RESULT" "$@"
rc=$?
set -e
passed=$(grep -o '<test-run [^>]*' "$RESULT" | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*')
failed=$(grep -o '<test-run [^>]*' "$RESULT" | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*')
echo "${passed:-0} passed, ${failed:-0} failed"
exit $rc
