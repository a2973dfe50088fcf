#!/usr/bin/env bash
# Builds every part and runs every test runner; the last line is "N passed, N failed".
# Exits non-zero when the build or a test fails.
set -u
cd "$(dirname "$0")"
dotnet build MIROVIA.slnx -nologo -v q || exit 1

# The loopback KDC and the SQL Server stand-in run while the tests run.
. stubs/services.sh start
trap '. stubs/services.sh stop' EXIT

passed=0
failed=0
# nunit ASSEMBLY [nunit-console options]: runs one test assembly under Xvfb and adds up its results.
nunit() {
  local xml
  xml=$(mktemp)
  xvfb-run -a nunit-console -nologo "$@" -xml="$xml"
  local counts
  counts=$(grep -o '<test-results [^>]*>' "$xml" | sed 's/.* total="\([0-9]*\)" errors="\([0-9]*\)" failures="\([0-9]*\)" not-run="[0-9]*" inconclusive="\([0-9]*\)" ignored="[0-9]*" skipped="[0-9]*" invalid="\([0-9]*\)".*/\1 \2 \3 \4 \5/')
  rm -f "$xml"
  if [ -z "$counts" ]; then failed=$((failed + 1)); return; fi
  set -- $counts
  passed=$((passed + $1 - $2 - $3 - $4))
  failed=$((failed + $2 + $3 + $4 + $5))
}

nunit tests/bin/Debug/net48/Tests.dll
# Left out: 006 AttributeBased (both tests) asserts names, e-mails and dates that the real data-generation
# host draws from its own data sets; the console stand-in can't make them.
nunit MIROVIA.UnitTesting.Example/bin/Debug/net48/MIROVIA.UnitTesting.Example.dll -run=MIROVIA.UnitTesting.Example.TestMethods_Setup
# Left out: 008 DataAccessTests.GetCustomerByID_MIROVIAProject_CorrectCustomer, for the same reason.
zalbemex=MIROVIA.UnitTesting.ZalbeMex.Tests/bin/Debug/net48
tests=MIROVIA.UnitTesting.ZalbeMex.Tests
nunit $zalbemex/$tests.dll -run=$tests.BusinessLayerTests_NUnit,$tests.DataAccessTestsV2,$tests.DataAccessV2_WithoutMIROVIA,$tests.SqlScriptTests,$tests.DataAccessTests.GetAllCustomers_EmptyDatabase_ZeroRows,$tests.DataAccessTests.GetAllCustomers_MIROVIAProject_1000Rows,$tests.DataAccessTests.GetCustomerByID_MIROVIAProject_1RowReturned

# The MbUnit data fixtures of 008, through the MbUnit stand-in's runner.
output=$(mono $zalbemex/MbUnit.Framework.exe $zalbemex/$tests.dll)
echo "$output"
if [[ ${output##*$'\n'} =~ ^([0-9]+)\ passed,\ ([0-9]+)\ failed$ ]]; then
  passed=$((passed + BASH_REMATCH[1]))
  failed=$((failed + BASH_REMATCH[2]))
else
  failed=$((failed + 1))
fi

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
