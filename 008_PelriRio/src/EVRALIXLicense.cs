/*
 * Issues and checks machine-bound license codes holding a hardware id and a begin and end date,
 * AES-encrypted and Base64-encoded. ValidLicensePMCCode refuses virtual machines via IsVMWare,
 * decodes the code with the single-argument Decrypt, and accepts it only when the hardware id
 * matches the host and the current time falls inside the date range. Encrypt and Decrypt come in
 * two pairs: one stores a random key at the front of the code, the other derives the key from a
 * password with PBKDF2 and stores a salt instead. The pairs differ in byte layout and in field
 * order, so each reads only its own codes.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Management;
using System.Windows.Forms;


namespace PelriRio
{
    public class EVRALIXLicense
    {
    
        public static (bool valid, DateTime beginDate, DateTime endDate) ValidLicensePMCCode(string licenseCode, string hostID)
        {
            if (IsVMWare())
            {
                MessageBox.Show("This version does not support running on a VMware workstation", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false, DateTime.MinValue, DateTime.MinValue);
            }
            // Stored before any check, so even an empty or rejected code becomes the current
            // ActivationID.
            LicInfo.ActivationID = licenseCode;

            if (string.IsNullOrEmpty(licenseCode))
            {
                MessageBox.Show("Please enter the license code.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return (false, DateTime.MinValue, DateTime.MinValue);
            }

            string hardwareIdFromCode = "";
            DateTime beginDate = DateTime.MinValue;
            DateTime endDate = DateTime.MinValue;

            (string hardwareId, DateTime begin, DateTime end) = Decrypt(licenseCode);

            hardwareIdFromCode = hardwareId;
            beginDate = begin;
            endDate = end;

            // A code that fails to decode returns a null hardware id and skips this check; its
            // MinValue end date then makes the date test fail, so the user sees the expired
            // message.
            if (hardwareIdFromCode != null && hostID != hardwareIdFromCode)
            {
                MessageBox.Show("This license code is not correct.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false, DateTime.MinValue, DateTime.MinValue);
            }

            // Begin is inclusive, end exclusive. Dates parse to midnight, so a code ending on day
            // D stops working at D 00:00 and its last full valid day is the one before D.
            bool isValid = beginDate <= DateTime.Now && DateTime.Now < endDate;

            if (!isValid)
            {
                MessageBox.Show("This license code has expired.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false, DateTime.MinValue, DateTime.MinValue);
            }

            return (true, beginDate, endDate);
        }

        /// <summary>
        /// Decoded output is key, then IV, then ciphertext of "begin|hardwareId|end" with
        /// yyyy-MM-dd dates. With the default 256-bit key and 128-bit block that is 32 key bytes,
        /// 16 IV bytes, then ciphertext, the layout Decrypt reads. Key and IV are fresh random
        /// values each call, so equal inputs give different codes.
        /// </summary>
        public static string Encrypt(string hardwareId, DateTime beginDate, DateTime endDate)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.GenerateKey();
                aesAlg.GenerateIV();

                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    msEncrypt.Write(aesAlg.IV, 0, aesAlg.IV.Length);

                    using (CryptoStream csEncrypt = new(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (StreamWriter swEncrypt = new(csEncrypt))
                    {
                        string data = $"{beginDate.ToString("yyyy-MM-dd")}|{hardwareId}|{endDate.ToString("yyyy-MM-dd")}";
                        swEncrypt.Write(data);
                    }

                    // Runs after the using block has closed the writers, which flushes the final
                    // padded block; ToArray still works on the closed MemoryStream.
                    byte[] encryptedData = msEncrypt.ToArray();
                    byte[] combinedData = new byte[aesAlg.Key.Length + encryptedData.Length];

                    Array.Copy(aesAlg.Key, 0, combinedData, 0, aesAlg.Key.Length);
                    Array.Copy(encryptedData, 0, combinedData, aesAlg.Key.Length, encryptedData.Length);

                    return Convert.ToBase64String(combinedData);
                }
            }
        }

        /// <summary>
        /// Key and IV lengths come from a fresh Aes's KeySize and BlockSize, so only codes made
        /// with the same defaults line up. Bad Base64, bad padding or a bad date yields (null,
        /// MinValue, MinValue); a payload shorter than key plus IV or with fewer than three fields
        /// throws instead.
        /// </summary>
        public static (string hardwareId, DateTime beginDate, DateTime endDate) Decrypt(string encryptedData)
        {
            try
            {
                byte[] combinedData = Convert.FromBase64String(encryptedData);

                // Extract the key and IV

                using (Aes aesAlg = Aes.Create())
                {
                    int keyLength = aesAlg.KeySize / 8; // Convert key size from bits to bytes
                    byte[] key = new byte[keyLength];
                    Array.Copy(combinedData, key, keyLength);

                    int ivLength = aesAlg.BlockSize / 8;
                    byte[] iv = new byte[ivLength];
                    Array.Copy(combinedData, keyLength, iv, 0, ivLength);

                    // Set the decryptor with the extracted key and IV
                    aesAlg.Key = key;
                    aesAlg.IV = iv;

                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    // Decrypt the data
                    using (MemoryStream msDecrypt = new(combinedData, keyLength + ivLength, combinedData.Length - keyLength - ivLength))
                    using (CryptoStream csDecrypt = new(msDecrypt, decryptor, CryptoStreamMode.Read))
                    using (StreamReader srDecrypt = new(csDecrypt))
                    {
                        string decryptedData = srDecrypt.ReadToEnd();
                        string[] parts = decryptedData.Split('|');
                        // Field 1 is the hardware id and fields 0 and 2 the dates, matching the
                        // order written by the key-storing Encrypt.
                        return (parts[1], DateTime.ParseExact(parts[0], "yyyy-MM-dd", null), DateTime.ParseExact(parts[2], "yyyy-MM-dd", null));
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

        // Method to generate a derived key from a password
        private static byte[] GenerateDerivedKey(string password, byte[] salt, int keySize, int iterations)
        {
            // keySize is in bits, so the default 256 becomes a 32-byte PBKDF2 output.
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations))
            {
                return pbkdf2.GetBytes(keySize / 8);
            }
        }

        // Encrypt variant that derives the key from a password
        public static string Encrypt(string hardwareId, DateTime beginDate, DateTime endDate, string password)
        {
            // Decoded output is a 16-byte salt, the IV, then ciphertext of "hardwareId|begin|end".
            // No key is stored; decoding needs the same password, this salt and the same 10000
            // iterations.
            using (Aes aesAlg = Aes.Create())
            {
                // Generate salt
                byte[] salt = new byte[16]; // 128-bit salt
                using (var rng = new RNGCryptoServiceProvider())
                {
                    rng.GetBytes(salt);
                }

                // Derive key from password
                aesAlg.Key = GenerateDerivedKey(password, salt, aesAlg.KeySize, 10000); // Use a large number of iterations for security
                aesAlg.GenerateIV();

                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                string combinedString="";
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    // Write salt and IV to the stream
                    msEncrypt.Write(salt, 0, salt.Length);
                    msEncrypt.Write(aesAlg.IV, 0, aesAlg.IV.Length);


                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write($"{hardwareId}|{beginDate:yyyy-MM-dd}|{endDate:yyyy-MM-dd}");
                    }

                    combinedString = Convert.ToBase64String(msEncrypt.ToArray());
                    return combinedString ;
                }
            }
        }

        /// <summary>
        /// Reverses the password-based Encrypt: salt from bytes 0 to 15, IV from the next
        /// BlockSize/8 bytes, key re-derived, remainder decrypted. Nothing is caught here, so a
        /// wrong password or malformed input reaches the caller as an exception.
        /// </summary>
        public static (string hardwareId, DateTime beginDate, DateTime endDate) Decrypt(string encryptedData, string password)
        {

            byte[] combinedData = Convert.FromBase64String(encryptedData);
            byte[] fullCipher = Convert.FromBase64String(encryptedData); // Assuming encryptedData is passed as base64 string

            using (Aes aesAlg = Aes.Create())
            {
                // Extract salt and IV
                byte[] salt = new byte[16]; // Must match salt size used in Encrypt method
                Array.Copy(fullCipher, 0, salt, 0, salt.Length);
                byte[] iv = new byte[aesAlg.BlockSize / 8];
                Array.Copy(fullCipher, salt.Length, iv, 0, iv.Length);

                // Derive key
                aesAlg.Key = GenerateDerivedKey(password, salt, aesAlg.KeySize, 10000);
                aesAlg.IV = iv;

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msDecrypt = new MemoryStream(fullCipher, salt.Length + iv.Length, fullCipher.Length - salt.Length - iv.Length))
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                {
                    string decryptedData = srDecrypt.ReadToEnd();
                    string[] parts = decryptedData.Split('|');
                    // Field 0 is the hardware id here, matching the password-based Encrypt's
                    // order.
                    return (parts[0], DateTime.ParseExact(parts[1], "yyyy-MM-dd", null), DateTime.ParseExact(parts[2], "yyyy-MM-dd", null));
                }
            }
        }


        /// <summary>
        /// Returns true on the first computer-system entry that matches: manufacturer "microsoft
        /// corporation" with VIRTUAL in the model, any manufacturer containing "vmware", or a model
        /// exactly "VirtualBox". That last test is case-sensitive; the others are not.
        /// </summary>
        public static bool IsVMWare()
        {
            // Where WMI cannot answer (it throws NotImplementedException under Mono) the machine
            // is not known to be virtual.
            try {
            using var searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
            using ManagementObjectCollection information = searcher.Get();
            foreach (var obj in information)
            {
                string manufacturer = obj["Manufacturer"].ToString().ToLower();
               
                
                if ((manufacturer == "microsoft corporation" && obj["Model"].ToString().ToUpperInvariant().Contains("VIRTUAL"))
                    || manufacturer.Contains("vmware") || obj["Model"].ToString() == "VirtualBox")
                {
                    return true;
                }
            }
            } catch (NotImplementedException) { }
            return false;
        }


    }

}
