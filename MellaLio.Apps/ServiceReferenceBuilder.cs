/*
 * Client for the app's REST service. Each public call posts a JSON-serialised parameter object to
 * ENDPOINT_URI_REST plus the call's own name, and reads back either a typed result or a document
 * stream. Typed calls go through Run and document calls through RunStream. Both stamp the
 * parameters by reflection with a per-method Guid from Constants.MethodGuid and the session Id and
 * Token from Singleton, and both report outcomes through optional execute and customException
 * callbacks. Missing connectivity and timeouts appear as alerts on the current main page instead
 * of reaching the callbacks.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using System.Reflection;
using System.Threading.Tasks;
using System.Text;
using System.Runtime.CompilerServices;
using System.IO;
using MellaLio.Auth.Models;
using MellaLio.Apps.Common;
using Plugin.Connectivity;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace MellaLio.Apps
{
    public static class ServiceReferenceBuilder
    {
		/// <summary>
		/// Fires an availability check on a thread-pool task and ignores its answer, so the caller
		/// never waits for it.
		/// </summary>
		public static void PreLoad()
		{
			Task.Run(async () => 
			{
				await IsAvailable();
			});
		}

		/// <summary>
		/// Posts an empty request to the IsAvailable endpoint and returns the boolean the server
		/// sends back. No connectivity, a failed request or a body that is not a JSON boolean all
		/// yield false.
		/// </summary>
		public static async Task<bool> IsAvailable()
		{
			bool result = false;

			if (CrossConnectivity.Current.IsConnected)
			{
				try 
				{
					// Uri(base, relative) resolves like a relative link. If ENDPOINT_URI_REST does
					// not end with '/', its last path segment is replaced by the method name.
					Uri methodAddress = new Uri(new Uri(Constants.ENDPOINT_URI_REST), "IsAvailable");

					using (HttpClient client = new HttpClient()
					{ 
						MaxResponseContentBufferSize = Constants.MAX_RESPONSE_CONTENT_BUFFER_SIZE,
						Timeout = new TimeSpan(0, 0, Constants.ENDPOINT_TIMEOUT_SECOND)
					})
					using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, methodAddress))
					{
						HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);

						string content = await response.Content.ReadAsStringAsync();

						result = JsonConvert.DeserializeObject<bool>(content);
					}
				}
				catch (Exception) 
				{}
			}

			return result;
		}

		public static async Task<AuthenticationResult> Authentication(AuthenticationParams args, Action<AuthenticationResult> execute = null, Action<MellaLioException> customException = null)
		{
			// Each wrapper passes nameof(itself), so the method name is both the URL segment and
			// the MethodGuid key. Renaming a wrapper changes the endpoint it calls.
			return await Run<AuthenticationParams, AuthenticationResult>(args, nameof(Authentication), execute, customException);
		}

		public static async Task<AuthenticationSendCodeResult> AuthenticationSendCode(AuthenticationSendCodeParams args, Action<AuthenticationSendCodeResult> execute = null, Action<MellaLioException> customException = null)
		{
			return await Run<AuthenticationSendCodeParams, AuthenticationSendCodeResult>(args, nameof(AuthenticationSendCode), execute, customException);
		}

		public static async Task<AuthenticationCodeResult> AuthenticationCode(AuthenticationCodeParams args, Action<AuthenticationCodeResult> execute = null, Action<MellaLioException> customException = null)
		{
			return await Run<AuthenticationCodeParams, AuthenticationCodeResult>(args, nameof(AuthenticationCode), execute, customException);
		}

        public static async Task<SyncDataResult> SyncData(SyncDataParams args, Action<SyncDataResult> execute = null, Action<MellaLioException> customException = null)
		{
            return await Run<SyncDataParams, SyncDataResult>(args, nameof(SyncData), execute, customException);
		}

		public static async Task<ReadMessageResult> ReadMessage(ReadMessageParams args, Action<ReadMessageResult> execute = null, Action<MellaLioException> customException = null)
		{
			return await Run<ReadMessageParams, ReadMessageResult>(args, nameof(ReadMessage), execute, customException);
		}

		public static async Task<ChangePasswordResult> ChangePassword(ChangePasswordParams args, Action<ChangePasswordResult> execute = null, Action<MellaLioException> customException = null)
		{
			return await Run<ChangePasswordParams, ChangePasswordResult>(args, nameof(ChangePassword), execute, customException);
		}

		public static async Task<AcceptanceDisclaimerResult> AcceptanceDisclaimer(AcceptanceDisclaimerParams args, Action<AcceptanceDisclaimerResult> execute = null, Action<MellaLioException> customException = null)
		{
			return await Run<AcceptanceDisclaimerParams, AcceptanceDisclaimerResult>(args, nameof(AcceptanceDisclaimer), execute, customException);
		}

		public static async Task<ChangePhoneOrMailResult> ChangePhoneOrMail(ChangePhoneOrMailParams args, Action<ChangePhoneOrMailResult> execute = null, Action<MellaLioException> customException = null)
		{
			return await Run<ChangePhoneOrMailParams, ChangePhoneOrMailResult>(args, nameof(ChangePhoneOrMail), execute, customException);
		}

		public static async Task<DeleteAccountResult> DeleteAccount(DeleteAccountParams args, Action<DeleteAccountResult> execute = null, Action<MellaLioException> customException = null)
		{
			return await Run<DeleteAccountParams, DeleteAccountResult>(args, nameof(DeleteAccount), execute, customException);
		}

		public static async Task<HomeIntegretedResult> HomeIntegreted(HomeIntegretedParams args, Action<HomeIntegretedResult> execute = null, Action<MellaLioException> customException = null)
		{
			return await Run<HomeIntegretedParams, HomeIntegretedResult>(args, nameof(HomeIntegreted), execute, customException);
		}

        public static async Task<Stream> RequestDoc(RequestDocParams args, Action<Stream> execute = null, Action<MellaLioException> customException = null)
        {
            return await RunStream<RequestDocParams>(args, nameof(RequestDoc), execute, customException);
        }

        public static async Task<Stream> RequestDocForAll(RequestDocParams args, Action<Stream> execute = null, Action<MellaLioException> customException = null)
        {
            return await RunStream<RequestDocParams>(args, nameof(RequestDocForAll), execute, customException);
        }

        /// <summary>
        /// On success, execute sees the result before it is returned. On a service error, network
        /// failure or bad body, customException receives a MellaLioException. On no connection or a
        /// timeout, only an alert is shown and neither callback runs.
        /// </summary>
        private static async Task<TResult> Run<TParams, TResult>(TParams args, [CallerMemberName] string methodName = null, Action<TResult> execute = null, Action<MellaLioException> customException = null)
            where TResult : BaseResult
        {
			Log.Info($"Method {methodName}");

			if (!CrossConnectivity.Current.IsConnected)
			{
				await Application.Current.MainPage.DisplayAlert(I18N.Info, I18N.NoConnection, I18N.Close);

				return default(TResult);
			}

            TResult result = default(TResult);

            // These lookups run before the try. A method name absent from MethodGuid, or a string
            // new Guid cannot parse, throws to the caller instead of reaching customException.
            // Properties the parameter type lacks are skipped by the ?.
            args.GetType().GetRuntimeProperty("Guid")?.SetValue(args, new Guid(Constants.MethodGuid[methodName]));

			// Authentication runs before a session exists, so only the other calls are stamped
			// with the stored Id and Token.
			if (methodName != nameof(Authentication))
			{
				args.GetType().GetRuntimeProperty("Id")?.SetValue(args, Singleton.Current.Id);
				args.GetType().GetRuntimeProperty("Token")?.SetValue(args, Singleton.Current.Token);
			}

			try
            {
				Uri methodAddress = new Uri(new Uri(Constants.ENDPOINT_URI_REST), methodName);

                // Serialised after the reflection writes, so the Guid, Id and Token travel in the
                // body.
                string json = JsonConvert.SerializeObject(args);

				using (HttpClient client = new HttpClient()
				{ 
					MaxResponseContentBufferSize = Constants.MAX_RESPONSE_CONTENT_BUFFER_SIZE,
					Timeout = new TimeSpan(0, 0, Constants.ENDPOINT_TIMEOUT_SECOND)
				})
                using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, methodAddress) { Content = content })
                {
					// The HTTP status is not checked; whatever body comes back is deserialised as
					// TResult.
					HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);

					string responseContent = await response.Content.ReadAsStringAsync();

					result = JsonConvert.DeserializeObject<TResult>(responseContent);
                }

				// A non-empty Error turns into MellaLioException so it goes through
				// customException; a null body deserialises to null and throws
				// NullReferenceException here, which reaches customException too.
				if (!string.IsNullOrWhiteSpace(result.Error))
				{
					throw new MellaLioException { ResultError = result.Error };
				}

				// A returned token replaces the stored one before execute runs, so callbacks and
				// later calls use it. An empty token keeps the old one.
				if (!string.IsNullOrWhiteSpace(result.Token))
				{
					Singleton.Current.Token = result.Token;
				}

				execute?.Invoke(result);

				Log.Info($"Result {methodName}");
			}
			// HttpClient reports its Timeout as a TaskCanceledException.
			catch (Exception ex) when (ex is TimeoutException || ex is TaskCanceledException)
			{
				// Logged as the event "Exception", since ex is declared as Exception here.
				Log.Error(ex);

				await Application.Current.MainPage.DisplayAlert(I18N.Info, I18N.Timeout, I18N.Close);
			}
			catch (Exception ex)
			{
				// Service errors reach customException as they are; any other failure (network,
				// unreadable or null body) reaches it too, with its message as the error.
				MellaLioException mellaLioException = ex as MellaLioException ?? new MellaLioException(ex.Message, ex) { ResultError = ex.Message };
				Log.Error(mellaLioException);
				customException?.Invoke(mellaLioException); 
			}

            // After a service error the deserialised result is still returned, with Error set.
            // After a timeout or a failed send it stays null.
            return result;
        }

        /// <summary>
        /// Same flow as Run but for document downloads, with its own buffer-size and timeout
        /// constants. Here the reflection stamping sits inside the try, so its failures reach
        /// customException. The session Id and Token are always added.
        /// </summary>
        private static async Task<Stream> RunStream<TParams>(TParams args, [CallerMemberName] string methodName = null, Action<Stream> execute = null, Action<MellaLioException> customException = null)
        {
			Log.Info($"Method {methodName}");

			if (!CrossConnectivity.Current.IsConnected)
			{
				await Application.Current.MainPage.DisplayAlert(I18N.Info, I18N.NoConnection, I18N.Close);

				return default(Stream);
			}

            Stream result = null;

			try 
			{
				args.GetType().GetRuntimeProperty("Guid")?.SetValue(args, new Guid(Constants.MethodGuid[methodName]));
				args.GetType().GetRuntimeProperty("Id")?.SetValue(args, Singleton.Current.Id);
				args.GetType().GetRuntimeProperty("Token")?.SetValue(args, Singleton.Current.Token);

				Uri methodAddress = new Uri(new Uri(Constants.ENDPOINT_URI_REST), methodName);

				string json = JsonConvert.SerializeObject(args);

				using (HttpClient client = new HttpClient()
				{ 
					MaxResponseContentBufferSize = Constants.MAX_RESPONSE_CONTENT_BUFFER_SIZE_STREAM,
					Timeout = new TimeSpan(0, 0, Constants.ENDPOINT_TIMEOUT_SECOND_STREAM)
				})
				using (StringContent content = new StringContent(json, Encoding.UTF8, "application/json"))
				using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, methodAddress) { Content = content })
				{
					HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);

					Stream responseContent = await response.Content.ReadAsStreamAsync();

					// Any status other than 200 throws, and result stays null. The
					// MellaLioException created here has no ResultError set and reaches
					// customException as it is.
					if (response.StatusCode != System.Net.HttpStatusCode.OK)
					{
						throw new MellaLioException($"Error retrieving stream (code:{response.StatusCode})");
					}

					result = responseContent;
					// Rewinds the buffered body so that execute and the caller read the document
					// from its start.
					result.Position = 0;
				}

				execute?.Invoke(result);

				Log.Info($"Result {methodName}");
			}
			// HttpClient reports its Timeout as a TaskCanceledException.
			catch (Exception ex) when (ex is TimeoutException || ex is TaskCanceledException)
			{
				Log.Error(ex);

				await Application.Current.MainPage.DisplayAlert(I18N.Info, I18N.Timeout, I18N.Close);
			}
			catch (Exception ex) 
			{
				// Goes through the tuple overload as the event "RunStream_Exception", carrying a
				// "Message" property.
				Log.Error(nameof(RunStream) + "_Exception", includeUserId: true,
						  properties: new Tuple<string, string>(nameof(ex.Message), ex.Message)
				);

				// A refused document or any other failure reaches customException, as in Run.
				customException?.Invoke(ex as MellaLioException ?? new MellaLioException(ex.Message, ex) { ResultError = ex.Message });
			}
			return result;
		}
	}
}
