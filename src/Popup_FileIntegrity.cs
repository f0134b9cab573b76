/*
 * Checks that every resource file listed for one platform target can be downloaded from the CDN
 * and matches the version table, counting the outcomes on screen and logging failures to a text
 * file. The confirm button reloads the tables, picks a log path and starts the downloadAndTestFile
 * coroutine. The coroutine fetches the files one at a time, sorts each into clean, not found or
 * table error, and updates the labels as it goes. isCheckingFile is set for the whole scan and
 * blocks a second start and any target change until the scan ends or the popup is closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class Popup_FileIntegrity : MonoBehaviour
{
    public UILabel scanningFileName_Label;
    public UILabel totalFileNum_Label;
    public UILabel cleanFileNum_Label;
    public UILabel notFoundFileNum_Label;
    public UILabel tableErrorFileNum_Label;
    public UILabel targetSelector_Label;
    public UILabel description_Label;

    /// <summary>
    /// Set by runFileIntegrityCheck and cleared when the scan finishes, when the version table
    /// gives no list, and on close; while true, the confirm and target selector clicks are ignored.
    /// </summary>
    bool isCheckingFile = false;
    /// <summary>
    /// The platform the next scan checks; OnClick_TargetSelector cycles it and the confirm button
    /// passes it to runFileIntegrityCheck.
    /// </summary>
    Shared.eResourceTarget currentTarget = Shared.eResourceTarget.Android;
    /// <summary>
    /// Set per scan before the coroutine starts; writeCDNErrorLog does nothing while it is still
    /// null.
    /// </summary>
    string logFilePath;

    void Start()
    {

    }

    /// <summary>
    /// Runs each time the popup is shown, so counters and messages left by an earlier scan are
    /// cleared back to zero and the waiting text.
    /// </summary>
    void OnEnable()
    {
        scanningFileName_Label.text = "-";

        totalFileNum_Label.text = "0";
        cleanFileNum_Label.text = "0";
        notFoundFileNum_Label.text = "0";
        tableErrorFileNum_Label.text = "0";

        description_Label.text = "대기중.";
    }

    /// <summary>
    /// Gives the lowercase segment used both in the CDN paths and in the target label; any value
    /// not listed falls back to "webplayer".
    /// </summary>
    private string getEResourceTargetString(Shared.eResourceTarget target)
    {
        string targetStr = null;

        switch (target)
        {
            case Shared.eResourceTarget.Android:
                targetStr = "android";
                break;

            case Shared.eResourceTarget.iOS:
                targetStr = "ios";
                break;

            case Shared.eResourceTarget.WebPlayer:
                targetStr = "webplayer";
                break;
            case Shared.eResourceTarget.Common:
                targetStr = "common";
                break;

            default:
                targetStr = "webplayer";
                break;
        }

        return targetStr;
    }

    /// <summary>
    /// Builds the log path beside the Assets folder, e.g. dataPath "/proj/Assets" gives
    /// "/proj/Caching/FileIntegrity_2024-01-31-09-05.txt" at that minute, making the Caching folder
    /// if it is missing. Two scans in the same minute share one file.
    /// </summary>
    private string getCDNErrorLogFilePath()
    {
        string resultStr = string.Empty;

        string projectBasePath = Path.GetDirectoryName(Application.dataPath);
        Directory.CreateDirectory(projectBasePath + "/Caching");

        resultStr = string.Format("{0}{1}{2}{3}", projectBasePath, "/Caching/FileIntegrity_",
            System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm"), ".txt");

        return resultStr;
    }

    /// <summary>
    /// Writes one line of the form "[general date/time] Group : name description"; groups not in
    /// the switch are written as "ETC", and MAX is used for the scan's start and end lines.
    /// </summary>
    private void writeCDNErrorLog(string name, Shared.eResourceGroup type, string description = "")
    {
        string groupStr = string.Empty;

        switch (type)
        {
            case Shared.eResourceGroup.Bag:
                groupStr = "Bag";
                break;
            case Shared.eResourceGroup.Ball:
                groupStr = "Ball";
                break;
            case Shared.eResourceGroup.Character:
                groupStr = "Character";
                break;
            case Shared.eResourceGroup.Club:
                groupStr = "Club";
                break;
            case Shared.eResourceGroup.Costume:
                groupStr = "Costume";
                break;
            case Shared.eResourceGroup.Ground:
                groupStr = "Ground";
                break;
            case Shared.eResourceGroup.Image:
                groupStr = "Image";
                break;
            case Shared.eResourceGroup.MAX:
                groupStr = "MAX";
                break;
            case Shared.eResourceGroup.Sound:
                groupStr = "Sound";
                break;
            default:
                groupStr = "ETC";
                break;
        }

        // Logging before any scan has chosen a path is a silent no-op.
        if (logFilePath == null)
            return;

        string str = string.Format("[{0:G}] {1} : {2} {3}", System.DateTime.Now, groupStr, name, description);
        // Appends when the file exists and creates it otherwise, in the Caching folder that
        // getCDNErrorLogFilePath made.
        if (File.Exists(logFilePath))
        {
            using (StreamWriter sw = new StreamWriter(logFilePath, true))
            {
                sw.WriteLine(str);
            }
        }
        else
        {
            string[] contents = new string[1] { str };
            File.WriteAllLines(logFilePath, contents);
        }
    }

    /// <summary>
    /// Scans the files for target one after another; each file waits for its download before the
    /// next starts, so a long list takes as long as all downloads added together.
    /// </summary>
    IEnumerator downloadAndTestFile(Shared.eResourceTarget target)
    {
        description_Label.text = "무결성 검사를 시작합니다.";

        int cleanFileNum = 0;
        int notFoundFileNum = 0;
        int tableErrorFileNum = 0;

        // The client type is the first path segment after the game folder; the iOS target swaps in
        // its own client type.
        string typeStr = GameServerInfo.clientInfo.ClientType;
        string targetStr = getEResourceTargetString(target);

        if (targetStr == "ios")
        {
            typeStr = GameServerInfo.clientInfo.ClientType_iOS;
        }

        List<Shared.ResourceVersionInfo> fileInfoList =
            Shared.ResourceVersionTable.GetAllResourceFileInfoList(target);

        // Without a list there is nothing to scan, so the flag is cleared here to let the user try
        // again.
        if (fileInfoList == null)
        {
            isCheckingFile = false;
            description_Label.text = "리소스 버전 테이블 정보를 가져올 수 없습니다.";
            yield break;
        }

        totalFileNum_Label.text = fileInfoList.Count.ToString();
        cleanFileNum_Label.text = cleanFileNum.ToString();
        notFoundFileNum_Label.text = notFoundFileNum.ToString();
        tableErrorFileNum_Label.text = tableErrorFileNum.ToString();

        // The list is indexed by the numeric value of each entry's group, so the order of these
        // Add calls must match the group values: the first format serves group 0, the second group
        // 1, and so on through the tenth. The image format has no target segment, so images are
        // shared by all targets.
        List<string> fileFormatList = new List<string>();

        string charFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/character/" + targetStr + "/{0}.ara";
        string costumeFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/costume/" + targetStr + "/{0}.psw";
        string groundFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/ground/" + targetStr + "/{0}.hsd";
        string clubFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/club/" + targetStr + "/{0}.kkr";
        string bagFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/bag/" + targetStr + "/{0}.kdn";
        string ballFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/ball/" + targetStr + "/{0}.kkr";
        string imageFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/image/{0}.moo";
        string caddieFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/caddie/" + targetStr + "/{0}.lhj";
        string soundFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/sound/" + targetStr + "/{0}.khs";
        string charAnimFileFormat = "http://resource-cdn.example/game/" + typeStr + "/resource/characterani/" + targetStr + "/{0}.bmj";


        fileFormatList.Add(charFileFormat);
        fileFormatList.Add(costumeFileFormat);
        fileFormatList.Add(groundFileFormat);
        fileFormatList.Add(clubFileFormat);
        fileFormatList.Add(bagFileFormat);
        fileFormatList.Add(ballFileFormat);
        fileFormatList.Add(imageFileFormat);
        fileFormatList.Add(caddieFileFormat);
        fileFormatList.Add(soundFileFormat);
        fileFormatList.Add(charAnimFileFormat);

        description_Label.text = "무결성 검사가 진행중입니다...";

        // The start line names currentTarget; OnClick_ConfirmButton passes currentTarget as
        // target, so both agree.
        writeCDNErrorLog(string.Empty, Shared.eResourceGroup.MAX, "무결성 검사를 시작합니다 - " + GameServerInfo.clientInfo.ClientType + "/" + getEResourceTargetString(currentTarget));

        for (int i = 0; i < fileInfoList.Count; ++i)
        {
            Shared.ResourceVersionInfo tmpVersionInfo = fileInfoList[i];

            // For example, an entry whose group casts to 0 with fileName "abc" takes the first
            // format and becomes ".../resource/character/android/abc.ara" for the Android target.
            string targetFilePath = string.Format(fileFormatList[(int)tmpVersionInfo.group], tmpVersionInfo.fileName);
            WWW tmpDownload = new WWW(targetFilePath);

            yield return tmpDownload;

            // A download with no error is checked against its version table entry; any result
            // other than "0" counts as a table error, and the check's description goes to the log
            // and the status line.
            if (string.IsNullOrEmpty(tmpDownload.error))
            {
                System.Collections.Generic.Dictionary<string, string> checkResultDict =
                    ResourceManager.checkFileIntegrityFromTableData(tmpDownload.bytes, tmpVersionInfo.fileName, tmpVersionInfo, true);

                scanningFileName_Label.text = tmpVersionInfo.fileName;
                if (!checkResultDict["result"].Equals("0"))
                {
                    ++tableErrorFileNum;
                    tableErrorFileNum_Label.text = tableErrorFileNum.ToString();
                    NSUtils.LOOOG("File ERROR!!! " + targetFilePath);
                    writeCDNErrorLog(tmpVersionInfo.fileName, tmpVersionInfo.group, checkResultDict["description"]);
                    description_Label.text = string.Format("{0} {1} - {2}", "파일 오류.", tmpVersionInfo.fileName, checkResultDict["description"]);
                }
                else
                {
                    ++cleanFileNum;
                    cleanFileNum_Label.text = cleanFileNum.ToString();
                }
            }
            else
            {
                // Every download error is counted as not found, whatever the error text says.
                ++notFoundFileNum;
                notFoundFileNum_Label.text = notFoundFileNum.ToString();
                NSUtils.LOOOG(tmpDownload.error + " " + targetFilePath);
                writeCDNErrorLog(tmpVersionInfo.fileName, tmpVersionInfo.group, tmpDownload.error);
                description_Label.text = string.Format("{0} {1} - {2}", "다운로드 오류.", tmpDownload.error, targetFilePath);
            }
        }

        // The all-clear line is written only when both error counts stayed at zero.
        if (tableErrorFileNum == 0 && notFoundFileNum == 0)
        {
            writeCDNErrorLog(string.Empty, Shared.eResourceGroup.MAX, "모든 파일에 이상이 없습니다.");
        }

        isCheckingFile = false;
        description_Label.text = "무결성 검사가 끝났습니다. 로그 : " + logFilePath;
    }

    /// <summary>
    /// The flag is set first so clicks are blocked at once, the tables are reloaded so the scan
    /// reads the current version list, and the log path is fixed before the coroutine so its log
    /// calls have a file.
    /// </summary>
    private void runFileIntegrityCheck(Shared.eResourceTarget target)
    {
        isCheckingFile = true;

        TableLoader.Reload();
        logFilePath = getCDNErrorLogFilePath();

        StartCoroutine(downloadAndTestFile(target));
    }

    public void OnClick_ConfirmButton()
    {
        if (isCheckingFile == true)
            return;

        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        runFileIntegrityCheck(currentTarget);
    }

    public void OnClick_CloseButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        isCheckingFile = false;
        StopCoroutine("downloadAndTestFile");

        gameObject.SetActive(false);
    }

    public void OnClick_TargetSelector()
    {
        if (isCheckingFile == true)
            return;

        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Steps to the next enum value and wraps from Common back to WebPlayer; the label shows
        // the same string used in the CDN paths.
        if (currentTarget == Shared.eResourceTarget.Common)
            currentTarget = Shared.eResourceTarget.WebPlayer;
        else
            currentTarget = currentTarget + 1;

        targetSelector_Label.text = getEResourceTargetString(currentTarget);
    }
}
