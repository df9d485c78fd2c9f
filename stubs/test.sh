#!/usr/bin/env bash
# Builds everything and runs the tests: installs and starts Azurite (the media storage stand-in) on 127.0.0.1 for
# them, runs `dotnet test Sitemaster.sln`, and stops Azurite again.
set -euo pipefail
source "$(dirname "$0")/services.sh"
root="$(dirname "$stubs_dir")"

work="$(mktemp -d)"
trap 'stop_services; rm -rf "$work"' EXIT

install_azurite
start_azurite "$work/azurite"

dotnet test "$root/Sitemaster.sln"
