#!/usr/bin/env bash
# Lays out the sample data where the forms read it, in place of the Design Card Manager (not
# rebuilt): the SQLite files of sample.sql, odbc.ini and Ini/CardInfo.ini in the folder given
# (default ./sample), and CardInfo.ini again in /usr/share/quateNia/Ini, the Update form's
# CommonApplicationData under Mono. Existing sample files are replaced.
set -e
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "${1:-sample}"
dir=$(cd "${1:-sample}" && pwd)
rm -rf "$dir"/*.mdb "$dir"/quateNia.db "$dir/photos"
(cd "$dir" && sqlite3 quateNia.db < "$here/sample.sql")
mkdir -p "$dir/Ini" "$dir/photos" /usr/share/quateNia/Ini
sed "s|@DIR@|$dir|g" "$here/CardInfo.ini" > "$dir/Ini/CardInfo.ini"
cp "$dir/Ini/CardInfo.ini" /usr/share/quateNia/Ini/CardInfo.ini
sed "s|@DIR@|$dir|g" "$here/odbc.ini" > "$dir/odbc.ini"
