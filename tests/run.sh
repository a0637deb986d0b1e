#!/usr/bin/env bash
# Builds the launcher into a temporary INSTALL/bin/x/, lays out install folders with the stand-ins
# from stubs/ that each case needs, runs the launcher as a user would and checks what it prints.
set -u
cd "$(dirname "$0")/.."
t=$(mktemp -d); trap 'rm -rf "$t"' EXIT
launcher=$t/i/bin/x/Chapter2Launcher
out=$(dotnet build src -o "$t/i/bin/x" 2>&1) || { echo "$out"; exit 1; }
pass=0 fail=0
put() { # install folder, then the programs to copy into it
  local d=$1; shift
  mkdir -p "$d/app"
  for p; do cp "stubs/$p" "$d/$p"; done
}
check() { # case name, expected output, launcher arguments
  local got; got=$("$launcher" "${@:3}" 2>&1)
  if [ "$got" = "$2" ]; then pass=$((pass + 1)); else fail=$((fail + 1)); printf 'FAIL %s:\n%s\n' "$1" "$got"; fi
}
put "$t/1" app/Chapter2.exe app/Chapter2Dental.exe Chapter2Updater.exe
check "main application" "$t/1
started: $t/1/app/Chapter2.exe" -installPath "$t/1"
put "$t/2" app/Chapter2Dental.exe Chapter2Updater.exe
check "dental edition" "$t/2
started: $t/2/app/Chapter2Dental.exe" -installPath "$t/2"
put "$t/3" Chapter2Updater.exe
check "updater" "$t/3
started: $t/3/Chapter2Updater.exe" -installPath "$t/3"
put "$t/i" app/Chapter2Dental.exe
check "folder three levels up" "$t/i
started: $t/i/app/Chapter2Dental.exe" x -installPath
echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
