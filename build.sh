#!/bin/bash
# Builds the solution into bin/; with "test", runs the tests one after another under Mono and Xvfb
# (the GUI tests share one display and the stand-ins; run side by side they slow each other down).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build BranoZa.sln -m:1 -nologo -v:q
if [ "${1:-}" = "test" ]; then
    xvfb-run -a -s "-screen 0 1280x1024x24" mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe "${BinDir:-bin/}tests/BranoZa.Tests.dll" -parallel none
fi
