#!/usr/bin/env python3
# Stand-in for SQL Server, for SqlDbHelper's tests: not SQL Server. It speaks just enough TDS 7.4
# (PRELOGIN without encryption, LOGIN7, SQL batches) for the SqlClient in Mono's System.Data, and
# runs each batch on one in-memory SQLite database that every connection shares while it lives.
# Usage: tds_server.py PORT   (listens on 127.0.0.1)
import socket
import sqlite3
import struct
import sys
import threading

PRELOGIN, LOGIN7, SQL_BATCH, REPLY = 0x12, 0x10, 0x01, 0x04
DONE_MORE, DONE_ERROR, DONE_COUNT = 0x01, 0x02, 0x10
CMD_SELECT = 0xC1
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # Latin1_General_CI_AS

db = sqlite3.connect(":memory:", check_same_thread=False, isolation_level=None)
db_lock = threading.Lock()


def b_varchar(text):
    data = text.encode("utf-16-le")
    return bytes([len(text)]) + data


def us_varchar(text):
    return struct.pack("<H", len(text)) + text.encode("utf-16-le")


def done(status, cmd=0, count=0):
    return struct.pack("<BHHQ", 0xFD, status, cmd, count)


def token(kind, body):
    return struct.pack("<BH", kind, len(body)) + body


def read_message(conn):
    """Reads packets up to the one marked end of message; returns (type, payload)."""
    payload = b""
    while True:
        header = read_exact(conn, 8)
        if header is None:
            return None, None
        kind, status, length = struct.unpack(">BBH", header[:4])
        payload += read_exact(conn, length - 8) or b""
        if status & 0x01:
            return kind, payload


def read_exact(conn, size):
    data = b""
    while len(data) < size:
        chunk = conn.recv(size - len(data))
        if not chunk:
            return None
        data += chunk
    return data


def send(conn, payload, size=4096):
    chunks = [payload[i:i + size - 8] for i in range(0, len(payload), size - 8)] or [b""]
    for n, chunk in enumerate(chunks):
        last = n == len(chunks) - 1
        conn.sendall(struct.pack(">BBHHBB", REPLY, 1 if last else 0, len(chunk) + 8, 0, n + 1, 0) + chunk)


def prelogin_reply():
    options = [(0x00, bytes([15, 0, 0x07, 0xD0, 0, 0])),  # version 15.0.2000
               (0x01, bytes([0x02])),                      # encryption not supported
               (0x02, bytes([0x00])),                      # instance matches
               (0x03, b""),                                # thread id
               (0x04, bytes([0x00]))]                      # no MARS
    offset = len(options) * 5 + 1
    head, body = b"", b""
    for kind, data in options:
        head += struct.pack(">BHH", kind, offset + len(body), len(data))
        body += data
    return head + b"\xff" + body


def login_reply(login):
    ib, cch = struct.unpack_from("<HH", login, 68)
    database = login[ib:ib + cch * 2].decode("utf-16-le") or "master"
    env = token(0xE3, bytes([1]) + b_varchar(database) + b_varchar("master"))
    ack = token(0xAD, bytes([1]) + bytes([0x74, 0, 0, 4]) + b_varchar("stand-in") + bytes([15, 0, 0x07, 0xD0]))
    return env + ack + done(0)


def column_type(values):
    """Picks a TDS type from a column's values: int, bigint, float, varbinary or nvarchar."""
    present = [v for v in values if v is not None]
    if present and all(isinstance(v, int) for v in present):
        small = all(-2 ** 31 <= v < 2 ** 31 for v in present)
        return (b"\x26\x04", "<i") if small else (b"\x26\x08", "<q")
    if present and all(isinstance(v, (int, float)) for v in present):
        return b"\x6d\x08", "<d"
    if present and all(isinstance(v, bytes) for v in present):
        return b"\xa5\x40\x1f", "bin"
    return b"\xe7\x40\x1f" + COLLATION, "str"


def encode(value, form):
    if form in ("bin", "str"):
        if value is None:
            return b"\xff\xff"
        data = value if form == "bin" else str(value).encode("utf-16-le")
        return struct.pack("<H", len(data)) + data
    if value is None:
        return b"\x00"
    packed = struct.pack(form, value)
    return bytes([len(packed)]) + packed


def result_set(cursor, rows):
    names = [d[0] for d in cursor.description]
    types = [column_type([row[i] for row in rows]) for i in range(len(names))]
    meta = struct.pack("<BH", 0x81, len(names))
    for name, (info, _) in zip(names, types):
        meta += struct.pack("<IH", 0, 0x0001) + info + b_varchar(name)
    data = b"".join(b"\xd1" + b"".join(encode(v, t[1]) for v, t in zip(row, types)) for row in rows)
    return meta + data


def error(message):
    body = struct.pack("<IBB", 50000, 1, 16) + us_varchar(message) + b_varchar("stand-in") + b_varchar("")
    return token(0xAA, body + struct.pack("<I", 1))


def statements(sql):
    """Splits a batch into complete SQLite statements."""
    current = ""
    for part in sql.split(";"):
        current += part + ";"
        if sqlite3.complete_statement(current):
            if current.strip(" \t\r\n;"):
                yield current
            current = ""
    if current.strip(" \t\r\n;"):
        yield current


def run_batch(payload):
    headers_length = struct.unpack_from("<I", payload)[0]
    sql = payload[headers_length:].decode("utf-16-le")
    reply = []
    with db_lock:
        for statement in statements(sql):
            try:
                cursor = db.execute(statement)
                if cursor.description:
                    rows = cursor.fetchall()
                    reply.append((result_set(cursor, rows), DONE_COUNT, CMD_SELECT, len(rows)))
                elif cursor.rowcount >= 0:
                    reply.append((b"", DONE_COUNT, 0, cursor.rowcount))
                else:
                    reply.append((b"", 0, 0, 0))
            except sqlite3.Error as ex:
                reply.append((error(str(ex)), DONE_ERROR, 0, 0))
                break
    out = b""
    for n, (tokens, status, cmd, count) in enumerate(reply):
        more = DONE_MORE if n < len(reply) - 1 else 0
        out += tokens + done(status | more, cmd, count)
    return out or done(0)


def serve(conn):
    with conn:
        while True:
            kind, payload = read_message(conn)
            if kind is None:
                return
            if kind == PRELOGIN:
                send(conn, prelogin_reply())
            elif kind == LOGIN7:
                send(conn, login_reply(payload))
            elif kind == SQL_BATCH:
                send(conn, run_batch(payload))
            else:
                send(conn, error("unsupported request %d" % kind) + done(DONE_ERROR))


def main():
    listener = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    listener.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    listener.bind(("127.0.0.1", int(sys.argv[1])))
    listener.listen()
    while True:
        conn, _ = listener.accept()
        threading.Thread(target=serve, args=(conn,), daemon=True).start()


if __name__ == "__main__":
    main()
