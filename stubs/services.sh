# Shared by stubs/start.sh and .ci/run (sourced): installs and starts the stand-ins' services on 127.0.0.1.
# Each service runs in its own process group, which stop_services ends by its id.

stubs_dir="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
service_groups=()

free_port() {
    python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1]); s.close()'
}

# Azurite (npm package azurite, installed under stubs/ from stubs/package.json).
install_azurite() {
    if [ ! -x "$stubs_dir/node_modules/.bin/azurite-blob" ]; then
        (cd "$stubs_dir" && npm install --no-audit --no-fund --loglevel=error)
    fi
}

# Starts Azurite's blob service with its data in $1; sets SITEMASTER_AZURITE_BLOB to its address.
start_azurite() {
    local data="$1" port
    port="$(free_port)"
    mkdir -p "$data"
    (cd "$stubs_dir" && exec setsid npx --no-install azurite-blob --blobHost 127.0.0.1 --blobPort "$port" \
        --location "$data" --skipApiVersionCheck --loose --silent >"$data/azurite.log" 2>&1) &
    service_groups+=($!)
    export SITEMASTER_AZURITE_BLOB="http://127.0.0.1:$port/devstoreaccount1"
    wait_for "http://127.0.0.1:$port/devstoreaccount1?comp=list" "Azurite"
}

# Starts the server stand-in (stubs/Server) on a free port; sets SITEMASTER_WEBAPI to its base address.
start_server() {
    local log="$1" port
    port="$(free_port)"
    export SITEMASTER_WEBAPI="http://127.0.0.1:$port/sitemasterwebapi/"
    dotnet build "$stubs_dir/Server/Server.csproj" -v q -clp:NoSummary -nologo >/dev/null
    (exec setsid dotnet run --no-build --project "$stubs_dir/Server/Server.csproj" >"$log" 2>&1) &
    service_groups+=($!)
    wait_for "$SITEMASTER_WEBAPI" "the server stand-in"
}

# Waits until the URL answers at all (any HTTP status), for up to 60 s.
wait_for() {
    local i
    for i in $(seq 1 120); do
        if [ "$(curl -s -o /dev/null -w '%{http_code}' "$1" || true)" != "000" ]; then
            return 0
        fi
        sleep 0.5
    done
    echo "$2 did not start ($1)" >&2
    return 1
}

# Asks each service to stop, waits up to 10 s for it to finish, then ends what is left.
stop_services() {
    local group i
    for group in "${service_groups[@]}"; do
        kill -- "-$group" 2>/dev/null || true
    done
    for group in "${service_groups[@]}"; do
        for i in $(seq 1 20); do
            kill -0 -- "-$group" 2>/dev/null || break
            sleep 0.5
        done
        kill -KILL -- "-$group" 2>/dev/null || true
    done
    service_groups=()
}
