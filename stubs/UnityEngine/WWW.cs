// Stand-in for the Unity engine's WWW and WWWForm: real HTTP, a GET or a POST of the form's
// fields. When the environment variable WWW_BASE_URL is set, every request goes to that base
// address instead (scheme, host and port replaced, path kept). Not the engine's code.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		public const string BaseUrlSetting = "WWW_BASE_URL";
		static readonly HttpClient client = new HttpClient();

		readonly Task request;
		string _text = string.Empty;
		string _error;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			string target = Redirect(url);
			request = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = form == null ? await client.GetAsync(target) : await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
					_text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode)
					{
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					_error = e.Message;
				}
			});
		}

		static string Redirect(string url)
		{
			string baseUrl = Environment.GetEnvironmentVariable(BaseUrlSetting);
			if (string.IsNullOrEmpty(baseUrl))
			{
				return url;
			}
			Uri to = new Uri(baseUrl);
			return new UriBuilder(url) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri.AbsoluteUri;
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string text
		{
			get { return _text; }
		}

		/// <summary>
		/// Null on success; else why the request failed.
		/// </summary>
		public string error
		{
			get { return _error; }
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}
}
