// Stand-in for Measurement Computing's Universal Library for .NET (MccDaq), written for this project.
// It simulates board 0 with two 8-bit ports: FirstPortA is bits 0-7 and FirstPortB bits 8-15 when counted from
// FirstPortA. Ports start as inputs; bits of an output port read back their output latch.
// Test hooks: MccBoard.SimulateInput(bit, high) sets an input bit as a wire would; MccBoard.GetOutput(bit) reads an
// output latch back (as does DBitIn on an output bit).
namespace MccDaq
{
    public enum DigitalPortType { FirstPortA, FirstPortB }
    public enum DigitalPortDirection { DigitalIn, DigitalOut }
    public enum DigitalLogicState { Low, High }
    public enum ErrorReporting { DontPrint }
    public enum ErrorHandling { DontStop }

    public class ErrorInfo
    {
        public enum ErrorCode { NoErrors, BadBoard, BadPortNum, BadBitNumber, WrongDigConfig }

        public ErrorInfo(ErrorCode value, string message) { Value = value; Message = message; }
        public ErrorCode Value { get; }
        public string Message { get; }

        internal static readonly ErrorInfo NoErrors = new ErrorInfo(ErrorCode.NoErrors, "No error has occurred.");
    }

    public static class MccService
    {
        public static ErrorInfo ErrHandling(ErrorReporting reporting, ErrorHandling handling) => ErrorInfo.NoErrors;
    }

    public class MccBoard
    {
        const int PortBits = 8, Ports = 2;
        static readonly object sync = new object();
        static readonly bool[] wireIn = new bool[PortBits * Ports], latchOut = new bool[PortBits * Ports];
        static readonly bool[] portIsOutput = new bool[Ports];

        readonly int boardNum;

        public MccBoard(int boardNum) { this.boardNum = boardNum; }

        public ErrorInfo DConfigPort(DigitalPortType portType, DigitalPortDirection direction)
        {
            ErrorInfo err = CheckBoard();
            if (err != null) return err;
            int port = (int)portType;
            if (port < 0 || port >= Ports) return new ErrorInfo(ErrorInfo.ErrorCode.BadPortNum, "Invalid digital port number.");
            lock (sync) portIsOutput[port] = direction == DigitalPortDirection.DigitalOut;
            return ErrorInfo.NoErrors;
        }

        public ErrorInfo DBitIn(DigitalPortType portType, int bitNum, out DigitalLogicState bitValue)
        {
            bitValue = DigitalLogicState.Low;
            ErrorInfo err = CheckBoard() ?? CheckBit(portType, ref bitNum);
            if (err != null) return err;
            lock (sync)
                bitValue = (portIsOutput[bitNum / PortBits] ? latchOut[bitNum] : wireIn[bitNum]) ? DigitalLogicState.High : DigitalLogicState.Low;
            return ErrorInfo.NoErrors;
        }

        public ErrorInfo DBitOut(DigitalPortType portType, int bitNum, DigitalLogicState bitValue)
        {
            ErrorInfo err = CheckBoard() ?? CheckBit(portType, ref bitNum);
            if (err != null) return err;
            lock (sync)
            {
                if (!portIsOutput[bitNum / PortBits]) return new ErrorInfo(ErrorInfo.ErrorCode.WrongDigConfig, "Digital port is not configured for output.");
                latchOut[bitNum] = bitValue == DigitalLogicState.High;
            }
            return ErrorInfo.NoErrors;
        }

        ErrorInfo CheckBoard() =>
            boardNum == 0 ? null : new ErrorInfo(ErrorInfo.ErrorCode.BadBoard, "Invalid board number.");

        // Bit numbers count on from the given port through the following ports.
        static ErrorInfo CheckBit(DigitalPortType portType, ref int bitNum)
        {
            bitNum += (int)portType * PortBits;
            return bitNum >= 0 && bitNum < PortBits * Ports ? null : new ErrorInfo(ErrorInfo.ErrorCode.BadBitNumber, "Invalid bit number.");
        }

        // Test hooks: the wire side of the simulated board.
        public static void SimulateInput(int bitNum, bool high) { lock (sync) wireIn[bitNum] = high; }

        public static bool GetOutput(int bitNum) { lock (sync) return latchOut[bitNum]; }
    }
}
