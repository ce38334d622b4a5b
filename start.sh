#!/usr/bin/env bash
# Starts DataClient here with its stand-ins from stubs/: the data service's replacement (stubs/feed) on port 8780,
# reached through http_proxy; a stand-in MetaTrader 4 folder in run/MT4 (stubs/terminal as its terminal.exe); and
# stubs/explorer.exe on PATH.
set -e
cd "$(dirname "$0")"
dotnet build DataClient.slnx -c Release -v q -nologo
mt4="$PWD/run/MT4"
mkdir -p "$mt4/MQL4/Experts" "$mt4/MQL4/Files" "$mt4/history/DemoServer" "$mt4/profiles/default" "$mt4/tester/history"
cp stubs/terminal/bin/Release/net48/terminal.exe "$mt4/"
[ -f "$mt4/profiles/default/chart01.chr" ] || printf '<chart>\nsymbol=EURUSD\nperiod=60\n</chart>\n' > "$mt4/profiles/default/chart01.chr"
# The server's symbols.raw: a 1936-byte record a symbol, its name in the first 12 bytes.
for s in EURUSD EURUSD.m GBPUSD; do printf '%s' "$s"; head -c $((1936 - ${#s})) /dev/zero; done > "$mt4/history/DemoServer/symbols.raw"
mono stubs/feed/bin/Release/net48/feed.exe 8780 &
feed=$!
trap 'kill $feed' EXIT
export MONO_IOMAP=all http_proxy=http://127.0.0.1:8780 PATH="$PWD/stubs:$PATH"
mono DataClient/bin/Release/net48/DataClient.exe
