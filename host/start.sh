#!/usr/bin/env bash
# The start: builds the game with the host and the server stand-in, starts the server stand-in on
# loopback (its lines marked "[server]"), and runs the host pointed at it with the player's actions
# from the file named (or standard input). The user data folder is GAME_DATA_PATH, by default
# "userdata" under the current folder. Options for the server stand-in go in SERVER_OPTIONS; a start
# made while another start's server stand-in runs joins that one.
set -eu
top="$(cd "$(dirname "$0")/.." && pwd)"
dotnet build -v q -nologo --tl:off "$top/host/Host.csproj" >&2

# another player's start already runs the server stand-in: use it, and leave it to that start
if ! (exec 3<>/dev/tcp/127.0.0.1/28080) 2>/dev/null; then
	dotnet build -v q -nologo --tl:off "$top/stubs/Server/Server.csproj" >&2
	dotnet "$top/stubs/Server/bin/Debug/net10.0/Server.dll" ${SERVER_OPTIONS:-} > >(sed -u 's/^/[server] /') 2>&1 &
	server=$!
	trap 'kill $server' EXIT
	until (exec 3<>/dev/tcp/127.0.0.1/28080) 2>/dev/null; do sleep 0.2; done
fi

export GAME_SERVER_ADDRESS=127.0.0.1
export GAME_CDN_URI=http://127.0.0.1:28080/assetbundle/gfa_a187/
export GAME_NEWS_URI=http://127.0.0.1:28080/news/
dotnet "$top/host/bin/Debug/net10.0/Host.dll" "$@"
