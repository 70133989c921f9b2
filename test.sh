#!/usr/bin/env bash
# Builds everything and runs all tests under mono inside a virtual X display.
# Prints "N passed, N failed" last; exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build LS.slnx -nologo -v q
export MONO_IOMAP=all
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
out=$(mktemp -d)
set +e
HOME="$out/home" xvfb-run -a mono "$runner" tests/LS.Tests/bin/Debug/net48/LS.Tests.dll -noshadow -parallel none -xml "$out/result.xml" "$@"
rc=$?
set -e
python3 - "$out/result.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find('assembly')
    total, failed = int(a.get('total')), int(a.get('failed')) + int(a.get('errors', 0))
    print('%d passed, %d failed' % (total - failed - int(a.get('skipped')), failed))
except Exception:
    print('0 passed, 1 failed')
PY
exit $rc
