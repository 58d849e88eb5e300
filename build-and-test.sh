#!/usr/bin/env bash
# Builds the three assemblies, the host stand-in and the tests, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build FMPanel.sln -c Release -nologo -clp:ErrorsOnly
# Mono has no WPF: a test-only PresentationCore lets the classes that hold WPF images load in the tests.
dotnet build tests/WpfShim/PresentationCore.csproj -c Release -nologo -clp:ErrorsOnly -o tests/bin/Release/net48
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe | head -n 1)"
xvfb-run -a mono "$runner" tests/bin/Release/net48/CALRIVEX.control.GUI.FMPanel.Tests.dll -parallel none
