"""Analogue inputs: each input's name and units (in the shared names/units) and its settings. The
settings packet carries a flags byte (bit n is FLAGS[n]), the scaled values at raw 0 and raw 1023
(32-bit two's complement), the alarm's trigger in raw counts, the periodic report's user and
interval, and four escalation steps (delay in seconds, user, action, output)."""

INPUTS = 2
STEPS = 4
RAW_MAX = 1023
FLAGS = ['scaled', 'alarm_enabled', 'alarm', 'above', 'return_to_normal', 'periodic', 'percent']


def reset(state):
    state['ai'] = []
    for _ in range(INPUTS):
        point = dict((flag, False) for flag in FLAGS)
        point.update(scale_low=0, scale_high=RAW_MAX, trigger_raw=0, periodic_user=255, periodic_when=0,
                     escalation=[{'delay': 65535, 'user': 255, 'action': 0, 'output': 0} for _ in range(STEPS)])
        state['ai'].append(point)


def signed(value):
    return value - (1 << 32) if value & 0x80000000 else value


def read_settings(state, r, w):
    index = r.byte()
    if index >= INPUTS:
        return 1
    point = state['ai'][index]
    w.byte(index).string(state['names']['AI'][index]).string(state['units']['AI'][index])
    w.byte(sum(1 << bit for bit, flag in enumerate(FLAGS) if point[flag]))
    w.uint(point['scale_low'] & 0xFFFFFFFF).uint(point['scale_high'] & 0xFFFFFFFF).ushort(point['trigger_raw'])
    w.byte(point['periodic_user']).byte(point['periodic_when'])
    for step in point['escalation']:
        w.escalation(step)
    return 0


def write_settings(state, r, w):
    index, flags = r.byte(), r.byte()
    w.byte(index)
    if index >= INPUTS:
        return 1
    point = state['ai'][index]
    for bit, flag in enumerate(FLAGS):
        point[flag] = bool(flags & (1 << bit))
    point['scale_low'], point['scale_high'], point['trigger_raw'] = signed(r.uint()), signed(r.uint()), r.ushort()
    point['periodic_user'], point['periodic_when'] = r.byte(), r.byte()
    for step in point['escalation']:
        r.escalation(step)
    return 0


def write_name(state, r, w):
    index, name, units = r.byte(), r.string(), r.string()
    if index >= INPUTS:
        return 1
    state['names']['AI'][index] = name
    state['units']['AI'][index] = units
    return 0


HANDLERS = {0x60: read_settings, 0x61: write_settings, 0x62: write_name}
