// Stand-in for Unity's WWW, not Unity itself. The request completes in the constructor; a
// coroutine that yields it resumes on the next frame. file:// reads the file; http:// goes
// through the proxy named by the http_proxy setting, and with none set only this machine is
// reached: a request for any other host fails with an error and nothing is sent.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine {

	public class WWW {

		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		public string text {
			get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); }
		}

		public WWW(string url) {
			try{
				Uri uri = new Uri(url);
				if(uri.IsFile){
					bytes = File.ReadAllBytes(uri.LocalPath);
				}
				else{
					Get(uri);
				}
			}
			catch(Exception e){
				error = e.Message;
			}
		}

		void Get(Uri uri) {
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			HttpClientHandler handler = new HttpClientHandler();
			if(string.IsNullOrEmpty(proxy)){
				if(!uri.IsLoopback){
					error = "no route to " + uri.Host + ": set http_proxy to reach it";
					return;
				}
				handler.UseProxy = false;
			}
			else{
				handler.Proxy = new WebProxy(proxy);
			}
			using(HttpClient client = new HttpClient(handler)){
				client.Timeout = TimeSpan.FromSeconds(10);
				using(HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri))){
					if((int)response.StatusCode >= 400){
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					MemoryStream body = new MemoryStream();
					response.Content.ReadAsStream().CopyTo(body);
					bytes = body.ToArray();
				}
			}
		}
	}
}
