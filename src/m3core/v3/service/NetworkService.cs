/*
 * Sends JSON requests to a fixed REST server and reports results through callbacks. Each public
 * method formats a URL from kBaseServerURL and a path template and builds an HTTP.Request with a
 * verb and, for writes, a JSON body. It then starts SendRequest as a coroutine, with a lambda that
 * turns the response into the caller's result. SendRequest adds the content type and Authorization
 * headers and waits for the send. It logs through SeedGen.traceToFile and calls onFail when the
 * request throws or the status is not 200. Results arrive later inside the coroutine, and
 * StartCoroutine needs this component active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

using m3core.v3;
using m3core.v3.domain.request;
using m3core.v3.domain.response;
using m3core.v3.impl;
using m3core.v3.game;

namespace m3core.v3.service
{
	public class NetworkService 
		: MonoBehaviour
	{
		const string kBaseServerURL = "http://admin.example/api";
		const string authorizationKey = "Basic <AUTHORIZATION_KEY>";

		/// <summary>
		/// {0} takes the base URL and {1} an id, so serverID 7 gives the base followed by
		/// /seed-state/7.
		/// </summary>
		const string requestSeedState = "{0}/seed-state/{1}";
		const string requestRemoveServer = "{0}/server/{1}";
		const string requestGetSeed = "{0}/seed/{1}";

		const string requestUploadStatistic = "{0}/seed-statistic";
		const string requestUploadSeed = "{0}/load-seed";
		/// <summary>
		/// Shares its path with the update template; GET versus PUT tells the two apart.
		/// </summary>
		const string requestGetLevelConfig = "{0}/level-config/{1}";
		const string requestUpdateLevelConfig = "{0}/level-config/{1}";
		const string requestUploadLevelConfig = "{0}/level-config";

		public void RequestUploadSeedState(int serverID, string config, Action onSuccess, Action onFail = null)
		{
			string serverURL = string.Format(requestSeedState, kBaseServerURL, serverID.ToString());

			HTTP.Request request = new HTTP.Request("PUT", serverURL);
			// The config string is sent as the body unchanged, with no JSON serialization here.
			request.Text = config;

			StartCoroutine(SendRequest(request,
				(response) =>
				{
					if(onSuccess != null) { onSuccess(); }
				}
				, onFail));
		}

		public void RequestRemoveServerByID(int serverID, Action onSuccess, Action onFail = null)
		{
			string serverURL = string.Format(requestRemoveServer, kBaseServerURL, serverID.ToString());
			HTTP.Request request = new HTTP.Request("DELETE", serverURL);

			StartCoroutine(SendRequest(request,
				(response) =>
				{
					if(onSuccess != null) { onSuccess(); }
				}
				, onFail));
		}

		public void RequestGetSeed(int seedID,  Action<SeedConfig> onSuccess, Action onFail = null)
		{
			string serverURL = string.Format(requestGetSeed, kBaseServerURL, seedID.ToString());
			HTTP.Request request = new HTTP.Request("GET", serverURL);

			StartCoroutine(SendRequest(request,
				(response) =>
				{
					// Runs only after a 200 status; the seed passed on is whatever
					// ResponseGetSeed.GetSeed builds from the body.
					ResponseGetSeed _responseObject = JsonConvert.DeserializeObject<ResponseGetSeed>(response.Text);
					if(onSuccess != null) { onSuccess(_responseObject.GetSeed()); }
				}
				, onFail));
		}

		public void RequestUploadSeedStatistic(RequestSeedStatistic statistic, Action onSuccess, Action onFail = null)
		{
			string serverURL = string.Format(requestUploadStatistic, kBaseServerURL);

			HTTP.Request request = new HTTP.Request("POST", serverURL);
			request.Text = JsonConvert.SerializeObject(statistic);

			StartCoroutine(SendRequest(request, 
				(response) =>
				{
					if(onSuccess != null) { onSuccess(); }
				}
				, onFail));
		}

		public void RequestUploadSeed(RequestSeed[] seeds, Action<int[]> onSuccess, Action onFail = null)
		{
			string serverURL = string.Format(requestUploadSeed, kBaseServerURL);

			HTTP.Request request = new HTTP.Request("POST", serverURL);
			request.Text = JsonConvert.SerializeObject(seeds);

			StartCoroutine(SendRequest(request, 
				(response) =>
				{
					// The body is read as a JSON int array, so a reply of [4,5] passes {4, 5}.
					if(onSuccess != null) { onSuccess(JsonConvert.DeserializeObject<int[]>(response.Text)); }
				}
				, onFail));
		}

		public void RequestGetLevelConfig(int levelID, Action<ResponseGetLevel> onSuccess, Action onFail = null)
		{
			string serverURL = string.Format(requestGetLevelConfig, kBaseServerURL, levelID);

			HTTP.Request request = new HTTP.Request("GET", serverURL);

			StartCoroutine(SendRequest(request, 
				(response) =>
				{
					if(onSuccess != null) { onSuccess(JsonConvert.DeserializeObject<ResponseGetLevel>(response.Text)); }
				}
				, onFail));
		}

		public void RequestUpdateLevelConfig(RequestUpdateLevel requestObject, Action onSuccess, Action onFail = null)
		{
			// The id appears in the URL and again in the serialized body.
			string serverURL = string.Format(requestUpdateLevelConfig, kBaseServerURL, requestObject.id);

			HTTP.Request request = new HTTP.Request("PUT", serverURL);
			request.Text = JsonConvert.SerializeObject(requestObject);

			StartCoroutine(SendRequest(request, 
				(response) =>
				{
					if(onSuccess != null) { onSuccess(); }
				}
				, onFail));
		}

		public void RequestUploadLevelConfig(RequestLevel[] requestObjects, Action<int[]> onSuccess, Action onFail = null)
		{
			string serverURL = string.Format(requestUploadLevelConfig, kBaseServerURL);

			HTTP.Request request = new HTTP.Request("POST", serverURL);
			request.Text = JsonConvert.SerializeObject(requestObjects);

			StartCoroutine(SendRequest(request, 
				(response) =>
				{
					if(onSuccess != null) { onSuccess(JsonConvert.DeserializeObject<int[]>(response.Text)); }
				}
				, onFail));
		}

		IEnumerator SendRequest(HTTP.Request request, Action<HTTP.Response> onSuccess, Action onFail)
		{
			// Set here so every request gets the same headers, whatever its verb.
			request.headers.Set("Content-Type", "application/json");
			request.headers.Set("Authorization", authorizationKey);

			yield return request.Send();

			// Transport failure is checked first; response is read only when there is no
			// exception.
			if(request.exception != null)
			{
				SeedGen.traceToFile("SendRequest = " + request.exception);
				if(onFail != null) { onFail(); }
				yield break;
			}

			HTTP.Response response = request.response;

			// Only exactly 200 counts as success; a 201 or 204 goes to onFail.
			if(response.status != 200)
			{
				SeedGen.traceToFile("SendRequest = " + response.status);
				if(onFail != null) { onFail(); }
				yield break;
			}

			if(onSuccess != null) { onSuccess(response); }
		}
	}
}
