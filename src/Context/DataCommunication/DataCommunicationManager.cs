/*
 * Sends named commands to the game server as JSON posts and hands each reply to the request's
 * "onSuccess" through ReplyDispatcher, so the callback runs in that dispatcher's Update rather
 * than on the network thread. The callback is taken out of the parameters before they are
 * serialized. Parse turns the reply text into nested Hashtable, ArrayList and plain values. A
 * failure is only logged through the same dispatcher, so onSuccess is not called when a request
 * fails.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Game.Extension.Utils;
using UnityEngine;

namespace Game.Context.DataCommunication
{
    /// <summary>
    /// Posts each request as JSON to the game server and hands the reply, as Hashtable and ArrayList,
    /// to the request's "onSuccess" on the main thread.
    /// </summary>
    public class DataCommunicationManager : TSingleton<DataCommunicationManager>
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Signs the platform account in; the reply holds the player's base info.
        /// </summary>
        public void SendLogin(HashParameters parameters)
        {
            Send("Login", parameters);
        }

        public void SendGetHeroInfo(HashParameters parameters)
        {
            Send("GetHeroInfo", parameters);
        }

        public void SendGetEquipmentInfo(HashParameters parameters)
        {
            Send("GetEquipmentInfo", parameters);
        }

        public void SendGetInfo(HashParameters parameters)
        {
            Send("GetInfo", parameters);
        }

        async void Send(string command, HashParameters parameters)
        {
            // The callback is pulled out and removed so that the serializer sees only the
            // request's data fields.
            var onSuccess = parameters.Get<Action<Hashtable>>("onSuccess");
            parameters.Remove("onSuccess");
            // Read before the first await, while still on the caller's thread, because after
            // ConfigureAwait(false) the rest of the method may run on a thread-pool thread.
            var dispatcher = ReplyDispatcher._Get;
            try
            {
                var body = new StringContent(JsonSerializer.Serialize(parameters), Encoding.UTF8, "application/json");
                var reply = await client.PostAsync(GlobalConfigs._ServerAddress + command, body).ConfigureAwait(false);
                // A non-success HTTP status throws here and goes to the catch, so only 2xx replies
                // reach Parse.
                reply.EnsureSuccessStatusCode();
                var text = await reply.Content.ReadAsStringAsync().ConfigureAwait(false);
                // If the JSON root is not an object, the cast gives null and onSuccess receives
                // null.
                var message = Parse(JsonDocument.Parse(text).RootElement) as Hashtable;
                dispatcher.Post(() => GeneralUtils.Invoke(onSuccess, message, false));
            }
            catch (Exception e)
            {
                dispatcher.Post(() => Debug.LogError("# " + command + " failed: " + e.Message));
            }
        }

        static object Parse(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var table = new Hashtable();
                    foreach (var property in element.EnumerateObject())
                        table[property.Name] = Parse(property.Value);
                    return table;
                case JsonValueKind.Array:
                    var list = new ArrayList();
                    foreach (var item in element.EnumerateArray())
                        list.Add(Parse(item));
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    // Integral numbers that fit in a long come back as a boxed long, e.g. 42
                    // becomes 42L, while 1.5 or 1e30 come back as double.
                    return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // JSON null and any other kind become null.
                default:
                    return null;
            }
        }
    }
}
