namespace GalraLio.MyGym.Core.Network.Requests
{
    /// <summary>
    /// A message to the support team, sent through ContactSupportRequest.
    /// </summary>
    public class SupportRequest
    {
        public string Topic { get; set; }
        public string Message { get; set; }
    }
}
