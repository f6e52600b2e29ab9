// Stand-in for the Facebook SDK's delegates and result types (Facebook.Unity IResult, IGraphResult, IAppRequestResult ...).
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    internal class Result : ILoginResult, IShareResult, IAppInviteResult, IGraphResult, IAppRequestResult
    {
        public Result(Dictionary<string, object> data, string error = null)
        {
            ResultDictionary = data;
            RawResult = JsonSerializer.Serialize(data);
            Error = error;
        }

        /// <summary>
        /// Never set, so always false, unlike the SDK when a user cancels a dialog.
        /// </summary>
        public bool Cancelled { get; }
        public string Error { get; }
        public string RawResult { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public Texture2D Texture { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public static class Utilities
    {
        public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
        {
            if (dictionary.TryGetValue(key, out object found) && found is T typed)
            {
                value = typed;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
