// Stand-in for the save library (BayatGames Save Game Free): each value is written as JSON to
// Application.persistentDataPath/identifier, encrypted with the password when Encode is on.
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        public static bool Encode;
        public static string EncodePassword = "";

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);

        public static void Save<T>(string identifier, T obj)
        {
            string path = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] data = JsonSerializer.SerializeToUtf8Bytes(obj, options);
            File.WriteAllBytes(path, Encode ? Encrypt(data, EncodePassword) : data);
        }

        public static T Load<T>(string identifier, T defaultValue, string encodePassword)
        {
            if (!Exists(identifier)) return defaultValue;
            byte[] data = File.ReadAllBytes(PathOf(identifier));
            return JsonSerializer.Deserialize<T>(Encode ? Decrypt(data, encodePassword) : data, options);
        }

        public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

        // The file holds a random salt and IV, then the AES ciphertext under a key derived from the password.
        static byte[] Encrypt(byte[] data, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            using Aes aes = Cipher(password, salt);
            aes.GenerateIV();
            using var stream = new MemoryStream();
            stream.Write(salt);
            stream.Write(aes.IV);
            stream.Write(aes.EncryptCbc(data, aes.IV));
            return stream.ToArray();
        }

        static byte[] Decrypt(byte[] data, string password)
        {
            using Aes aes = Cipher(password, data[..16]);
            return aes.DecryptCbc(data[32..], data[16..32]);
        }

        static Aes Cipher(string password, byte[] salt)
        {
            Aes aes = Aes.Create();
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32);
            return aes;
        }
    }
}
