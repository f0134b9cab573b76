namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// An object representing the result of a pending result.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Returns the status of this object.
        /// </summary>
        Status getStatus();
    }
}
