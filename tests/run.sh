#!/usr/bin/env bash
# Builds the program and runs it as a user does on a fresh realm folder with two stream files.
cd "$(dirname "$0")/.." || exit 1
p=src/samples/ExBatchStreamPublisher
dotnet build $p -nologo -v q >/dev/null || exit 1
r=$(mktemp -d); passed=0; failed=0
run() { $p/bin/Debug/net10.0/ExBatchStreamPublisher "$r" "$@"; }
fresh() { rm -f "$r"/*; touch "$r/a" "$r/b"; }
check()
{
    if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: $2"; fi
}
fresh; printf 'x\nq\ny\n' | run true >/dev/null
check broadcast "$(cat "$r/a" "$r/b")" $'Message: 0\nMessage: 1\nMessage: 0\nMessage: 1'
fresh; echo | run false >/dev/null
check named "$(cat "$r/a" "$r/b")" $'a : 0\na : 1\nb : 0\nb : 1'
out=$(run); check usage "$?: $out" "2: realm name and flag indicating whether to broadcast to all streams required"
rm -rf "$r"
echo "$passed passed, $failed failed"
[ $failed = 0 ]
