#!/bin/sh
# Stand-in for a Firebase service-account key: prints the base64 of a service-account JSON with a fresh RSA key
# whose token_uri is the FCM stand-in (fcm_stub.py). Usage: service-account.sh [PORT]  (default 8095)
set -e
port="${1:-8095}"
openssl genpkey -algorithm RSA -pkeyopt rsa_keygen_bits:2048 2>/dev/null | python3 -c '
import base64, json, sys
print(base64.b64encode(json.dumps({
    "type": "service_account", "project_id": "local-project", "private_key_id": "local-key",
    "private_key": sys.stdin.read(), "client_email": "fcm-stub@local-project.iam.gserviceaccount.com",
    "client_id": "1", "token_uri": "http://127.0.0.1:%s/token" % sys.argv[1]}).encode()).decode())' "$port"
