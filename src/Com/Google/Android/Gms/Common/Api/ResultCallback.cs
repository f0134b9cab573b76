namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Callback interface for receiving results.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// Called when a result is available.
        /// </summary>
        void onResult(R result);
    }
}
