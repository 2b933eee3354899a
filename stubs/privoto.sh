#!/usr/bin/env bash
# Start script of the stand-in Windows host: runs the built PrivoTo.exe under Mono on the host folder
# named by STANDIN_HOST (default: stubs/host), with Mono's registry and Windows path mapping.
# Usage: stubs/privoto.sh > survey.txt
stubs=$(cd "$(dirname "$0")" && pwd)
exe=${PRIVOTO_EXE:-$(ls -t "$stubs"/../PrivoTo/bin/*/net48/PrivoTo.exe 2>/dev/null | head -n 1)}
[ -f "$exe" ] || { echo "PrivoTo.exe is not built: run dotnet build" >&2; exit 1; }
export STANDIN_HOST=$(cd "${STANDIN_HOST:-$stubs/host}" && pwd)
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="$STANDIN_HOST/registry"
export windir="$STANDIN_HOST/Windows"
export PATH="$(dirname "$exe"):$PATH"
exec mono "$exe" "$@"
