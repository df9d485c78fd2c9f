#!/usr/bin/env bash
# Starts the stand-ins on 127.0.0.1 (Azurite for media, the server stand-in for the web API), points the
# app at them, runs the device (stubs/AndroidHost), and stops the services when the device quits.
# SITEMASTER_SIGNIN_USER names the user the sign-in stand-in signs in (default inspector@stand-in.test;
# set it empty to have sign-in refused). Service logs are in the temporary folder it prints. What the app
# uploads (the server stand-in's state and Azurite's blobs) is kept in $HOME/sitemaster-server beside the
# app's database, so a later start with the same HOME goes on from it.
set -euo pipefail
source "$(dirname "$0")/services.sh"
root="$(dirname "$stubs_dir")"

work="$(mktemp -d)"
trap 'stop_services; rm -rf "$work"' EXIT

install_azurite
state="$HOME/sitemaster-server"
start_azurite "$state/azurite"
export SITEMASTER_SERVER_STATE="$state"
start_server "$work/server.log"
export SITEMASTER_SIGNIN_USER="${SITEMASTER_SIGNIN_USER-inspector@stand-in.test}"
echo "web API $SITEMASTER_WEBAPI, blobs $SITEMASTER_AZURITE_BLOB, logs in $work" >&2

dotnet run --project "$root/stubs/AndroidHost"
