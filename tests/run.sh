#!/usr/bin/env bash
# Builds ClassLoaderTesting, then runs the built exe under Mono as a user does, pressing Enter at its prompts.
cd "$(dirname "$0")/.." || exit 2
dotnet build src/ClassLoaderTesting.csproj -nologo -v q || exit 1
out=src/bin/Debug/net48
export MONO_IOMAP=all
passed=0; failed=0
check() { if [ "$2" = 0 ]; then passed=$((passed + 1)); echo "ok: $1"; else failed=$((failed + 1)); echo "FAIL: $1"; printf '%s\n' "$got"; fi; }
# Runs the exe of folder $1 with four Enter presses; sets got (both streams) and rc.
run() { got=$(printf '\n\n\n\n' | mono "$1/ClassLoaderTesting.exe" 2>&1); rc=$?; }
# A copy of the output folder without the file or folder $1.
copy_without() { d=$(mktemp -d); cp -r "$out/." "$d"; rm -r "$d/$1"; }
line() { echo "Assembly 'ClassLibrary$1, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null' loaded."; }

run "$out"
want="Press enter to load class1.
$(line 1)
Press enter to load class2.
$(line 2)
Press enter to load class3.
$(line 3)
Press any key to exit."
[ "$got" = "$want" ] && [ $rc = 0 ]; check "a whole run loads each class after its Enter, ClassLibrary3 from lib/CL3" $?

copy_without lib/CL3; run "$d"
[ $rc != 0 ] && [ "$(printf '%s\n' "$got" | head -5)" = "$(printf '%s\n' "$want" | head -5)" ] \
    && printf '%s\n' "$got" | sed 1,5d | grep -q "Could not load file or assembly 'ClassLibrary3" && ! grep -q "$(line 3)" <<< "$got"
check "without lib/CL3 the run fails at class 3: ClassLibrary3 comes only through the resolve handler" $?

copy_without ClassLibrary1.dll; run "$d"
grep -qx "Can not load Class1 by Type.GetType." <<< "$got"; check "without ClassLibrary1.dll the program says it can not load Class1" $?

echo "$passed passed, $failed failed"
[ $failed = 0 ]
