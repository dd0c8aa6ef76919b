#!/usr/bin/env python3
"""Stand-in for the outside sites the program reaches, which can't be had on these machines.

It is an HTTPS proxy: the program keeps its own URLs and is pointed at this server as its web
proxy. It answers CONNECT, makes a self-signed certificate when it starts (openssl), and answers
the requests in the tunnel by host name:
  search.naver.com, m.search.naver.com        related searches (PC list, mobile block)
  ac.search.naver.com, mac.search.naver.com   autocomplete (JSON, JSONP)
  search.shopping.naver.com                   shopping results (product list markup)
  msearch.shopping.naver.com                  shopping results (__NEXT_DATA__ script)
  frontapi.gmarket.co.kr, m.auction.co.kr, m.11st.co.kr   open-market autocomplete
  api.naver.com /keywordstool                 keyword statistics, signed requests, rate limit
  service.example                             the sign-in and licence service: refuses everything
Every answer is computed from the request and the data files beside this one (keywords.tsv,
products.tsv, accounts.tsv). Suggestions are the listed keywords that start with the query,
related searches those that contain it, products those whose title contains it.

Usage: python3 stubs/server.py [--port N]   (N=0 takes a free port; the port is printed first)
"""
import base64
import gzip
import hashlib
import hmac
import html
import json
import os
import ssl
import subprocess
import sys
import tempfile
import threading
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, quote, unquote_plus, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))


def read_tsv(name):
    with open(os.path.join(HERE, name), encoding="utf-8") as f:
        return [line.rstrip("\n").split("\t") for line in f if line.strip() and not line.startswith("#")]


KEYWORDS = [(k, int(pc), int(mobile)) for k, pc, mobile in read_tsv("keywords.tsv")]
PRODUCTS = [(title, path.split(">"), ad == "Y") for title, path, ad in read_tsv("products.tsv")]
ACCOUNTS = {customer: (key, secret) for key, secret, customer in read_tsv("accounts.tsv")}
LAST_CALL = {}
LAST_CALL_LOCK = threading.Lock()


def suggestions(q):
    return [k for k, _, _ in KEYWORDS if q and k.startswith(q)]


def related(q):
    return [k for k, _, _ in KEYWORDS if q and q in k and k != q]


def products(q):
    return [p for p in PRODUCTS if q and q in p[0]]


def esc(text):
    return html.escape(text, quote=True)


def as_json(data):
    return json.dumps(data, ensure_ascii=False)


def naver_search(req):
    q = req.arg("query")
    if req.host.startswith("m."):
        links = "".join(f'<a href="?query={quote(k)}" class="kwd"><div class="tit"><span class="txt">{esc(k)}</span></div></a>'
                        for k in related(q))
        block = f'<div class="keyword _rk_hcheck">{links}</div>' if links else ""
    else:
        links = "".join(f'<li class="item"><a href="?query={quote(k)}" class="keyword"><div class="tit">{esc(k)}</div></a></li>'
                        for k in related(q))
        block = f'<div class="related_srch"><ul class="lst_related_srch _list_box">{links}</ul></div>' if links else ""
    return 200, "text/html", f"<html><body>{block}</body></html>"


def naver_autocomplete(req):
    q = req.arg("q")
    body = as_json({"query": [q], "items": [[[k] for k in suggestions(q)]]})
    callback = req.arg("_callback")
    return 200, "application/json", f"{callback}({body})" if callback else body


def naver_shopping(req):
    q = req.arg("query")
    found = products(q)
    if req.host.startswith("m"):
        items = []
        for i, (title, path, ad) in enumerate(found, 1):
            item = {"id": str(i), "productTitle": title}
            item.update({f"category{n}Name": name for n, name in enumerate(path, 1)})
            if ad:
                item["adId"] = f"ad{i}"
            items.append({"item": item})
        # The state goes as quoted JSON text, the form whose quotes the shopping search strips.
        state = '"' + as_json({"compositeProducts": {"list": items}}) + '"'
        data = {"props": {"pageProps": {"initialState": state}}}
        return 200, "text/html", f'<html><body><script id="__NEXT_DATA__" type="application/json">{as_json(data)}</script></body></html>'
    rows = []
    for title, path, ad in found:
        depth = "".join(f"<a href=\"#\">{esc(name)}</a>" for name in path[:-1]) + f"<span>{esc(path[-1])}</span>"
        mark = '<button class="ad_ad_stk">광고</button>' if ad else ""
        rows.append(f'<li class="basicList_item"><div class="basicList_title"><a href="#">{esc(title)}</a></div>'
                    f'<div class="basicList_depth">{depth}</div>{mark}</li>')
    return 200, "text/html", f'<html><body><ul class="list_basis">{"".join(rows)}</ul></body></html>'


def gmarket(req):
    q = unquote_plus(req.path.rsplit("/", 1)[-1])
    return 200, "application/json", as_json({"Data": [{"Keyword": k} for k in suggestions(q)]})


def auction(req):
    body = as_json({"RecommendKeyword": [{"Keyword": k} for k in suggestions(req.arg("keyword"))]})
    return 200, "application/javascript", f'{req.arg("callback")}({body});'


def eleven_street(req):
    q = unquote_plus(req.arg("getAutoCompleteKey"))  # the program encodes it twice
    return 200, "application/json", as_json({"AKCResult": [{"outKwd": k, "outKwd1": ""} for k in suggestions(q)]})


def count(n):
    return "< 10" if n < 10 else n


def keywords_tool(req):
    if req.path != "/keywordstool":
        return 404, "application/json", as_json({"code": 404, "title": "Not Found"})
    customer = req.headers.get("X-Customer", "")
    key, secret = ACCOUNTS.get(customer, (None, None))
    message = f'{req.headers.get("X-Timestamp", "")}.{req.command}.{req.path}'.encode()
    expected = base64.b64encode(hmac.new((secret or "").encode(), message, hashlib.sha256).digest()).decode()
    if key is None or req.headers.get("X-API-KEY") != key or not hmac.compare_digest(expected, req.headers.get("X-Signature", "")):
        return 403, "application/json", as_json({"code": 403, "title": "Invalid API key, customer or signature"})
    with LAST_CALL_LOCK:
        now = time.monotonic()
        last = LAST_CALL.get(customer)
        LAST_CALL[customer] = now
    if last is not None and now - last < 1.0:
        return 429, "application/json", as_json({"code": 429, "title": "Too Many Requests"})
    hints = [h for h in req.arg("hintKeywords").split(",") if h]
    rows = []
    for hint in hints:
        for k, pc, mobile in KEYWORDS:
            if (k == hint and req.arg("includeHintKeywords") == "1") or (hint in k and k != hint):
                rows.append({"relKeyword": k, "monthlyPcQcCnt": count(pc), "monthlyMobileQcCnt": count(mobile)})
    return 200, "application/json", as_json({"keywordList": rows})


def licence_service(req):
    control = req.form.get("dbControl") or req.arg("dbControl")
    return 200, "application/json", as_json({"result": "N", "message": f"승인되지 않은 요청입니다. ({control})"})


SITES = {
    "search.naver.com": naver_search,
    "m.search.naver.com": naver_search,
    "ac.search.naver.com": naver_autocomplete,
    "mac.search.naver.com": naver_autocomplete,
    "search.shopping.naver.com": naver_shopping,
    "msearch.shopping.naver.com": naver_shopping,
    "frontapi.gmarket.co.kr": gmarket,
    "m.auction.co.kr": auction,
    "m.11st.co.kr": eleven_street,
    "api.naver.com": keywords_tool,
    "service.example": licence_service,
}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    tunnel_host = None
    context = None

    def do_CONNECT(self):
        self.tunnel_host = self.path.rsplit(":", 1)[0]
        self.send_response(200, "Connection established")
        self.end_headers()
        self.connection = self.context.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = self.connection.makefile("wb")

    def do_GET(self):
        url = urlsplit(self.path)
        self.host = (self.tunnel_host or url.hostname or self.headers.get("Host", "")).split(":")[0]
        self.path = url.path
        self.query = parse_qs(url.query)
        length = int(self.headers.get("Content-Length") or 0)
        self.form = {k: v[0] for k, v in parse_qs(self.rfile.read(length).decode("utf-8")).items()}
        site = SITES.get(self.host)
        if site is None:
            status, kind, body = 404, "text/plain", f"no stand-in for {self.host}"
        else:
            status, kind, body = site(self)
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", f"{kind}; charset=utf-8")
        if "gzip" in self.headers.get("Accept-Encoding", ""):
            data = gzip.compress(data)
            self.send_header("Content-Encoding", "gzip")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    do_POST = do_GET

    def arg(self, name):
        return self.query.get(name, [""])[0]

    def log_message(self, format, *args):
        pass


def exit_with_parent():
    # The tests start this server: it ends when the process that started it is gone.
    parent = os.getppid()
    while os.getppid() == parent:
        time.sleep(1)
    os._exit(0)


def main():
    port = int(sys.argv[sys.argv.index("--port") + 1]) if "--port" in sys.argv else 8888
    folder = tempfile.mkdtemp()
    cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-keyout", key, "-out", cert,
                    "-days", "2", "-subj", "/CN=stubs"], check=True, capture_output=True)
    Handler.context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    Handler.context.load_cert_chain(cert, key)
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    server.daemon_threads = True
    print(server.server_address[1], flush=True)
    threading.Thread(target=exit_with_parent, daemon=True).start()
    server.serve_forever()


if __name__ == "__main__":
    main()
