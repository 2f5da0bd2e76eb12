using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using ru.evrevex.logic;

/// <summary>
/// The game's HTTP API client. Each request goes to MainSettings.apiUrl as a JSON-RPC 2.0 POST whose
/// method is the parameters' "cmd" and whose params are the parameters; the answer comes back through
/// OnResult as response_jsonrpc (the result), response_jsonrpc_rpcerror (the error object) or
/// response_jsonrpc_error (the HTTP error text).
/// </summary>
public class AfApiController : GameComponentBase, IGameComponent
{
	public override event DLogicEvent OnResult;

	private int requestId;

	/// <summary>
	/// args[0] holds the event's values: name, parameter dictionary, "POST". A dictionary without "cmd"
	/// (send_receipt of GameOver and ShopController) is sent under the event name.
	/// </summary>
	public void Request(params object[] args)
	{
		object[] values = (object[])args[0];
		Dictionary<string, object> parameters = (Dictionary<string, object>)values[1];
		string method = parameters.ContainsKey("cmd") ? (string)parameters["cmd"] : (string)values[0];
		StartCoroutine(Send(method, parameters));
	}

	private IEnumerator Send(string method, Dictionary<string, object> parameters)
	{
		// A JsonData tree, since LitJson's mapper cannot write a JsonData held inside a dictionary.
		JsonData body = JsonMapper.ToObject("{\"jsonrpc\":\"2.0\",\"params\":{}}");
		body["method"] = method;
		foreach (KeyValuePair<string, object> pair in parameters)
			body["params"][pair.Key] = pair.Value as JsonData ?? JsonMapper.ToObject(JsonMapper.ToJson(new object[] { pair.Value }))[0];
		body["id"] = ++requestId;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");

		WWW www = new WWW(MainSettings.apiUrl, Encoding.UTF8.GetBytes(body.ToJson()), headers);
		yield return www;

		if (!string.IsNullOrEmpty(www.error)) {
			Result("response_jsonrpc_error", www.error);
			yield break;
		}
		JsonData answer;
		try {
			answer = JsonMapper.ToObject(www.text);
		}
		catch (JsonException e) {
			Result("response_jsonrpc_error", e.Message);
			yield break;
		}
		if (((IDictionary)answer).Contains("error"))
			Result("response_jsonrpc_rpcerror", answer["error"]);
		else
			Result("response_jsonrpc", answer["result"]);
	}

	private void Result(string name, object value)
	{
		if (OnResult != null)
			OnResult(this, new LogicEventArgs(name, value));
	}
}
