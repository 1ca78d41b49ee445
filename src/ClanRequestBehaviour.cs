/// <summary>
/// Posts a clan request to the clan server as MessagePack and hands the decoded answer to Process:
/// RequestBehaviour with the clan server's addresses.
/// </summary>
public class ClanRequestBehaviour<Req, Res> : RequestBehaviour<Req, Res> where Req : BraroTo.Message.BaseRequest where Res : BraroTo.Message.BaseResponse
{
    public ClanRequestBehaviour()
    {
        testUrl = "http://test.game-server.example/api1/clan/pack";
        prodUrls = new string[]
        {
            "http://clan1.game-server.example/api1/clan/pack",
            "http://clan2.game-server.example/api1/clan/pack"
        };
    }
}
