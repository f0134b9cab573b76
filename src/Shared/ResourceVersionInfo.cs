namespace Shared
{
    /// <summary>
    /// Describes one resource file's version and size before and after an update.
    /// </summary>
    public class ResourceVersionInfo
    {
        public string fileName;             // 확장자를 뺀 파일 명
        public int previousVersion;
        public int previousFileSize;        // 업데이트 이전 데이터와 비교후 업데이트 해야할 대상인지 비교하기 위해 사용
        public int currentVersion;
        public int currentFileSize;
        public eResourceTarget target;
        public eResourceGroup group;
    }

    /// <summary>
    /// Pairs a file name with its resource group.
    /// </summary>
    public struct ResourceFileInfo
    {
        public string fileName;
        public eResourceGroup fileGroup;

        public ResourceFileInfo(string name, eResourceGroup group)
        {
            this.fileName = name;
            this.fileGroup = group;
        }
    }
}
