// Stand-in for the ViGEmBus driver's client library, which has no driver to talk to here.
// On Windows the real Nefarius.ViGEm.Client package replaces this project.
using System;
using Nefarius.ViGEm.Client.Targets;

namespace Nefarius.ViGEm.Client
{
    /// <summary>
    /// Attaches to the (stand-in) bus. With VIGEM_STUB_BUS=absent the bus is missing, as it is on a
    /// machine without the driver.
    /// </summary>
    public sealed class ViGEmClient : IDisposable
    {
        public ViGEmClient()
        {
            if (Environment.GetEnvironmentVariable("VIGEM_STUB_BUS") == "absent")
                throw new Exceptions.VigemBusNotFoundException();
        }

        public IXbox360Controller CreateXbox360Controller()
        {
            return new Xbox360Controller();
        }

        public void Dispose()
        {
        }
    }
}

namespace Nefarius.ViGEm.Client.Exceptions
{
    public sealed class VigemBusNotFoundException : Exception
    {
        public VigemBusNotFoundException() : base("The bus driver is not installed.") { }
    }

    public sealed class VigemBusVersionMismatchException : Exception
    {
    }

    public sealed class VigemNoFreeSlotException : Exception
    {
    }
}
