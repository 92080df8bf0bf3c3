"""Control programs: four, each with its name (state['names']['CP']), enabled, event or alarm,
eight conditions, four first-level gates (the conditions feeding each, bit n for condition n, and
whether it feeds the outcome), the conditions wired straight to the outcome, and the outcome's
four escalation steps with the return-to-normal flag. One packet reads and one writes a program."""
PROGRAMS, CONDITIONS, GATES, STEPS = 4, 8, 4, 4
CONDITION_FIELDS = (('type', 'byte'), ('point', 'byte'), ('di_trigger', 'byte'),
                    ('ai1', 'ushort'), ('ai2', 'ushort'), ('pc', 'uint'))
GATE_FIELDS = (('value', 'byte'), ('inputs', 'byte'), ('to_result', 'bool'))
STEP_FIELDS = (('delay', 'ushort'), ('user', 'byte'), ('action', 'byte'), ('output', 'byte'))


def reset(state):
    state['cp'] = [{'enabled': False, 'alarm': False,
                    'conditions': [dict.fromkeys(('type', 'point', 'di_trigger', 'ai1', 'ai2', 'pc'), 0)
                                   for _ in range(CONDITIONS)],
                    'gates': [{'value': 0, 'inputs': 0, 'to_result': False} for _ in range(GATES)],
                    'result_inputs': 0,
                    'result': [{'delay': 65535, 'user': 255, 'action': 0, 'output': 0} for _ in range(STEPS)],
                    'return_to_normal': False} for _ in range(PROGRAMS)]


def fields(items, spec, io, write):
    """Reads each item's fields from io (a Reader), or writes them to io (a Writer)."""
    for item in items:
        for key, kind in spec:
            if write:
                getattr(io, kind)(item[key])
            else:
                item[key] = getattr(io, kind)()


def transfer(state, program, io, write):
    cp = state['cp'][program]
    if write:
        io.string(state['names']['CP'][program]).bool(cp['enabled']).bool(cp['alarm'])
    else:
        state['names']['CP'][program] = io.string()
        cp['enabled'], cp['alarm'] = io.bool(), io.bool()
    fields(cp['conditions'], CONDITION_FIELDS, io, write)
    fields(cp['gates'], GATE_FIELDS, io, write)
    if write:
        io.byte(cp['result_inputs'])
    else:
        cp['result_inputs'] = io.byte()
    fields(cp['result'], STEP_FIELDS, io, write)
    if write:
        io.bool(cp['return_to_normal'])
    else:
        cp['return_to_normal'] = io.bool()


def read_program(state, r, w):
    program = r.byte()
    if program >= PROGRAMS:
        return 1
    w.byte(program)
    transfer(state, program, w, True)
    return 0


def write_program(state, r, w):
    program = r.byte()
    w.byte(program)
    if program >= PROGRAMS:
        return 1
    transfer(state, program, r, False)
    return 0


HANDLERS = {0x80: read_program, 0x81: write_program}
