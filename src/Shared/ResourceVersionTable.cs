/*
 * Loads a tab-separated resource version table into per-platform dictionaries (Android, iOS,
 * WebPlayer, Common) keyed by lowercased file name plus group name, and answers version and
 * file-list queries from them. Reloading uses staging ("Mock") dictionaries: OnReload clears and
 * fills them, and only after every row parses does ApplyTable swap them in as the live set, so a
 * failed reload leaves the previous live data in place. Lookups fall back from a platform
 * dictionary to Common, and SaveTable writes the live entries back out in the same column order
 * OnReload reads. All dictionaries are static, so every instance shares one table.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	public class ResourceVersionTable : ThreadSafeSingleton<ResourceVersionTable>, IScriptTable
	{
		// state flag ----------------------------------------------- //
		protected bool initialized = false;
		public string LastError { get; set; }

		// script & context ----------------------------------------- //
		protected IScriptContext scriptContext;
		private readonly string[] sourceName = {"ResourceVersion.txt"};
        public string ClassName => GetType().ToString();

        public string[] SourceName => sourceName;
        public bool IsInitialized() => initialized;
        public IScriptContext GetContext() => scriptContext;
        public void SetContext( IScriptContext context ) { scriptContext = context; }
        /// <summary>
        /// Promotes each staging dictionary to live and gives staging a new empty one; OnReload
        /// calls this only after all rows parsed.
        /// </summary>
        public void ApplyTable()
		{
            lock( m_versionDic_Android )
            {
                // Staging gets a fresh dictionary after the swap, so the next OnReload's Clear
                // never touches the live table.
                m_versionDic_Android = m_versionDic_AndroidMock;
                m_versionDic_AndroidMock = new Dictionary<string, ResourceVersionInfo>();
            }
            lock( m_versionDic_iOS )
            {
                m_versionDic_iOS = m_versionDic_iOSMock;
                m_versionDic_iOSMock = new Dictionary<string, ResourceVersionInfo>();
            }
            lock( m_versionDic_WebPlayer )
            {
                m_versionDic_WebPlayer = m_versionDic_WebPlayerMock;
                m_versionDic_WebPlayerMock = new Dictionary<string, ResourceVersionInfo>();
            }
            lock( m_versionDic_Common )
            {
                m_versionDic_Common = m_versionDic_CommonMock;
                m_versionDic_CommonMock = new Dictionary<string, ResourceVersionInfo>();
            }
        }
        public bool OnReload()
		{
			// Stays false if loading or parsing fails below; the live dictionaries then keep their
			// previous contents because ApplyTable is not reached.
			initialized = false;

			m_versionDic_AndroidMock.Clear();
			m_versionDic_iOSMock.Clear();
			m_versionDic_WebPlayerMock.Clear();
			m_versionDic_CommonMock.Clear();

			string[] table;
			// A load failure returns false without setting LastError here.
			if (false == GetContext().LoadFile(sourceName, out table)) {
				return false;
			}

			var splitRowString = new string[]{"\r\n", "\n"};
			// Only the first source text is parsed; RemoveEmptyEntries drops blank lines whether
			// they end in CRLF or LF.
			var rows = table[0].Split(splitRowString, StringSplitOptions.RemoveEmptyEntries);
			try
            {
				// Starts at 1 so the first row is skipped as a header; SaveTable's header line
				// relies on this.
				for (int i = 1; i < rows.Length; i++) {
					// A row needs at least seven tab-separated cells; a shorter one throws
					// IndexOutOfRangeException, which fails the whole reload through the catch
					// below.
					var cells = rows[i].Split(new char[]{'\t'});
					// Rows whose first cell is empty are skipped, not treated as errors.
					if (cells[0].Equals(string.Empty)) {
                        continue;

                    }
					int column = 0;
                    var tmp = new ResourceVersionInfo();
					// Column order is fileName, previousVersion, previousFileSize, currentVersion,
					// currentFileSize, target, group; any non-integer numeric cell makes
					// Int32.Parse throw and fails the reload.
					tmp.fileName = cells[column++];
					tmp.previousVersion = Int32.Parse(cells[column++]);
					tmp.previousFileSize = Int32.Parse(cells[column++]);
					tmp.currentVersion = Int32.Parse(cells[column++]);
					tmp.currentFileSize = Int32.Parse(cells[column++]);
					// The enum casts do not validate the number, so a target value outside the
					// four handled targets matches no branch below and the row is dropped
					// silently.
					tmp.target = (eResourceTarget)(Int32.Parse(cells[column++]));
					tmp.group = (eResourceGroup)(Int32.Parse(cells[column++]));

                    // Only the file name is lowercased and the group's enum name is appended as
                    // is, e.g. "Hero.PNG" in group Image gives "hero.pngImage";
                    // GetResourceVersionInfo and AddResourceVersioninfo build keys the same way.
                    var key = tmp.fileName.ToLower() + tmp.group.ToString();

					if( tmp.target == eResourceTarget.WebPlayer )
					{
                        // Dictionary.Add throws on a duplicate key within the same target, which
                        // aborts the reload with that message in LastError.
                        m_versionDic_WebPlayerMock.Add( key , tmp);

                    }
                    else if (tmp.target == eResourceTarget.Android)
                    { 
                        m_versionDic_AndroidMock.Add(key, tmp);
                    }
                    else if (tmp.target == eResourceTarget.iOS)
                    {
                        m_versionDic_iOSMock.Add(key, tmp);
                    }
                    else if (tmp.target == eResourceTarget.Common)
                    {
                        m_versionDic_CommonMock.Add(key, tmp);
                    }



                }
            }
			catch (Exception e) {
				// The partly filled staging dictionaries are not applied; the next OnReload clears
				// them first.
				LastError = e.Message;
				return false;
			}

			initialized = true;
			ApplyTable();
			return true;
		}

        /// <summary>
        /// Live dictionaries read by the static query methods; the "Mock" ones below are staging
        /// filled by OnReload.
        /// </summary>
        private static Dictionary<string, ResourceVersionInfo> m_versionDic_Android = new Dictionary<string, ResourceVersionInfo>();
        private static Dictionary<string, ResourceVersionInfo> m_versionDic_iOS = new Dictionary<string, ResourceVersionInfo>();
        private static Dictionary<string, ResourceVersionInfo> m_versionDic_WebPlayer = new Dictionary<string, ResourceVersionInfo>();
        private static Dictionary<string, ResourceVersionInfo> m_versionDic_Common = new Dictionary<string, ResourceVersionInfo>();
        private static Dictionary<string, ResourceVersionInfo> m_versionDic_AndroidMock = new Dictionary<string, ResourceVersionInfo>();
        private static Dictionary<string, ResourceVersionInfo> m_versionDic_iOSMock = new Dictionary<string, ResourceVersionInfo>();
        private static Dictionary<string, ResourceVersionInfo> m_versionDic_WebPlayerMock = new Dictionary<string, ResourceVersionInfo>();
        private static Dictionary<string, ResourceVersionInfo> m_versionDic_CommonMock = new Dictionary<string, ResourceVersionInfo>();
        /// <summary>
        /// One builder shared by every SaveTable row and call; each row resets it with Length = 0
        /// before formatting.
        /// </summary>
        private static StringBuilder sb = new StringBuilder();

        /// <summary>
        /// Returns the platform entry if present, otherwise the Common entry with the same key; for
        /// Common only Common is searched. E.g. ("HERO.png", Android, Image) looks up
        /// "hero.pngImage" in Android, then Common.
        /// </summary>
        public static ResourceVersionInfo GetResourceVersionInfo(string fileName, eResourceTarget target, eResourceGroup group)
        {
            ResourceVersionInfo versionInfo = null;

            fileName = fileName.ToLower() + group.ToString();
            if ( target == eResourceTarget.WebPlayer )
            {
                if (m_versionDic_WebPlayer.TryGetValue(fileName, out versionInfo))
                {
                    return versionInfo;
                }
                if (m_versionDic_Common.TryGetValue(fileName, out versionInfo))
                {
                    return versionInfo;
                }
            }
            else if (target == eResourceTarget.Android)
            {
                if (m_versionDic_Android.TryGetValue(fileName, out versionInfo))
                {
                    return versionInfo;
                }
                if (m_versionDic_Common.TryGetValue(fileName, out versionInfo))
                {
                    return versionInfo;
                }
            }
            else if (target == eResourceTarget.iOS)
            {
                if (m_versionDic_iOS.TryGetValue(fileName, out versionInfo))
                {
                    return versionInfo;
                }
                if (m_versionDic_Common.TryGetValue(fileName, out versionInfo))
                {
                    return versionInfo;
                }
            }
            else if (target == eResourceTarget.Common)
            {
                if (m_versionDic_Common.TryGetValue(fileName, out versionInfo))
                {
                    return versionInfo;
                }
            }
            // Reached when the key is in neither searched dictionary or the target matches no
            // branch.
            return null;
        }


        /// <summary>
        /// Writes straight into the live dictionaries, skipping staging, so the next successful
        /// OnReload replaces them and drops these additions; Add throws if the key already exists
        /// for that target.
        /// </summary>
        public static void AddResourceVersioninfo( ResourceVersionInfo versionInfo )
        {
            string key = versionInfo.fileName.ToLower() + versionInfo.group.ToString();
            if ( versionInfo.target == eResourceTarget.WebPlayer )
            {
                m_versionDic_WebPlayer.Add( key, versionInfo );

            }
            else if ( versionInfo.target == eResourceTarget.Android )
            {
                m_versionDic_Android.Add( key, versionInfo );
            }
            else if ( versionInfo.target == eResourceTarget.iOS )
            {
                m_versionDic_iOS.Add( key, versionInfo );
            }
            else if ( versionInfo.target == eResourceTarget.Common )
            {
                m_versionDic_Common.Add( key, versionInfo );
            }

        }

        /// <summary>
        /// Writes a "ResourceVersionTable" header line, then one row per live entry in Android,
        /// WebPlayer, iOS, Common order, using UTF-16 (Encoding.Unicode).
        /// </summary>
        public static void SaveTable(System.IO.FileStream fs)
        {
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Unicode);

            sw.WriteLine("ResourceVersionTable");

            if (m_versionDic_Android != null)
            {
                foreach (ResourceVersionInfo versionInfo in m_versionDic_Android.Values)
                {
                    sb.Length = 0;
                    // Target and group are written as integers, matching the Int32.Parse calls in
                    // OnReload, so a saved file round-trips through it.
                    sb.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", versionInfo.fileName
                        , versionInfo.previousVersion, versionInfo.previousFileSize, versionInfo.currentVersion, versionInfo.currentFileSize, (int)versionInfo.target, (int)versionInfo.group);

                    sw.WriteLine(sb.ToString());
                }
            }
            if (m_versionDic_WebPlayer != null)
            {
                foreach (ResourceVersionInfo versionInfo in m_versionDic_WebPlayer.Values)
                {
                    sb.Length = 0;
                    sb.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", versionInfo.fileName
                        , versionInfo.previousVersion, versionInfo.previousFileSize, versionInfo.currentVersion, versionInfo.currentFileSize, (int)versionInfo.target, (int)versionInfo.group);

                    sw.WriteLine(sb.ToString());
                }
            }
            if (m_versionDic_iOS != null)
            {
                foreach (ResourceVersionInfo versionInfo in m_versionDic_iOS.Values)
                {
                    sb.Length = 0;
                    sb.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", versionInfo.fileName
                        , versionInfo.previousVersion, versionInfo.previousFileSize, versionInfo.currentVersion, versionInfo.currentFileSize, (int)versionInfo.target, (int)versionInfo.group);

                    sw.WriteLine(sb.ToString());
                }
            }
            if (m_versionDic_Common != null)
            {
                foreach (ResourceVersionInfo versionInfo in m_versionDic_Common.Values)
                {
                    sb.Length = 0;
                    sb.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", versionInfo.fileName
                        , versionInfo.previousVersion, versionInfo.previousFileSize, versionInfo.currentVersion, versionInfo.currentFileSize, (int)versionInfo.target, (int)versionInfo.group);

                    sw.WriteLine(sb.ToString());
                }
            }

            // Closing the writer also closes the passed FileStream, so the caller cannot keep
            // using it.
            sw.Close();

        }

        /// <summary>
        /// Returns null when GameServerInfo.clientInfo is null or the target has no case; otherwise
        /// a new list holding the live entries of that one dictionary, without Common fallback.
        /// </summary>
        public static List<ResourceVersionInfo> GetAllResourceFileInfoList(eResourceTarget target)
        {
            if (GameServerInfo.clientInfo == null) { return null; }

            List<ResourceVersionInfo> resourceList = null;

            switch (target)
            {
                case eResourceTarget.Android:
                    resourceList = m_versionDic_Android.Values.ToList();
                    break;
                case eResourceTarget.iOS:
                    resourceList = m_versionDic_iOS.Values.ToList();
                    break;
                case eResourceTarget.WebPlayer:
                    resourceList = m_versionDic_WebPlayer.Values.ToList();
                    break;
                case eResourceTarget.Common:
                    resourceList = m_versionDic_Common.Values.ToList();
                    break;
            }

            return resourceList;
        }

        /// <summary>
        /// Image entries come only from Common whatever the build target; other groups come from
        /// the platform dictionary chosen by BuildInfo.BUILD_TARGET, not by an argument, and an
        /// unlisted build target yields null.
        /// </summary>
        public static List<ResourceFileInfo> GetResourceFilePathList(eResourceGroup group)
        {
            if (GameServerInfo.clientInfo == null) { return null; }

            List<ResourceFileInfo> rtVal = new List<ResourceFileInfo>();

            if (group == eResourceGroup.Image)
            {
                foreach (var version in m_versionDic_Common.Values)
                {
                    if (version.group == group)
                    {
                        var filePath = new ResourceFileInfo(version.fileName, version.group);
                        rtVal.Add(filePath);
                    }
                }

                return rtVal;
            }


            switch (BuildInfo.BUILD_TARGET)
            {
                case BuildInfoTarget.android:
                    foreach( var version in m_versionDic_Android.Values )
                    {
                        if (version.group == group)
                        {
                            var filePath = new ResourceFileInfo(version.fileName, version.group);
                            rtVal.Add(filePath);
                        }
                    }
                    break;
                case BuildInfoTarget.ios:
                    foreach (var version in m_versionDic_iOS.Values )
                    {
                        if (version.group == group)
                        {
                            var filePath = new ResourceFileInfo(version.fileName, version.group);
                            rtVal.Add(filePath);
                        }
                    }
                    break;
                case BuildInfoTarget.webplayer:
                    foreach (var version in m_versionDic_WebPlayer.Values)
                    {
                        if (version == null) { continue; }

                        if (version.group == group)
                        {
                            var filePath = new ResourceFileInfo(version.fileName, version.group);
                            rtVal.Add(filePath);
                        }
                    }
                    break;
                default:
                    return null;
            }

            return rtVal;
        }

        /// <summary>
        /// Returns false when the path list is null; names are compared as stored, not lowercased,
        /// with case-sensitive, culture-aware CompareTo, unlike the lowercased key lookups.
        /// </summary>
        public static bool isExistFile(eResourceGroup group, string fileName)
        {
            List<ResourceFileInfo> fileInfos = GetResourceFilePathList(group);
            if (fileInfos == null) { return false; }
            for( int i = 0; i < fileInfos.Count; i++ )
            {
                if( fileInfos[i].fileName.CompareTo( fileName ) == 0 )
                {
                    return true;
                }
            }

            return false;
        }
    }
}
