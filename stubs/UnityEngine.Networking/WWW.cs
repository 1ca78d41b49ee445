// Stand-in for Unity's WWW (UnityEngine.WWW): a GET handed to the in-process server registry
// (GameServer.Server) that completes at once; text is null when no server answered.
using System.Text;
using GameServer;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            Response response = Server.Send(new Request { Method = "GET", Url = url });
            if (response == null)
            {
                error = "Cannot connect to destination host";
                return;
            }
            text = Encoding.UTF8.GetString(response.Body ?? new byte[0]);
            if (response.Status >= 400) error = response.Status.ToString();
        }

        public bool isDone { get { return true; } }
        public string text { get; private set; }
        public string error { get; private set; }
        public override bool keepWaiting { get { return !isDone; } }
    }
}
