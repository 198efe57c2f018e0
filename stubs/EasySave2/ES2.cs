// Stand-in for EasySave2: tagged values kept in one file per path, encrypted with the password when asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public static class ES2GlobalSettings
{
    public static string defaultEncryptionPassword = "password";
}

public static class ES2
{
    private class Entry
    {
        public string Type { get; set; }
        public JsonElement Value { get; set; }
    }

    private class Target
    {
        public string File;
        public string Tag = "";
        public bool Encrypt;
        /// <summary>
        /// With no password in the path, the empty password is used; defaultEncryptionPassword is
        /// never read in this stub, whereas Easy Save 2 falls back to it.
        /// </summary>
        public string Password = "";
    }

    public static void Save<T>(T value, string path)
    {
        Target t = Parse(path);
        Dictionary<string, Entry> tags = Read(t);
        tags[t.Tag] = new Entry { Type = typeof(T).FullName, Value = JsonSerializer.SerializeToElement(value) };
        Write(t, tags);
    }

    public static T Load<T>(string path)
    {
        Target t = Parse(path);
        Entry entry;
        if (!Read(t).TryGetValue(t.Tag, out entry))
            throw new KeyNotFoundException("ES2: no tag '" + t.Tag + "' in " + t.File);
        if (entry.Type != typeof(T).FullName)
            throw new InvalidCastException("ES2: tag '" + t.Tag + "' holds " + entry.Type + ", not " + typeof(T).FullName);
        return entry.Value.Deserialize<T>();
    }

    public static bool Exists(string path)
    {
        Target t = Parse(path);
        return Read(t).ContainsKey(t.Tag);
    }

    private static Target Parse(string path)
    {
        Target t = new Target();
        int q = path.IndexOf('?');
        // A relative path stays relative to the working directory here, whereas Easy Save 2 places
        // it under Application.persistentDataPath.
        t.File = q < 0 ? path : path.Substring(0, q);
        if (q < 0)
            return t;
        foreach (string part in path.Substring(q + 1).Split('&'))
        {
            int eq = part.IndexOf('=');
            string name = eq < 0 ? part : part.Substring(0, eq);
            string value = eq < 0 ? "" : part.Substring(eq + 1);
            if (name == "tag") t.Tag = value;
            else if (name == "password") t.Password = value;
            else if (name == "encrypt") t.Encrypt = value == "true";
        }
        return t;
    }

    private static Dictionary<string, Entry> Read(Target t)
    {
        if (!File.Exists(t.File))
            return new Dictionary<string, Entry>();
        byte[] bytes = File.ReadAllBytes(t.File);
        if (t.Encrypt)
        {
            using (Aes aes = MakeAes(t.Password))
            {
                byte[] iv = new byte[16];
                Array.Copy(bytes, iv, 16);
                bytes = aes.DecryptCbc(bytes.AsSpan(16), iv);
            }
        }
        return JsonSerializer.Deserialize<Dictionary<string, Entry>>(bytes);
    }

    private static void Write(Target t, Dictionary<string, Entry> tags)
    {
        byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(tags);
        if (t.Encrypt)
        {
            using (Aes aes = MakeAes(t.Password))
            {
                byte[] iv = RandomNumberGenerator.GetBytes(16);
                byte[] body = aes.EncryptCbc(bytes, iv);
                bytes = new byte[16 + body.Length];
                iv.CopyTo(bytes, 0);
                body.CopyTo(bytes, 16);
            }
        }
        string dir = Path.GetDirectoryName(t.File);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        File.WriteAllBytes(t.File, bytes);
    }

    private static Aes MakeAes(string password)
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
        return aes;
    }
}
