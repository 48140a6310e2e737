#!/usr/bin/python3
# Stands in for the mail server that Common.Network.MailReceiver reads: a small POP3 server
# (RFC 1939: greeting, USER, PASS, UIDL, TOP, DELE, QUIT) on 127.0.0.1,
# serving the messages of a Maildir folder (the one aiosmtpd's Mailbox handler writes).
# DELE deletes the message's file.
# usage: pop3.py PORT MAILDIR [USER PASSWORD]   (without USER, any login is accepted)
import mailbox
import socketserver
import sys

PORT, MAILDIR = int(sys.argv[1]), sys.argv[2]
LOGIN = tuple(sys.argv[3:5]) if len(sys.argv) >= 5 else None


class Pop3(socketserver.StreamRequestHandler):
    def send(self, line):
        self.wfile.write(line.encode('utf-8', 'replace') + b'\r\n')

    def send_lines(self, data):
        for line in data.splitlines():
            self.wfile.write((b'.' + line if line.startswith(b'.') else line) + b'\r\n')
        self.send('.')

    def handle(self):
        box = mailbox.Maildir(MAILDIR, factory=None, create=True)
        keys, deleted, user, authed = [], set(), None, False
        self.send('+OK POP3 stand-in ready')
        for raw in self.rfile:
            parts = raw.decode('utf-8', 'replace').strip().split()
            if not parts:
                continue
            cmd, args = parts[0].upper(), parts[1:]
            live = [(n, k) for n, k in enumerate(keys, 1) if k not in deleted]
            if cmd == 'QUIT':
                self.send('+OK bye')
                return
            elif cmd == 'USER' and args and not authed:
                user = args[0]
                self.send('+OK user accepted')
            elif cmd == 'PASS' and user is not None and not authed:
                authed = LOGIN is None or (user, ' '.join(args)) == LOGIN
                keys = sorted(box.keys()) if authed else []
                self.send('+OK %d messages' % len(keys) if authed else '-ERR invalid login')
            elif not authed:
                self.send('-ERR log in first')
            elif cmd == 'UIDL' and not args:
                self.send('+OK')
                for n, k in live:
                    self.send('%d %s' % (n, k))
                self.send('.')
            else:
                key = self.message(args[:1], keys, deleted)
                if key is None:
                    self.send('-ERR no such message')
                elif cmd == 'UIDL':
                    self.send('+OK %s %s' % (args[0], key))
                elif cmd == 'DELE':
                    deleted.add(key)
                    box.discard(key)
                    self.send('+OK message %s deleted' % args[0])
                elif cmd == 'TOP':
                    data = box.get_bytes(key).replace(b'\r\n', b'\n')
                    head, _, body = data.partition(b'\n\n')
                    count = int(args[1]) if len(args) > 1 and args[1].isdigit() else 0
                    data = head + b'\n\n' + b'\n'.join(body.split(b'\n')[:count])
                    self.send('+OK')
                    self.send_lines(data)
                else:
                    self.send('-ERR unknown command')

    @staticmethod
    def message(args, keys, deleted):
        if not args or not args[0].isdigit() or not 1 <= int(args[0]) <= len(keys):
            return None
        key = keys[int(args[0]) - 1]
        return None if key in deleted else key


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    with Server(('127.0.0.1', PORT), Pop3) as server:
        server.serve_forever()
