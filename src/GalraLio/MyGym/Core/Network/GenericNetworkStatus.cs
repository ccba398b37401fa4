namespace GalraLio.MyGym.Core.Network
{
    /// <summary>
    /// Outcome of a server call: the first group is found by the client, the rest is sent by the
    /// server. Each name also builds the localisation keys of its startup dialog.
    /// </summary>
    public enum GenericNetworkStatus
    {
        OK,
        /// <summary>No server address in the network settings.</summary>
        NotInitialized,
        /// <summary>The device has no network.</summary>
        NetworkUnavailable,
        /// <summary>No answer: refused, dropped or timed out.</summary>
        ConnectionFailed,
        /// <summary>The server refused the request (a 4xx code).</summary>
        InvalidRequest,
        /// <summary>The answer could not be read.</summary>
        InvalidResponse,
        ServerMaintenance,
        /// <summary>This version must be updated.</summary>
        OutdatedVersion,
        /// <summary>A newer version is offered.</summary>
        ObsoleteVersion,
    }
}
