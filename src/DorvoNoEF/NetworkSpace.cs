namespace DorvoNoEF
{
    using Mono.Unix.Native;

    public static class NetworkSpace
    {
        /// <summary>
        /// The free bytes of the drive or mount that holds the path; 0 when it cannot be reached.
        /// </summary>
        public static long FreeSpace(string path)
        {
            Statvfs stat;
            return Syscall.statvfs(path, out stat) == 0 ? (long) (stat.f_bavail * stat.f_frsize) : 0;
        }
    }
}
