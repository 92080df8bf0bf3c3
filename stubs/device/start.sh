#!/bin/sh
# Starts the device stand-in on a pseudo-terminal linked at $SMS_PORT (default /dev/ttyUSB0),
# where SerialPort.GetPortNames() lists it. Physical inputs: $SMS_DEVICE_INPUTS (default
# stubs/device/inputs.txt). Stops when the program on the other side closes or socat is killed.
here=$(cd "$(dirname "$0")" && pwd)
exec socat pty,raw,echo=0,link="${SMS_PORT:-/dev/ttyUSB0}" EXEC:"python3 -u $here/device.py"
