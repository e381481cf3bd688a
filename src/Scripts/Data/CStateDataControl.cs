using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

// 스테이지 데이터 파일 저장/로드 (CManager가 Resources로 읽는 파일)
public static class CStateDataControl
{
    /// <summary>
    /// Relative path, so it resolves against the working directory. In the editor that is the
    /// project folder.
    /// </summary>
    const string STATE_DATA_PATH = "Assets/Resources/FileData/StateData/StateData.bytes";

    public static void EditorStateSave(TotalBlockListData totalBlockListData)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(STATE_DATA_PATH));
        // FileMode.Create overwrites any existing file.
        FileStream fileStream = new FileStream(STATE_DATA_PATH, FileMode.Create);
        new BinaryFormatter().Serialize(fileStream, totalBlockListData);
        fileStream.Close();
    }

    public static TotalBlockListData EditorStateLoad()
    {
        // A missing file gives empty data instead of throwing.
        if (!File.Exists(STATE_DATA_PATH))
        {
            return new TotalBlockListData();
        }
        using (FileStream fileStream = new FileStream(STATE_DATA_PATH, FileMode.Open))
        {
            return (TotalBlockListData)new BinaryFormatter().Deserialize(fileStream);
        }
    }
}
