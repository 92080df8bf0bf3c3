#!/bin/sh
# Builds the program, the stand-ins and the tests, then runs the tests under Mono.
# Needs an X display for the controls (DISPLAY, e.g. Xvfb :99) and socat for the device stand-in.
set -e
cd "$(dirname "$0")"
dotnet build Tests.csproj
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
cd bin/Debug/net48
LD_PRELOAD=$PWD/libptyshim.so timeout 1200 mono "$runner" Tests.dll -noshadow -parallel none "$@"
