"""Digital outputs: each output's name and control byte (0x02 reply with confirmation); their
on/off states come from the inputs file (DO0..DO7)."""
from protocol import inputs

OUTPUTS = 8


def reset(state):
    state['do_options'] = [0] * OUTPUTS


def read_options(state, r, w):
    point = r.byte()
    if point >= OUTPUTS:
        return 1
    w.byte(point).byte(state['do_options'][point])
    return 0


def write_options(state, r, w):
    point, flags = r.byte(), r.byte()
    w.byte(point)
    if point >= OUTPUTS:
        return 1
    state['do_options'][point] = flags
    return 0


def write_name(state, r, w):
    point, name = r.byte(), r.string()
    if point >= OUTPUTS:
        return 1
    state['names']['DO'][point] = name
    return 0


def read_values(state, r, w):
    value_type, start, end = r.byte(), r.byte(), r.byte()
    if start > end or end >= OUTPUTS:
        return 1
    levels = inputs()
    w.byte(start).byte(end - start + 1)
    for point in range(start, end + 1):
        w.bool(levels.get('DO%d' % point, 0))
    return 0


HANDLERS = {0x50: read_options, 0x51: write_options, 0x52: write_name, 0x53: read_values}
