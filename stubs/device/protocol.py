"""Framing and field encoding shared by the device stand-in and its panel modules.

A frame is STX, command, payload length (2 bytes, low first), payload, checksum; the checksum
makes the byte sum of everything after STX zero. Numbers go low byte first; strings as a length
byte and Latin-1 text. A reply carries the command it answers and starts with an error code."""
import os

STX = 0x02


def encode(command, payload):
    body = bytes([command, len(payload) & 0xFF, len(payload) >> 8]) + payload
    return bytes([STX]) + body + bytes([(-sum(body)) & 0xFF])


class Decoder:
    def __init__(self):
        self.buffer = bytearray()

    def add(self, data):
        """Returns the (command, payload) of each complete frame with a good checksum."""
        self.buffer += data
        frames = []
        while True:
            start = self.buffer.find(STX)
            if start < 0:
                self.buffer.clear()
                return frames
            del self.buffer[:start]
            if len(self.buffer) < 5:
                return frames
            length = self.buffer[2] | (self.buffer[3] << 8)
            if len(self.buffer) < length + 5:
                return frames
            if sum(self.buffer[1:length + 5]) & 0xFF:
                del self.buffer[0]
                continue
            frames.append((self.buffer[1], bytes(self.buffer[4:length + 4])))
            del self.buffer[:length + 5]


class Reader:
    def __init__(self, data):
        self.data, self.pos = data, 0

    def byte(self):
        self.pos += 1
        return self.data[self.pos - 1] if self.pos <= len(self.data) else 0

    def bool(self):
        return self.byte() != 0

    def ushort(self):
        return self.byte() | (self.byte() << 8)

    def uint(self):
        return self.ushort() | (self.ushort() << 16)

    def escalation(self, step):
        """Reads an escalation step (delay, user, action, output) into the dict step."""
        step['delay'], step['user'], step['action'], step['output'] = self.ushort(), self.byte(), self.byte(), self.byte()

    def string(self):
        length = self.byte()
        text = self.data[self.pos:self.pos + length].decode('latin-1')
        self.pos += length
        return text


class Writer:
    def __init__(self):
        self.data = bytearray()

    def byte(self, value):
        self.data.append(int(value) & 0xFF)
        return self

    def bool(self, value):
        return self.byte(1 if value else 0)

    def ushort(self, value):
        return self.byte(value).byte(int(value) >> 8)

    def uint(self, value):
        return self.ushort(int(value) & 0xFFFF).ushort(int(value) >> 16)

    def escalation(self, step):
        return self.ushort(step['delay']).byte(step['user']).byte(step['action']).byte(step['output'])

    def string(self, text):
        raw = text.encode('latin-1')[:255]
        self.byte(len(raw))
        self.data += raw
        return self


INPUTS_FILE = os.environ.get('SMS_DEVICE_INPUTS', os.path.join(os.path.dirname(os.path.abspath(__file__)), 'inputs.txt'))


def inputs():
    """The physical inputs and outputs, re-read on every call from the plain text file a run can
    edit: one 'NAME VALUE' per line, e.g. 'DI0 1', 'PC1 42', 'AI0 512', 'DO2 1', 'AO0 300'.
    A name not in the file reads as 0."""
    values = {}
    try:
        with open(INPUTS_FILE) as f:
            for line in f:
                parts = line.split()
                if len(parts) == 2 and not line.startswith('#'):
                    values[parts[0]] = int(parts[1])
    except (OSError, ValueError):
        pass
    return values
