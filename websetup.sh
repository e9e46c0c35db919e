#!/usr/bin/env bash
# Builds the web site (the package the installer copies) and the installer, then opens the installer wizard.
# Without an X display it runs under Xvfb on the first free display from :99 (look at it with a screenshot of that display).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build 005_ZENMEFENWorkFlowsWeb/src/ZENMEFEN.WorkFlows.Web.csproj -nologo -v q || echo "web site not built: the installer copies no package"
dotnet build 001_ZENMEFEN/src/ZENMEFEN/WebSetup/WebSetup.csproj -nologo -v q
if [ -z "${DISPLAY:-}" ]; then
  n=99; while [ -e /tmp/.X$n-lock ]; do n=$((n+1)); done
  Xvfb :$n -screen 0 1280x1024x24 >/dev/null 2>&1 & export DISPLAY=:$n; sleep 1
fi
export MONO_IOMAP=all SystemDrive=${SystemDrive:-$HOME/zenmefen-drive}
exec mono 001_ZENMEFEN/src/ZENMEFEN/WebSetup/bin/Debug/net48/ZENMEFEN.WebSetup.exe
