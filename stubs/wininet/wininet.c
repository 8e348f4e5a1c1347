/* Stand-in for Windows' wininet.dll InternetGetConnectedState (called by OBRARAUtils.IsConnected).
   Built as libwininet.so, which Mono loads on Linux for [DllImport("wininet.dll")].
   It always reports a connection through the LAN. */

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(unsigned int *flags, unsigned int reserved)
{
    (void)reserved;
    if (flags)
    {
        *flags = INTERNET_CONNECTION_LAN;
    }
    return 1;
}
