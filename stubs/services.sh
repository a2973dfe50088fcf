# Stand-in services for the tests (not the real ones): a private Kerberos realm on loopback, so that
# SqlClient's Integrated Security gets a ticket for MSSQLSvc/localhost, and the SQL Server stand-in
# on 127.0.0.1:1433 with the two databases made fresh from their schema scripts.
#   . stubs/services.sh start    sets KRB5_CONFIG and KRB5CCNAME in this shell and starts both
#   . stubs/services.sh stop     stops both and removes the realm
# Needs Debian's krb5-kdc and krb5-user, and the stand-in built (dotnet build MIROVIA.slnx).
case "$1" in
start)
  MIROVIA_SERVICES=$(mktemp -d)
  export KRB5_CONFIG=$MIROVIA_SERVICES/krb5.conf KRB5_KDC_PROFILE=$MIROVIA_SERVICES/kdc.conf KRB5CCNAME=FILE:$MIROVIA_SERVICES/ccache
  printf '[libdefaults]\n default_realm = MIROVIA.TEST\n dns_canonicalize_hostname = false\n rdns = false\n[realms]\n MIROVIA.TEST = {\n  kdc = 127.0.0.1:60088\n }\n[domain_realm]\n localhost = MIROVIA.TEST\n' > "$KRB5_CONFIG"
  printf '[kdcdefaults]\n kdc_ports = 60088\n kdc_tcp_ports = 60088\n[realms]\n MIROVIA.TEST = {\n  database_name = %s/principal\n  key_stash_file = %s/stash\n }\n' "$MIROVIA_SERVICES" "$MIROVIA_SERVICES" > "$KRB5_KDC_PROFILE"
  kdb5_util create -s -r MIROVIA.TEST -P "$(od -An -tx8 -N8 /dev/urandom)" > /dev/null
  for principal in "$(id -un)" MSSQLSvc/localhost; do kadmin.local -q "addprinc -randkey $principal" > /dev/null 2>&1; done
  kadmin.local -q "ktadd -k $MIROVIA_SERVICES/user.keytab $(id -un)" > /dev/null
  krb5kdc -P "$MIROVIA_SERVICES/kdc.pid"
  kinit -k -t "$MIROVIA_SERVICES/user.keytab" "$(id -un)"
  here=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
  mono "$here/stubs/SqlServer/bin/Debug/net48/SqlServer.exe" \
    Northwind="$here/MIROVIA.UnitTesting.ZalbeMex/Database/Northwind.sql" \
    SampleDatabase="$here/MIROVIA.UnitTesting.Example/Database/SampleDatabase.sql" > "$MIROVIA_SERVICES/sqlserver.log" 2>&1 &
  echo $! > "$MIROVIA_SERVICES/sqlserver.pid"
  for i in $(seq 50); do grep -q Listening "$MIROVIA_SERVICES/sqlserver.log" && break; sleep 0.2; done
  cat "$MIROVIA_SERVICES/sqlserver.log"
  ;;
stop)
  kill "$(cat "$MIROVIA_SERVICES/sqlserver.pid")" "$(cat "$MIROVIA_SERVICES/kdc.pid")" 2> /dev/null
  rm -rf "$MIROVIA_SERVICES"
  ;;
esac
