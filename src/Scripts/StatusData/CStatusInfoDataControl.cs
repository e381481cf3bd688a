using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

// 스테이터스 기본 데이터 저장/로드 (스테이지 파일 옆)
public static class CStatusInfoDataControl
{
    /// <summary>
    /// Relative path, so it resolves against the working directory.
    /// </summary>
    const string STATUS_DATA_PATH = "Assets/Resources/FileData/StateData/StatusInfoData.bytes";

    public static void StatusInfoDataSave(StatusBasicData statusBasicData)
    {
        // Creates the folder if missing so FileMode.Create can open the file.
        Directory.CreateDirectory(Path.GetDirectoryName(STATUS_DATA_PATH));
        FileStream fileStream = new FileStream(STATUS_DATA_PATH, FileMode.Create);
        new BinaryFormatter().Serialize(fileStream, statusBasicData);
        fileStream.Close();
    }

    public static StatusBasicData StatusInfoDataLoad()
    {
        if (!File.Exists(STATUS_DATA_PATH))
        {
            // With no file, default data is returned instead of an error.
            return new StatusBasicData();
        }
        using (FileStream fileStream = new FileStream(STATUS_DATA_PATH, FileMode.Open))
        {
            return (StatusBasicData)new BinaryFormatter().Deserialize(fileStream);
        }
    }
}
