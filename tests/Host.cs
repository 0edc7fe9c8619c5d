using AiPlugControl.Stubs;

namespace AiPlugControl.Tests
{
    // The host's part: one controller stand-in, and the control stand-in registered before the first control.
    internal static class Host
    {
        internal static readonly short Port = unchecked((short)new ControllerStub().Port);

        static Host() => Ole32.RegisterControl();
    }
}
