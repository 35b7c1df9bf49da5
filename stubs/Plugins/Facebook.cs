// Stand-in for the Facebook SDK (FB, FBResult, namespace Facebook with HttpMethod and MiniJSON).
// Sign-in is not rebuilt: Login always succeeds as a fixed local test user, the graph API answers
// the queries the game makes ("/me", "me/photos") from that user, and Feed reports a completed
// share. Callbacks come on the next frame, as the SDK's answers do.
using System.Collections.Generic;
using System.Text.Json;
using Facebook;
using UnityEngine;

/// <summary>
/// Login sets a logged-in flag and Logout clears it, and every graph call checks that flag; answers
/// go through PluginCallbacks.NextFrame as JSON text in FBResult.Text, while failures give empty
/// text with the message in FBResult.Error.
/// </summary>
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }

    internal FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
    static readonly Dictionary<string, object> testUser = new Dictionary<string, object>
    {
        { "id", "1000000001" }, { "name", "Test User" }, { "first_name", "Test" },
        { "last_name", "User" }, { "email", "test.user@example.com" },
    };
    static int posts;

    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get { return IsLoggedIn ? (string)testUser["id"] : string.Empty; } }

    /// <summary>
    /// onHideUnity is never called in this stub, unlike the SDK, which calls it when its dialogs
    /// cover or uncover the game.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        PluginCallbacks.NextFrame(() => onInitComplete());
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        Debug.Log("Facebook login (" + scope + ") as the local test user");
        PluginCallbacks.NextFrame(() =>
        {
            IsLoggedIn = true;
            Answer(callback, new Dictionary<string, object> { { "user_id", UserId }, { "is_logged_in", true } });
        });
    }

    public static void Logout()
    {
        IsLoggedIn = false;
    }

    /// <summary>
    /// formData is ignored in this stub, unlike the SDK, which sends it with the request (for
    /// example, the image of a photo post).
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
    {
        string[] pathAndQuery = query.TrimStart('/').Split('?');
        string path = pathAndQuery[0].TrimEnd('/');
        PluginCallbacks.NextFrame(() =>
        {
            if (!IsLoggedIn) { Fail(callback, "Not logged in"); return; }
            if (path == "me" && method == HttpMethod.GET)
            {
                var fields = new Dictionary<string, object>();
                foreach (string field in FieldsAsked(pathAndQuery.Length > 1 ? pathAndQuery[1] : null))
                    if (testUser.ContainsKey(field)) fields[field] = testUser[field];
                Answer(callback, fields);
            }
            else if (path == "me/photos" && method == HttpMethod.POST)
            {
                Debug.Log("Facebook photo posted");
                Answer(callback, NewPost());
            }
            else Fail(callback, "Graph path not answered by the stand-in: " + method + " " + query);
        });
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string mediaSource, string actionName, string actionLink, string reference,
        Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        Debug.Log("Facebook feed share: " + linkCaption + " " + link);
        PluginCallbacks.NextFrame(() => Answer(callback, NewPost()));
    }

    static IEnumerable<string> FieldsAsked(string queryString)
    {
        if (queryString != null)
            foreach (string pair in queryString.Split('&'))
                if (pair.StartsWith("fields="))
                    return System.Uri.UnescapeDataString(pair.Substring(7)).Split(',');
        return testUser.Keys;
    }

    static Dictionary<string, object> NewPost()
    {
        posts++;
        return new Dictionary<string, object> { { "id", UserId + "_" + posts }, { "post_id", UserId + "_" + posts } };
    }

    static void Answer(FacebookDelegate callback, Dictionary<string, object> json)
    {
        if (callback != null) callback(new FBResult(JsonSerializer.Serialize(json), null));
    }

    static void Fail(FacebookDelegate callback, string error)
    {
        Debug.Log("Facebook error: " + error);
        if (callback != null) callback(new FBResult(string.Empty, error));
    }
}

namespace Facebook
{
    public enum HttpMethod { GET, POST }
}

namespace Facebook.MiniJSON
{
    /// JSON text to Dictionary<string, object>, List<object>, string, long, double, bool or null;
    /// null for text that is not JSON.
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json)) return Value(document.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Value(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Value(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
