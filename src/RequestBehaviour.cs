/*
 * Generic component that posts a MsgPack-encoded request to the game server, then passes the
 * decoded response to Process or the error to OnError, both of which subclasses override.
 * PostRequest picks the server address, stores the request and starts the IPostRequest coroutine.
 * On a network or HTTP error, the coroutine moves to the next production address and starts itself
 * again until the retry limit is reached. Setting the ServerTest preference to 1 sends every
 * attempt to the test server instead.
 */
using GameDevWare.Serialization;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class RequestBehaviour<Req, Res> : MonoBehaviour where Req : BraroTo.Message.BaseRequest where Res : BraroTo.Message.BaseResponse
{
	/// <summary>
	/// Index into prodUrls. It is kept between requests, so a later request starts from the last
	/// address switched to.
	/// </summary>
	int urlIdx = 0;
	private string url;

	bool loading;

	Req request;
	int timeout;

	protected string testUrl = "http://test.game-server.example/api1/as/pack";

	protected string[] prodUrls =
	{
        "http://as1.game-server.example/api1/as/pack",
        "http://as2.game-server.example/api1/as/pack"
    };

	/// <summary>
	/// Count of attempts made so far. It starts at 1, so tryRequestMax 1 allows no retry and 3
	/// allows two.
	/// </summary>
	int tryRequest = 1;
	int tryRequestMax = 1;

	private void InitUrl()
	{
        if (PlayerPrefs.HasKey("ServerTest") && PlayerPrefs.GetInt("ServerTest", 1) == 1)
        {
            url = testUrl;
        }
        else
        {
            url = prodUrls[urlIdx];
        }
	}

	private void SwitchUrl()
	{
        if (PlayerPrefs.HasKey("ServerTest") && PlayerPrefs.GetInt("ServerTest", 1) == 1)
        {
            url = testUrl;
        }
        else
        {
            // Cycles through the production list: with two entries, 0 goes to 1 and 1 goes back to
            // 0.
            urlIdx = (urlIdx + 1) % prodUrls.Length;
            url = prodUrls[urlIdx];
        }
	}

	public virtual void OnError(string error)
	{
		Debug.LogError("OnError " + error);
	}

	public virtual void Process(Res data)
	{ }

	/// <summary>
	/// timeout is in seconds, as UnityWebRequest.timeout uses. A call made while loading is set is
	/// ignored.
	/// </summary>
	public void PostRequest(Req request, int timeout = 3, int tryRequestMax = 1)
	{
		if (loading)
			return;

		InitUrl();

		this.tryRequestMax = tryRequestMax;
		this.request = request;
		this.timeout = timeout;

		StartCoroutine(IPostRequest(request, timeout));
	}

	public IEnumerator GetRequest(string url)
	{
		using (UnityWebRequest www = UnityWebRequest.Get(url))
		{
			yield return www.Send();

			if (www.isNetworkError)
			{
				Debug.LogError(www.error);
			}
			else
			{
				byte[] bytes = www.downloadHandler.data;
			}
		}
	}

	private IEnumerator IPostRequest(Req request, int timeout)
	{
		// Access a website and upload bytes
		using (UnityWebRequest uwr = new UnityWebRequest(url, "POST"))
		{
			uwr.timeout = timeout;

			MemoryStream stream = new MemoryStream();
			// Leaving out type information means the payload holds only the field values.
			MsgPack.Serialize(request, stream, SerializationOptions.SuppressTypeInformation);
            byte[] datas = stream.ToArray();

			uwr.uploadHandler = new UploadHandlerRaw(datas);
			uwr.downloadHandler = new DownloadHandlerBuffer();
			uwr.SetRequestHeader("Content-Type", "application/json");

			// Send the request and wait for a response
			yield return uwr.SendWebRequest();

			if (uwr.isNetworkError || uwr.isHttpError)
			{
				Debug.LogError("Error While Sending: " + uwr.error);
				loading = false;

                // Each retry runs as a new coroutine on the next address, and this coroutine ends
                // after the block.
                if (tryRequest < tryRequestMax)
                {
                    SwitchUrl();

                    Debug.LogError("Try request again: " + request.type + ". Using url: " + url);
					StartCoroutine(IPostRequest(request, timeout));
                    ++tryRequest;
                }
                else
                {
                    OnError(uwr.error);
                }
			}
			else
			{
				// Every reply without an error is reported to analytics together with the address
				// used.
				Singleton<AnalysticManager>.Instance.PercentDropHttpReq("HttpReqSuccess", url);

				// Response.
				byte[] bytes = uwr.downloadHandler.data;
                
                // An empty body reaches Process as null, so overrides must handle null.
                if (bytes.Length == 0)
				{
					loading = false;

					Process(null);
				}
				else
				{
					Debug.Log(bytes.Length);
					MemoryStream response = new MemoryStream(bytes);
					Res obj = MsgPack.Deserialize<Res>(response);
					Debug.Log("Request sucess: " + obj.status);
					loading = false;

					Process(obj);
				}
			}

		}
	}
}
