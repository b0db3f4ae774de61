#!/usr/bin/env python3
# STAND-IN for the program's update server, which can't be had here: an HTTP proxy on 127.0.0.1
# that answers every request with the file it was started with (the version on the first line, the
# download address on the second). The program reaches it through http_proxy, which mono honours.
# Usage: update-server.py PORT FILE
import http.server
import sys

port, answer = int(sys.argv[1]), open(sys.argv[2], 'rb').read()


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        self.send_response(200)
        self.send_header('Content-Type', 'text/plain')
        self.send_header('Content-Length', str(len(answer)))
        self.end_headers()
        self.wfile.write(answer)


http.server.HTTPServer(('127.0.0.1', port), Handler).serve_forever()
