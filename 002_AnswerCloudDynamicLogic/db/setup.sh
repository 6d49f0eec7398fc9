#!/bin/bash
# Starts PostgreSQL, creates the role and database answercloud if missing and loads schema.sql.
# Safe to run again.
set -e
cd "$(dirname "$0")"
service postgresql start
p() { runuser -u postgres -- psql -qtA -v ON_ERROR_STOP=1 -c "$1"; }
[ -n "$(p "SELECT 1 FROM pg_roles WHERE rolname = 'answercloud'")" ] || p "CREATE ROLE answercloud LOGIN PASSWORD 'answercloud'"
[ -n "$(p "SELECT 1 FROM pg_database WHERE datname = 'answercloud'")" ] || p "CREATE DATABASE answercloud OWNER answercloud"
PGPASSWORD=answercloud psql -q -h localhost -U answercloud -d answercloud -v ON_ERROR_STOP=1 -f schema.sql
