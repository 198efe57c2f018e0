using System;
using System.Text;

/// <summary>
/// The cloud save payload: the string built by GooglePlayGame.SaveDataInit, stored as UTF-8 bytes.
/// State only describes the current save or load step and is not stored.
/// </summary>
public class GameData {
    public string Data;
    public string State;
    public TimeSpan TotalPlayingTime = TimeSpan.Zero;

    public GameData(string data)
    {
        Data = data;
        State = string.Empty;
    }

    public byte[] ToBytes()
    {
        return Encoding.UTF8.GetBytes(Data ?? string.Empty);
    }

    public static GameData FromBytes(byte[] bytes)
    {
        return new GameData(Encoding.UTF8.GetString(bytes));
    }
}
