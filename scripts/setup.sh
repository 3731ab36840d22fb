#!/usr/bin/env bash
# Installs and starts what PrjPrinter needs: Mono, Xvfb, CUPS with the PDF queue, PostgreSQL and
# the prjprinter database. Safe to run again; run as root.
set -e
cd "$(dirname "$0")/.."
need=""
for p in mono-complete xvfb xauth cups printer-driver-cups-pdf postgresql; do
    dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
service postgresql start
service cups start
for i in $(seq 30); do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
if ! lpstat -p PDF >/dev/null 2>&1; then
    lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
fi
lpadmin -d PDF
for i in $(seq 30); do su postgres -c "psql -qc 'select 1'" >/dev/null 2>&1 && break; sleep 1; done
if [ -z "$(su postgres -c "psql -tAc \"select 1 from pg_roles where rolname='prjprinter'\"")" ]; then
    su postgres -c "psql -qc \"create role prjprinter login password 'prjprinter'\""
fi
if [ -z "$(su postgres -c "psql -tAc \"select 1 from pg_database where datname='prjprinter'\"")" ]; then
    su postgres -c "psql -qc 'create database prjprinter owner prjprinter'"
    PGPASSWORD=prjprinter psql -q -v ON_ERROR_STOP=1 -h localhost -U prjprinter -d prjprinter -f db/schema.sql
fi
