// Stand-in for the USB licence key's controller library (the key and its driver are a device
// that can't be had here). The licence check stays in force: Auth always answers failure.
using System;

public class DongleController : IDisposable
{
    /// <summary>Result of a key check: 0 is success, anything else is failure.</summary>
    public const int Failure = 1;

    /// <summary>Checks the key for the program's identifier; no key is present, so it fails.</summary>
    public int Auth(int uid)
    {
        return Failure;
    }

    public void Dispose()
    {
    }
}
