#!/usr/bin/env bash
# Builds the solution and runs every test assembly under Mono with the xunit console runner.
# Prints a closing line "N passed, N failed"; exits non-zero when a test fails.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build ZENMEFEN.WorkFlows.slnx -nologo -v q || exit 1
[ -x ./stubs/SqlServer/db.sh ] && { ./stubs/SqlServer/db.sh start || exit 1; }
if [ -z "${DISPLAY:-}" ] && command -v Xvfb >/dev/null; then
  n=99; while [ -e /tmp/.X$n-lock ]; do n=$((n+1)); done
  Xvfb :$n -screen 0 1280x1024x24 >/dev/null 2>&1 & XVFB=$!; export DISPLAY=:$n; sleep 1
fi
pkgs=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$pkgs/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
mapfile -t dlls < <(ls tests/*/bin/Debug/net48/*.Tests.dll)
: >/tmp/xunit.out; rc=0
for dll in "${dlls[@]}"; do
  # Mono now and then hangs unloading a test AppDomain once its tests have finished (the timer thread is aborted
  # in the middle of a sort): a run that prints nothing for two minutes after "Finished" is stopped and run again.
  for try in 1 2; do
    mono "$runner" "$dll" -noshadow -parallel none >/tmp/xunit.one 2>&1 & pid=$!
    while kill -0 $pid 2>/dev/null; do
      sleep 5
      grep -q '^  Finished: ' /tmp/xunit.one && [ $(( $(date +%s) - $(stat -c %Y /tmp/xunit.one) )) -gt 120 ] && kill -9 $pid 2>/dev/null
    done
    wait $pid; r=$?
    grep -q 'TEST EXECUTION SUMMARY' /tmp/xunit.one && break
  done
  tee -a /tmp/xunit.out </tmp/xunit.one
  [ $r -eq 0 ] || rc=$r
done
[ -n "${XVFB:-}" ] && kill "$XVFB" 2>/dev/null
total=0; failed=0; skipped=0
while read -r t f e s; do total=$((total+t)); failed=$((failed+f+e)); skipped=$((skipped+s)); done < <(
  grep -E '^\s+[A-Za-z0-9_.]+\s+Total: ' /tmp/xunit.out | sed -E 's/.*Total: +([0-9]+), Errors: +([0-9]+), Failed: +([0-9]+), Skipped: +([0-9]+).*/\1 \3 \2 \4/')
echo "$((total-failed-skipped)) passed, $failed failed, $skipped skipped"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
