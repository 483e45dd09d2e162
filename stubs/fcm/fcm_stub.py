#!/usr/bin/env python3
# Stand-in for Firebase Cloud Messaging: Google's OAuth token endpoint (JWT-bearer grant) and the FCM HTTP v1 send API.
# Usage: fcm_stub.py [PORT] [--out FILE] [--account BASE64]  (PORT also from FCM_STUB_PORT, default 8095;
# --account, or FIREBASE_SERVICE_ACCOUNT, is the base64 service-account JSON whose key must have signed the JWT).
import argparse, base64, itertools, json, os, re, secrets, subprocess, tempfile, threading, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

SCOPE = "https://www.googleapis.com/auth/firebase.messaging"
p = argparse.ArgumentParser()
p.add_argument("port", nargs="?", type=int, default=int(os.environ.get("FCM_STUB_PORT", "8095")))
p.add_argument("--out")
p.add_argument("--account", default=os.environ.get("FIREBASE_SERVICE_ACCOUNT"))
args = p.parse_args()
account = json.loads(base64.b64decode(args.account)) if args.account else None
tokens, counter, lock = set(), itertools.count(1), threading.Lock()


def b64url(s):
    return base64.urlsafe_b64decode(s + "=" * (-len(s) % 4))


def signed_by_account(jwt):
    """Checks the RS256 signature with the account's key through openssl."""
    head, body, sig = jwt.split(".")
    with tempfile.TemporaryDirectory() as d:
        for name, data in (("key", account["private_key"].encode()), ("data", f"{head}.{body}".encode()), ("sig", b64url(sig))):
            with open(os.path.join(d, name), "wb") as f:
                f.write(data)
        return subprocess.run(["openssl", "dgst", "-sha256", "-prverify", os.path.join(d, "key"), "-signature",
                               os.path.join(d, "sig"), os.path.join(d, "data")], capture_output=True).returncode == 0


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def reply(self, code, obj):
        data = json.dumps(obj).encode()
        self.send_response(code)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode()
        if self.path == "/token":
            jwt = urllib.parse.parse_qs(body).get("assertion", [""])[0]
            try:
                claims = json.loads(b64url(jwt.split(".")[1]))
                ok = claims.get("iss") and claims.get("aud", "").endswith("/token") and SCOPE in claims.get("scope", "").split()
                ok = ok and (account is None or (claims["iss"] == account["client_email"] and signed_by_account(jwt)))
            except (ValueError, IndexError, KeyError):
                ok = False
            if not ok:
                return self.reply(400, {"error": "invalid_grant", "error_description": "Invalid JWT"})
            token = secrets.token_urlsafe(24)
            tokens.add(token)
            return self.reply(200, {"access_token": token, "expires_in": 3600, "token_type": "Bearer"})
        m = re.fullmatch(r"/v1/projects/([^/]+)/messages:send", self.path)
        if not m:
            return self.reply(404, {"error": {"code": 404, "message": "Not found", "status": "NOT_FOUND"}})
        auth = self.headers.get("Authorization", "")
        if not auth.startswith("Bearer ") or auth[7:] not in tokens:
            return self.reply(401, {"error": {"code": 401, "message": "Request had invalid authentication credentials.", "status": "UNAUTHENTICATED"}})
        with lock:
            n = next(counter)
            line = json.dumps(json.loads(body))
            print(line, flush=True)
            if args.out:
                with open(args.out, "a") as f:
                    f.write(line + "\n")
        self.reply(200, {"name": f"projects/{m.group(1)}/messages/{n}"})


ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()
