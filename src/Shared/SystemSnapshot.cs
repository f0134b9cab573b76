namespace Shared
{
    /// <summary>
    /// CPU and memory usage are stored as doubles.
    /// </summary>
    public struct SystemSnapshot
    {
        public double cpu_usage;
        public double mem_usage;
    }
}
