#!/usr/bin/env bash
# Runs the built Lanceur.exe, each case with its own HOME, on the display that make test gives.
cd "$(dirname "$0")/.."
unset XDG_CONFIG_HOME XDG_DATA_HOME
pass=0 fail=0 homes=()
trap 'for h in "${homes[@]}"; do pkill -f "$h/"; rm -rf "$h"; done' EXIT
check() {
    local name=$1; shift
    if "$@" >/dev/null; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $name"; fi
}
fresh() { H=$(mktemp -d); homes+=("$H"); app=$H/.local/share/AssistanceRENSAFEN; }
launch() { HOME=$H timeout 30 mono Lanceur.exe; }

# The job: on a fresh HOME the client is installed, set up and started.
fresh
check "the launcher exits" launch
check "installs the embedded client" cmp stubs/rustdesk.exe "$app/rustdesk.exe"
check "writes the settings" cmp "$H/.config/RustDesk/config/RustDesk2.toml" <(printf '%s\r\n' \
    "rendezvous_server = '203.0.113.10:21116'" 'nat_type = 1' 'serial = 0' '' '[options]' \
    "custom-rendezvous-server = '203.0.113.10'" "relay-server = '203.0.113.10'" "key = '<SERVER_PUBLIC_KEY>'")
check "opens the RustDesk window" timeout 20 xdotool search --sync --name '^RustDesk$'

# Its rules: a copy of another size is rewritten, a running rustdesk is closed.
fresh
mkdir -p "$app"
echo old > "$app/rustdesk.exe"
cp /bin/sleep "$H/rustdesk"
"$H/rustdesk" 60 & sleeper=$!
launch
check "rewrites a copy of another size" cmp stubs/rustdesk.exe "$app/rustdesk.exe"
wait $sleeper
check "closes a running rustdesk" [ $? = 137 ]

# The error path: settings that cannot be written show the error box.
fresh
touch "$H/.config"
launch & launcher=$!
box=$(timeout 20 xdotool search --sync --name '^Assistance RENSAFEN$')
check "shows the error box" [ -n "$box" ]
xdotool windowfocus --sync "$box" key Return
wait $launcher
check "Return closes the box and the launcher exits" [ $? = 0 ]

echo "$pass passed, $fail failed"
[ $fail = 0 ]
