"""Analogue outputs: each output's name and units (in the shared names/units), its flags (0x01
scaled, 0x02 reply with confirmation) and the scaled values at the bottom and top of the raw
range; the current raw output value comes from the inputs file (AO0, AO1)."""
from protocol import inputs

OUTPUTS = 2
RAW_MAX = 1023


def reset(state):
    state['ao'] = [{'flags': 0, 'scale_low': 0, 'scale_high': RAW_MAX} for _ in range(OUTPUTS)]


def signed(value):
    return value - (1 << 32) if value & 0x80000000 else value


def read_settings(state, r, w):
    point = r.byte()
    if point >= OUTPUTS:
        return 1
    ao = state['ao'][point]
    w.byte(point).string(state['names']['AO'][point]).string(state['units']['AO'][point])
    w.byte(ao['flags']).uint(ao['scale_low'] & 0xFFFFFFFF).uint(ao['scale_high'] & 0xFFFFFFFF)
    return 0


def write_settings(state, r, w):
    point, flags, low, high = r.byte(), r.byte(), signed(r.uint()), signed(r.uint())
    w.byte(point)
    if point >= OUTPUTS:
        return 1
    state['ao'][point] = {'flags': flags, 'scale_low': low, 'scale_high': high}
    return 0


def write_name(state, r, w):
    point, name, units = r.byte(), r.string(), r.string()
    if point >= OUTPUTS:
        return 1
    state['names']['AO'][point] = name
    state['units']['AO'][point] = units
    return 0


def read_value(state, r, w):
    point = r.byte()
    if point >= OUTPUTS:
        return 1
    w.byte(point).ushort(inputs().get('AO%d' % point, 0))
    return 0


HANDLERS = {0x70: read_settings, 0x71: write_settings, 0x72: write_name, 0x73: read_value}
