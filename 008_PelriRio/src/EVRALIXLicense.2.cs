/*
 * Builds and checks license codes. Each code holds a begin date, a host identifier and an end
 * date, joined by '|', AES-encrypted and Base64-encoded. Three schemes exist side by side, each
 * with its own Encrypt/Decrypt pair that must be used together because the field order and leading
 * bytes differ: a random key and IV stored with the ciphertext, a PBKDF2 key derived from a
 * password with a stored salt and IV, and a key and IV taken from the class's fixed material.
 * ValidLicenseLORRETORCode uses the first scheme's Decrypt and shows a warning dialog for each
 * rejection. IsSystemTimeCorrect asks an NTP server for the time and compares it with the local
 * clock.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;

namespace PelriRio
{
    public class EVRALIXLicense
    {
        /// <summary>
        /// Used only by EncryptFixedKey and DecryptFixedKey. GenerateKey hashes key and GenerateIV
        /// cuts or zero-pads iv, so changing either string makes every code made earlier unreadable
        /// with these methods.
        /// </summary>
        private static readonly string key = "YOUR_KEY_MATERIAL"; // 组合密钥材料
        private static readonly string iv = "YOUR_IV_MATERIAL";  // 初始化向量材料

        /// <summary>
        /// Returns (valid, begin, end), and every rejection returns false with DateTime.MinValue
        /// for both dates. The checks run in this order: virtual machine, empty code, host match,
        /// then the date window.
        /// </summary>
        public static (bool, DateTime, DateTime) ValidLicenseLORRETORCode(string licenseCode, string hostID)
        {
            if (IsVMWare())
            {
                DialogService.Show("This version does not support running on a VMware workstation", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false, DateTime.MinValue, DateTime.MinValue);
            }

            // Stored before any check, so the code is recorded even when it is empty or rejected.
            LicInfo.ActivationID = licenseCode;

            if (string.IsNullOrEmpty(licenseCode))
            {
                DialogService.Show("Please enter the license code.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false, DateTime.MinValue, DateTime.MinValue);
            }

            var code = "";
            DateTime beginDt = DateTime.MinValue;
            DateTime endDt = DateTime.MinValue;
            (code, beginDt, endDt) = Decrypt(licenseCode);
            if (hostID != code)
            {
                DialogService.Show("This license code is not correct.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false, DateTime.MinValue, DateTime.MinValue);
            }
            // The begin date is inclusive and the end date exclusive, both compared with local
            // time. The dates parse to midnight, so a code is rejected from the first moment of
            // its end day.
            bool bIsBetweenDates = ((beginDt <= System.DateTime.Now) && (System.DateTime.Now < endDt));
            if (!bIsBetweenDates)
            {
                DialogService.Show("This license code has expired.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false, DateTime.MinValue, DateTime.MinValue);
            }
            return (true, beginDt, endDt);
        }

        /// <summary>
        /// Makes a new AES key and IV on each call and lays out the result as key bytes, then IV,
        /// then the ciphertext of begin|hardwareId|end. With the default 256-bit key and 128-bit
        /// block that is 32 bytes of key, 16 bytes of IV, then the ciphertext, which is the layout
        /// the one-argument Decrypt reads.
        /// </summary>
        public static string Encrypt(string hardwareId, DateTime beginDate, DateTime endDate)
        {
            using (var rijAlg = Aes.Create())
            {
                rijAlg.GenerateKey();
                rijAlg.GenerateIV();
                var encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    // write IV at the beginning of the stream
                    msEncrypt.Write(rijAlg.IV, 0, rijAlg.IV.Length);
                    // The writer and crypto stream are disposed before msEncrypt.ToArray, which
                    // writes the final padded block. Reading the array inside these usings would
                    // leave that block out.
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write($"{beginDate.ToString("yyyy-MM-dd")}|{hardwareId}|{endDate.ToString("yyyy-MM-dd")}");
                    }

                    var encryptedData = msEncrypt.ToArray();

                    // combine key and encrypted data
                    var combined = new byte[rijAlg.Key.Length + encryptedData.Length];
                    Array.Copy(rijAlg.Key, 0, combined, 0, rijAlg.Key.Length);
                    Array.Copy(encryptedData, 0, combined, rijAlg.Key.Length, encryptedData.Length);

                    return Convert.ToBase64String(combined);
                }
            }
        }

        /// <summary>
        /// Reverses the three-argument Encrypt. It takes the key from the first KeySize/8 bytes,
        /// the IV from the next BlockSize/8 bytes and the ciphertext from the rest, then reads
        /// fields 1, 0 and 2 as host, begin and end. Bad Base64, a padding error or a date not in
        /// yyyy-MM-dd returns a null host with MinValue dates. Other exceptions, such as those from
        /// fewer than three '|' fields, are not caught.
        /// </summary>
        public static (string, DateTime, DateTime) Decrypt(string encryptedData)
        {
            try
            {
                var combined = Convert.FromBase64String(encryptedData);

                using (var rijAlg = Aes.Create())
                {
                    // extract key
                    var keySize = rijAlg.KeySize / 8;
                    var key = new byte[keySize];
                    Array.Copy(combined, key, keySize);

                    // extract IV
                    var ivSize = rijAlg.BlockSize / 8;
                    var iv = new byte[ivSize];
                    Array.Copy(combined, keySize, iv, 0, ivSize);

                    rijAlg.Key = key;
                    rijAlg.IV = iv;

                    var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                    // extract encrypted data
                    using (var msDecrypt = new MemoryStream(combined, keySize + ivSize, combined.Length - keySize - ivSize))
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    using (var srDecrypt = new StreamReader(csDecrypt))
                    {
                        var decryptedData = srDecrypt.ReadToEnd();
                        var dataParts = decryptedData.Split('|');
                        return (dataParts[1], DateTime.ParseExact(dataParts[0], "yyyy-MM-dd", null), DateTime.ParseExact(dataParts[2], "yyyy-MM-dd", null));
                    }
                }
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine("A cryptographic error occurred: " + ex.Message);
                return (null, DateTime.MinValue, DateTime.MinValue);
            }
            catch (FormatException ex)
            {
                Console.WriteLine("Formatting error occurred: " + ex.Message);
                return (null, DateTime.MinValue, DateTime.MinValue);
            }
        }

        /// <summary>
        /// keySize is in bits and GetBytes takes bytes, so a 256-bit key gives 32 derived bytes.
        /// </summary>
        private static byte[] GenerateDerivedKey(string password, byte[] salt, int keySize, int iterations)
        {
            using (var keyDerivationFunction = new Rfc2898DeriveBytes(password, salt, iterations))
            {
                return keyDerivationFunction.GetBytes(keySize / 8);
            }
        }

        /// <summary>
        /// The layout is a 16-byte salt, then the IV, then the ciphertext. The text is
        /// hardwareId|begin|end, a different field order from the first Encrypt overload, so only
        /// the two-argument Decrypt with the same password reads it.
        /// </summary>
        public static string Encrypt(string hardwareId, DateTime beginDate, DateTime endDate, string password)
        {
            using (var aesAlg = Aes.Create())
            {
                // generate a random salt
                byte[] salt = new byte[16];
                using (var rngCsp = new RNGCryptoServiceProvider())
                {
                    rngCsp.GetBytes(salt);
                }

                // generate a derived key from the password and salt
                aesAlg.Key = GenerateDerivedKey(password, salt, aesAlg.KeySize, 10000);
                aesAlg.GenerateIV();

                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    // write salt and IV at the beginning of the stream
                    msEncrypt.Write(salt, 0, salt.Length);
                    msEncrypt.Write(aesAlg.IV, 0, aesAlg.IV.Length);

                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (var swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write($"{hardwareId}|{beginDate:yyyy-MM-dd}|{endDate:yyyy-MM-dd}");
                    }

                    return Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
        }
        /// <summary>
        /// Unlike the one-argument Decrypt, this method catches nothing. Bad Base64, a wrong
        /// password or a malformed date throws to the caller.
        /// </summary>
        public static (string, DateTime, DateTime) Decrypt(string encryptedData, string password)
        {
            byte[] buffer = Convert.FromBase64String(encryptedData);
            using (var aesAlg = Aes.Create())
            {
                // extract salt and IV
                var salt = new byte[16];
                Array.Copy(buffer, 0, salt, 0, salt.Length);
                var iv = new byte[aesAlg.BlockSize / 8];
                Array.Copy(buffer, salt.Length, iv, 0, iv.Length);

                // generate derived key from password and salt
                aesAlg.Key = GenerateDerivedKey(password, salt, aesAlg.KeySize, 10000);
                aesAlg.IV = iv;

                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // extract encrypted data
                using (var msDecrypt = new MemoryStream(buffer, salt.Length + iv.Length, buffer.Length - salt.Length - iv.Length))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    var decryptedData = srDecrypt.ReadToEnd();
                    var dataParts = decryptedData.Split('|');
                    return (dataParts[0], DateTime.ParseExact(dataParts[1], "yyyy-MM-dd", null), DateTime.ParseExact(dataParts[2], "yyyy-MM-dd", null));
                }
            }
        }

        /// <summary>
        /// The key and IV are the same on every call and no IV is written out, so equal inputs
        /// always give the same code and the whole Base64 payload is ciphertext.
        /// </summary>
        public static string EncryptFixedKey(string hardwareId, DateTime beginDate, DateTime endDate)
        {
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = GenerateKey(Encoding.UTF8.GetBytes(key), aesAlg.KeySize);
                aesAlg.IV = GenerateIV(Encoding.UTF8.GetBytes(iv), aesAlg.BlockSize);

                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (var swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write($"{hardwareId}|{beginDate.ToString("yyyy-MM-dd")}|{endDate.ToString("yyyy-MM-dd")}");
                    }

                    return Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
        }

        /// <summary>
        /// Exceptions from Base64 decoding, AES padding or date parsing pass to the caller.
        /// </summary>
        public static (string, DateTime, DateTime) DecryptFixedKey(string encryptedData)
        {
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = GenerateKey(Encoding.UTF8.GetBytes(key), aesAlg.KeySize);
                aesAlg.IV = GenerateIV(Encoding.UTF8.GetBytes(iv), aesAlg.BlockSize);

                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                using (var msDecrypt = new MemoryStream(Convert.FromBase64String(encryptedData)))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    var decryptedData = srDecrypt.ReadToEnd();
                    var dataParts = decryptedData.Split('|');
                    return (dataParts[0], DateTime.ParseExact(dataParts[1], "yyyy-MM-dd", null), DateTime.ParseExact(dataParts[2], "yyyy-MM-dd", null));
                }
            }
        }

        /// <summary>
        /// Hashes the material with SHA-256 and keeps the first keySize/8 bytes. For 256 bits the
        /// whole 32-byte hash is used, and for a larger key the bytes past 32 stay zero.
        /// </summary>
        private static byte[] GenerateKey(byte[] key, int keySize)
        {
            using (var sha256 = SHA256.Create())
            {
                var hash = sha256.ComputeHash(key);
                var keyBytes = new byte[keySize / 8];
                Array.Copy(hash, keyBytes, Math.Min(hash.Length, keyBytes.Length));
                return keyBytes;
            }
        }

        /// <summary>
        /// Copies the raw bytes without hashing. For a 128-bit block the first 16 bytes are kept,
        /// longer material is cut and shorter material is padded with zeros.
        /// </summary>
        private static byte[] GenerateIV(byte[] iv, int blockSize)
        {
            var ivBytes = new byte[blockSize / 8];
            Array.Copy(iv, ivBytes, Math.Min(iv.Length, ivBytes.Length));
            return ivBytes;
        }

        /// <summary>
        /// Returns true when any Win32_ComputerSystem entry has a manufacturer containing vmware, a
        /// Microsoft manufacturer with VIRTUAL in its model, or a model exactly equal to
        /// VirtualBox. The manufacturer test ignores case, but the VirtualBox test does not. A
        /// missing Manufacturer or Model value throws.
        /// </summary>
        public static bool IsVMWare()
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem"))
            using (var objects = searcher.Get())
            {
                foreach (ManagementObject obj in objects)
                {
                    string manufacturer = obj["Manufacturer"].ToString().ToLower();

                    if (
                        (manufacturer == "microsoft corporation"
                            && obj["Model"].ToString().ToUpperInvariant().Contains("VIRTUAL")
                        )
                        || manufacturer.Contains("vmware")
                        || obj["Model"].ToString() == "VirtualBox"
                    )
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Any exception, such as a failed name lookup or an unreachable network, is caught and
        /// returns false, so the clock is treated as wrong whenever the server cannot be used.
        /// </summary>
        private static bool IsSystemTimeCorrect()
        {
            try
            {
                string ntpServer = "time.windows.com"; // NTP 服务器地址
                int ntpPort = 123; // NTP 端口号

                using (var client = new UdpClient(ntpServer, ntpPort))
                {
                    // 构建 NTP 请求数据包
                    var ntpData = new byte[48];
                    ntpData[0] = 0x1B; // LI=0, VN=3, Mode=3 (客户端模式)

                    // 发送 NTP 请求数据包
                    client.Send(ntpData, ntpData.Length);

                    var serverEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    // 接收 NTP 服务器响应数据包
                    byte[] response = client.Receive(ref serverEndPoint);

                    // 解析 NTP 服务器响应数据包，提取时间戳
                    long ntpTimestamp = BitConverter.ToInt64(response, 32);

                    // 将 NTP 时间戳转换为 DateTime 对象
                    long ticks = ntpTimestamp - 621355968000000000;
                    DateTime ntpTime = new DateTime(ticks, DateTimeKind.Utc);

                    // 获取本地系统时间
                    DateTime localTime = DateTime.Now;

                    // 比较 NTP 服务器时间和本地系统时间的差异
                    TimeSpan difference = localTime - ntpTime;

                    // 允许的时间误差范围（5 秒）
                    TimeSpan allowedError = TimeSpan.FromSeconds(5);

                    // 检查时间差异是否在允许范围内
                    return Math.Abs(difference.TotalSeconds) < allowedError.TotalSeconds;
                }
            }
            catch (Exception ex)
            {
                // 处理异常情况
                Console.WriteLine("Error checking system time: " + ex.Message);
                return false;
            }
        }


    }
}
